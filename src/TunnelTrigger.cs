using UnityEngine;

public class TunnelTrigger : MonoBehaviour {

	public Wingsuit wingsuitRef;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void OnTriggerEnter (Collider other) 
	{
		
		// Sets the shared flag, then removes itself so it fires only once.
		if(other.gameObject == wingsuitRef.gameObject){
			OverController.lTunnel = true;
		Destroy( gameObject );
		}
		
	}


}
