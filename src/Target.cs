using UnityEngine;

public class Target : MonoBehaviour 
{
	/// <summary>
	/// Stops a second trigger event from reporting the same hit before Destroy takes effect at the
	/// end of the frame.
	/// </summary>
	private bool targetHit = false;
	
	private TargetManager targetManager;
	//a target is hit with the glider
	//message is sent to TargetManager
	//target is destroyed
	
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void SetManager (TargetManager manager)
	{
		targetManager = manager;
	}
	
	void OnTriggerEnter (Collider other)
	{
		Debug.Log(other.name);
		
		// The flyer is matched by object name, so it must be named exactly this.
		if(other.name == "wingsuit_animated" && !targetHit)
		{
			targetHit = true;
			Debug.Log("TARGET HIT!");
			targetManager.TargetHit();
			Destroy (gameObject);
		}
	}
	
	
}
