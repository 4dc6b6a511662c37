using UnityEngine;

public class RotateCharacter : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Spins 50 degrees per second about local Z, independent of frame rate.
		transform.Rotate(0, 0, Time.deltaTime * 50);
	
	}
}
