using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Records the flyer's transform at a fixed interval while a flight runs, plus indexed events, so
/// the lists can be handed to OverController for ghost replay.
/// </summary>
public class WingsuitReplay : MonoBehaviour {	
							
	public List<Vector3> positions;			//stores a vec3 of all wingsuit locations
	public List<Vector3> rotations;			//stores a vec3 of all wingsuit rotations
	/// <summary>
	/// x holds recordCounter at the time of the event, so it indexes into positions/rotations; y
	/// holds the event type.
	/// </summary>
	public List<Vector2> events;			//stores vec2 of the position in the other arrays that an event occurred + the event number
	
	private float recordTimer;				//records all positions/rotations when this reaches recordIncrement	
	private Transform wingsuitTransform;	//the wingsuit in the scene
	
	public bool started = false;
	
	public GameObject ghost;
	public GameObject test;
	
	private int recordCounter;
		
	private bool firstRun = true;
		
	void Start () {				//Initialise vars when the game starts
		positions = new List<Vector3>();		
		rotations = new List<Vector3>();	
		events = new List<Vector2>();
		
		wingsuitTransform = GameObject.Find("wingsuit_animated").transform;
	}
	
	/// <summary>
	/// Runs in LateUpdate so the sampled transform reflects this frame's movement.
	/// </summary>
	void LateUpdate () {		
		if(OverController.paused){ 
			return;
		}

    	if(started){			//if recording has started...
	    	recordTimer += Time.deltaTime; 
			
	    	// The timer resets to zero rather than subtracting the increment, so any overshoot is
	    	// dropped and samples drift slightly later than exact multiples.
	    	if(recordTimer >= OverController.recordIncrement){										//If it's time to record a new position/rotation...
	    		positions.Add(wingsuitTransform.position);											//Add wingsuit position to the list
	    		rotations.Add(wingsuitTransform.eulerAngles);										//Add wingsuit rotation to the list
	    		recordTimer = 0.0f;
				recordCounter++;
	    	}
	    	
	    	// Ghost start-up runs once, on the first recorded frame, not in Start, so it waits
	    	// until recording has begun.
	    	if(firstRun){
		    	if (OverController.savedFlight && OverController.ghostActive && !OverController.targetMode){
		    		ghost.active = true;
		    		ghost.GetComponent<Ghost>().enabled = true;
		    		ghost.GetComponent<Ghost>().StartGhost();
		    		
		    		// In replay mode the live player is switched off and this recorder disables
		    		// itself, so no new positions are added.
		    		if(OverController.replayMode){
		    			GameObject.Find("wingsuit_animated").GetComponent<Wingsuit>().DeactivatePlayer();
		    			this.enabled = false;
		    		}
		    	}
	    		
	    		firstRun = false;
	    	}
	    }
   
	}
	
    public void EndRecording(){
    	started = false;										//stop recording positions
		OverController.lastFlight = true;						//enable paused menu restart()	
		// The lists are passed by reference; clearing or reusing them here afterwards would also
		// change what OverController holds.
		GameObject.Find("OverController").GetComponent<OverController>().lastFlightPositions = positions;  	//stores the current recorded positions in the OverController
		GameObject.Find("OverController").GetComponent<OverController>().lastFlightRotations = rotations; 	//stores the current recorded rotations in the OverController
		GameObject.Find("OverController").GetComponent<OverController>().lastFlightEvents = events;
		OverController.lastFlightLevel = OverController.currentLevel;			//Level that will be recalled if the user restarts
	}
    
    /// <summary>
    /// An event added before the first sample has been taken gets index 0.
    /// </summary>
    public void AddEvent(int eventType){
    	Debug.Log("Event added = " + recordCounter + " " + eventType);
    	Vector2 currentEvent = new Vector2(recordCounter, eventType);
    	events.Add(currentEvent);
    }
}
