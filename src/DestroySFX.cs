using UnityEngine;

/// <summary>
/// Removes the whole object at Start when sound effects are off.
/// </summary>
public class DestroySFX : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		if(OverController.sfxOn == false)
		{
			Destroy(gameObject);
		}
		
	}
	
}
