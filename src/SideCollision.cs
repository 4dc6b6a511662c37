/*
 * Tells the Wingsuit when this side object touches terrain or a spawned tree, by collision or
 * trigger, passing its side, whether it was a tree, and its position.
 */
using UnityEngine;

public class SideCollision : MonoBehaviour {

	public Wingsuit wingSuit;
	
	public bool rightHand = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnCollisionEnter (Collision  collision) 
	{
		
		// Matching is by exact collider name, and "tree(Clone)" is the name Unity gives
		// instantiated copies of an object called tree.
		if (collision.collider.name == "Terrain")
	  {
		wingSuit.ClippedCliff(rightHand, false, transform.position);
	  }
	  
	   if (collision.collider.name == "tree(Clone)")
	  {
		wingSuit.ClippedCliff(rightHand, true, transform.position);
	  }
		
	}
	
	
	public void OnTriggerEnter(Collider other) {
				
		if (other.collider.name == "Terrain")
	  {
		wingSuit.ClippedCliff(rightHand, false, transform.position);
	  }
	  
	   if (other.collider.name == "tree(Clone)")
	  {
		wingSuit.ClippedCliff(rightHand, true,transform.position);
	  }
    }
	
	
}
