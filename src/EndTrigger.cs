/*
 * When the wingsuit's own object enters this trigger, calls its FinishedLevel and destroys the
 * trigger, so this fires only once.
 */
using UnityEngine;

public class EndTrigger : MonoBehaviour {

	public Wingsuit wingsuitRef;
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	void OnTriggerEnter(Collider other) {
		
		if(other.gameObject == wingsuitRef.gameObject)
		{
			wingsuitRef.FinishedLevel();
			Destroy(gameObject);
		}
		
	}
}
