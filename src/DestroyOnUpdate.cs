using UnityEngine;

/// <summary>
/// Destroys its object on the first Update, so it lives at most one frame once active.
/// </summary>
public class DestroyOnUpdate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Destroy(gameObject);
	}
}
