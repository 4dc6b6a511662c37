using UnityEngine;

public class GoldBalloonTrigger : MonoBehaviour {

	public Wingsuit wingsuitRef;

	void OnTriggerEnter (Collider other) 
	{
		
		// The flyer takes the level's golden balloon: sets the shared flag, then removes the balloon
		// so it is taken once.
		if(other.gameObject == wingsuitRef.gameObject){
			OverController.lGoldBalloon = true;
			Destroy( gameObject );
		}
		
	}


}
