/*
 * Replays a recorded flight as a ghost. Positions and rotations, sampled every
 * OverController.recordIncrement seconds, are interpolated frame by frame, and recorded events
 * switch movementState, which drives animations, sounds, particles and the shadow texture. Each
 * Update advances time, fires due events, moves the body, runs the state machine and then
 * CastShadow, in that order. In replay mode, StartGhost makes the camera target it, and a
 * two-finger hold, Escape, the end of the data, a finished parachute or a finished crash calls
 * LeaveReplay; otherwise the pointer fades in.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ghost : MonoBehaviour {
	
	public enum MovementState{Idle,Roll,Flip,Flail,
		Parachute,
		Crash,CrashWater,
		Turn,Backwards,TurnBack,
		DiveOn,DiveOff,Diving}

	public List<Vector3> flightPositions;
	public List<Vector3> flightRotations;
	/// <summary>
	/// Each entry pairs a sample index (x) with an event code (y). Entries must be in increasing
	/// index order with at most one per index, because only the next unplayed entry is compared,
	/// and only for equality.
	/// </summary>
	public List<Vector2> flightEvents;
	

	float flightTimer = 0;
	public int flightCounter = 0;
	
	public GameObject shadowPrefab;
	GameObject shadowInstance;
	
	public GameObject animRoot;
	public GameObject meshRoot;
	
	public Material solidSkin;
	
	public MovementState movementState = MovementState.Idle;
	Animation wingAnimation;
	bool stateStarted = false;
	public GameObject chute_animated;
	int eventCounter = 0;
	
	Quaternion startRot = Quaternion.identity;
	Quaternion endRot = Quaternion.identity;
	
	public ParticleEmitter bloodSplat;
	public ParticleEmitter smokeTrail;
	public ParticleEmitter waterSplat;
	
	public AudioSource windSound;
	public AudioSource chuteSound;
	public AudioSource oofSound;
	public AudioSource panicSound;
	public AudioSource splashSound;
	
	public Texture shadowTex;
	public Texture shadowTextRoll;
	public Texture shadowTextFlip;
	
	float quitTimer = 0.0f;
	public GameObject wingsuitPointer;
	
	Transform wingTransform;
	public SphereCollider sc;
	public Rigidbody rb;
	// Use this for initialization
	void Start () {
		
		wingTransform = transform;
		
		// These assignments share OverController's lists rather than copying them.
		flightPositions = GameObject.Find("OverController").GetComponent<OverController>().savedFlightPositions;
		flightRotations = GameObject.Find("OverController").GetComponent<OverController>().savedFlightRotations;
		flightEvents= GameObject.Find("OverController").GetComponent<OverController>().savedFlightEvents;
		
		// The shadow starts far from the scene at x = -10000 until CastShadow first moves it.
		if(shadowPrefab != null)
			shadowInstance = Instantiate(shadowPrefab,new Vector3(-10000,0,0),Quaternion.identity) as GameObject;
		
		// The ghost starts disabled and inactive; Update does not run until something else turns
		// it back on.
		enabled = false;
		gameObject.active = false;
		
		if(OverController.replayMode == true){
		
			Texture sailTexture = Resources.Load("Skins/"+OverController.wingsuitSkins[OverController.savedFlightSkin].filename) as Texture;
			wingsuitPointer.renderer.material = solidSkin;
			wingsuitPointer.renderer.material.mainTexture = sailTexture;

			// The collider and a kinematic, gravity-free rigidbody are added only in replay; the
			// body is moved by the recorded data, not by physics.
			sc =
			gameObject.AddComponent("SphereCollider") as SphereCollider;
			
			rb =
				gameObject.AddComponent("Rigidbody") as Rigidbody;
			
			rb.useGravity = false;
			rb.isKinematic = true;
			
		}else{
			// Outside replay the pointer starts transparent; Update raises its alpha by 0.1 per
			// second, so it is fully opaque after 10 seconds.
			Color tempColor = wingsuitPointer.renderer.material.color;
			tempColor.a = 0.0f;
			wingsuitPointer.renderer.material.color = tempColor;
		}
		
		
		wingAnimation = gameObject.GetComponent<Animation>();
		movementState = MovementState.Idle;
		
		if(OverController.sfxOn == false)
		{
			// Every later windSound.Stop call is guarded by sfxOn, so the destroyed source is not
			// touched.
			Destroy(windSound);
		}
		if(OverController.smokeTrailsOff == true)
		{
			smokeTrail.emit = false;
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		
		// While paused, flightTimer does not advance, so the replay holds its place.
		if(OverController.paused == true){return;}
		
		
		// Yaw is read before this frame's interpolation, so the parachute and the shadow use the
		// previous frame's heading.
		float yAng = transform.eulerAngles.y;
		flightTimer+= Time.deltaTime;
		
		if(OverController.replayMode == true)
		{
			// Holding two or more touches for over a second of smoothDeltaTime leaves the replay;
			// lifting them resets the count.
			if(Input.touchCount > 1)
			{
				quitTimer += Time.smoothDeltaTime;
				if(quitTimer > 1f){ 
					LeaveReplay();
				}
			} else {
				quitTimer = 0;
			}
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				LeaveReplay();
			}
		}else{
			Color tempColor = wingsuitPointer.renderer.material.color;
			if(tempColor.a < 1)
			{
				tempColor.a += 0.1f*Time.deltaTime;
				if(tempColor.a > 1)
				{
					tempColor.a = 1;
				}
				wingsuitPointer.renderer.material.color = tempColor;
			}
		}
		
		/// check events
		
		if(flightTimer >= OverController.recordIncrement){
			// Any time beyond the increment is dropped at each step. The interpolation below
			// divides by the same OverController.recordIncrement.
			flightTimer = 0;
			// Each step moves to the next sample; events are checked only at these steps, at most
			// one per step.
			flightCounter++;
			if(eventCounter < flightEvents.Count)
			{
				if(flightCounter == flightEvents[eventCounter].x)
				{
					Debug.Log("EVENT============================ "+flightCounter+" "+flightEvents[eventCounter].x+" "+flightEvents[eventCounter].y);
					// Codes 1 to 11 each pick a state and set stateStarted so that state's entry
					// actions run below; any other code is consumed with no change.
					switch((int)flightEvents[eventCounter].y)
					{
					case 1:
						movementState = MovementState.Flip;
						stateStarted = true;
						break;
					case 2:
						movementState = MovementState.Roll;
						stateStarted = true;
						break;
					case 3:
						movementState = MovementState.Flail;
						stateStarted = true;
						break;
					case 4:
						movementState = MovementState.Parachute;
						stateStarted = true;
						WingCamera.parachuteMode = true;
						break;
					case 5:
						movementState = MovementState.Crash;
						stateStarted = true;
						break;
					case 6:
						movementState = MovementState.Idle;
						stateStarted = true;
						break;
					case 7:
						movementState = MovementState.CrashWater;
						stateStarted = true;
						break;
					case 8:
						movementState = MovementState.Turn;
						stateStarted = true;
						break;
					case 9:
						movementState = MovementState.TurnBack;
						stateStarted = true;
						break;
					case 10:
						movementState = MovementState.DiveOn;
						stateStarted = true;
						break;
					case 11:
						movementState = MovementState.DiveOff;
						stateStarted = true;
						break;
					}
					eventCounter++;
						
				}
			}
		}
		
		// Interpolation stops four samples before the end, which keeps flightCounter+1 in range:
		// with 100 samples the last segment played is 95 to 96.
		if(flightCounter >= (flightPositions.Count-4))
		{
			if(OverController.replayMode == true){
				Debug.Log("ghost end load called + "+OverController.replayMode);
				LeaveReplay();
			}
		}else{
		
		startRot = Quaternion.Euler(flightRotations[flightCounter]);	
		endRot = Quaternion.Euler(flightRotations[flightCounter+1]);
		
		// The factor flightTimer/recordIncrement runs from 0 toward 1 within a step: with
		// recordIncrement 0.1 and 0.05 s elapsed, the ghost is halfway between the two samples.
		wingTransform.position = Vector3.Lerp(flightPositions[flightCounter],flightPositions[flightCounter+1],flightTimer/OverController.recordIncrement);
		wingTransform.rotation = Quaternion.Lerp(startRot,endRot,flightTimer/OverController.recordIncrement);
		}
		
		#region movement
		
		// Each state runs its entry actions once while stateStarted is set, then polls each frame
		// until its animation ends; Flip, Roll, Flail and TurnBack then return to Idle, Turn goes
		// to Backwards, and DiveOn goes to Diving.
		switch(movementState)
		{
		case MovementState.Idle:
			wingAnimation.CrossFade("idle");
			break;
		case MovementState.Parachute:
			if(stateStarted)
			{
				Animation chuteAnim = chute_animated.animation;
				chuteAnim.Play("Unfurl");
				stateStarted = false;
				wingAnimation.CrossFade("pull");
				Vector3 tempVec = new Vector3(0,yAng,0);
				// Pitch and roll are cleared and only yaw is kept.
				transform.eulerAngles = tempVec;
				
				GameObject.Find("Camera").GetComponent<WingCamera>().SetCameraMode(6);
				
				if(OverController.sfxOn == true)
				{
					windSound.Stop();

				}
				chuteSound.transform.position = wingTransform.position;
				
				if(OverController.sfxOn == true)
				{
					chuteSound.Play();
				}
			
				shadowInstance.renderer.material.mainTexture = shadowTextFlip;
				
			}else{
				// After the entry frame the canopy follows the ghost each frame with yaw only;
				// once Unfurl has finished, the smoke stops and a replay ends.
				chute_animated.transform.position = wingTransform.position;
				Vector3 tempVec2 = Vector3.zero;
				tempVec2.y = yAng;
				chute_animated.transform.eulerAngles = tempVec2;
				
				if(chute_animated.animation.IsPlaying("Unfurl") == false)
				{
					smokeTrail.emit = false;
					
					if(OverController.replayMode == true){
						Debug.Log("ghost parachute load called");
						LeaveReplay();
					}
				}
			}
			break;
		case MovementState.Flip:
			if(stateStarted)
			{
				Debug.Log("Start FLIP!");
				stateStarted = false;
				wingAnimation.CrossFade("flip");
				shadowInstance.renderer.material.mainTexture = shadowTextFlip;
			}else{
				if(wingAnimation.IsPlaying("flip") == false)
				{
					movementState = MovementState.Idle;
					Debug.Log("END FLIP");
					shadowInstance.renderer.material.mainTexture = shadowTex;
				}
				}
			break;
		case MovementState.Roll:
				if(stateStarted)
				{
					stateStarted = false;
					wingAnimation.CrossFade("roll");
					shadowInstance.renderer.material.mainTexture = shadowTextRoll;
				}else{
					if(wingAnimation.IsPlaying("roll") == false)
					{
						movementState = MovementState.Idle;
						shadowInstance.renderer.material.mainTexture = shadowTex;
					}
				}
				break;
			
			case MovementState.Flail:
				if(stateStarted)
				{
					stateStarted = false;
					wingAnimation.CrossFade("flail");
					if(OverController.replayMode == true && OverController.sfxOn == true)
					{
						// The panic sound plays only in replay mode.
						panicSound.Play();
					}
					shadowInstance.renderer.material.mainTexture = shadowTex;
				}else{
					if(wingAnimation.IsPlaying("flail") == false)
					{
						movementState = MovementState.Idle;
					}
				}
				break;
			case MovementState.Crash:
				if(stateStarted)
				{
					stateStarted = false;
					wingAnimation.CrossFade("flail");
					
					bloodSplat.transform.position = wingTransform.position;
					bloodSplat.Emit();
					
					if(OverController.sfxOn == true)
					{
					windSound.Stop();
					}
					
					oofSound.transform.position = wingTransform.position;
					if(OverController.sfxOn == true)
					{
					oofSound.Play();
					}
					
				}else{
					// Crash waits for flail to finish before leaving a replay; outside replay the
					// ghost stays in Crash.
					if(wingAnimation.IsPlaying("flail") == false && OverController.replayMode == true)
					{
						Debug.Log("ghost crash load called");
						LeaveReplay();
					}
				}
				break;
			case MovementState.CrashWater:
				Debug.Log("Movement state crash water");
				if(stateStarted)
				{
					if(OverController.sfxOn == true)
					{
						splashSound.Play();
					}
					// Water entry hides the pointer mesh and the shadow as well as splashing.
					wingsuitPointer.GetComponent<SkinnedMeshRenderer>().enabled = false;
					shadowInstance.renderer.enabled = false;
					stateStarted = false;
					smokeTrail.emit = false;
					wingAnimation.CrossFade("flail");
					
					waterSplat.transform.position = wingTransform.position;
					waterSplat.Emit();
					
					if(OverController.sfxOn == true)
					{
					windSound.Stop();
					}
					
					oofSound.transform.position = wingTransform.position;
					if(OverController.sfxOn == true)
					{
					oofSound.Play();
					}
					
				}else{
					if(wingAnimation.IsPlaying("flail") == false && OverController.replayMode == true)
					{
						Debug.Log("ghost crash load called");
						LeaveReplay();
					}
				}
				break;
			case MovementState.Turn:
				if(stateStarted)
				{
					stateStarted = false;
					wingAnimation.CrossFade("turnover");
					shadowInstance.renderer.material.mainTexture = shadowTextRoll;
				}else{
					if(wingAnimation.IsPlaying("turnover") == false)
					{
						movementState = MovementState.Backwards;
						shadowInstance.renderer.material.mainTexture = shadowTex;
					}
				}
				break;
			case MovementState.Backwards:
				stateStarted = false;
				wingAnimation.CrossFade("turnover");
				// Setting normalizedTime to 1 holds turnover on its last frame every frame until
				// an event changes the state.
				wingAnimation["turnover"].normalizedTime = 1;
				break;
			case MovementState.TurnBack:
				if(stateStarted)
				{
					stateStarted = false;
					wingAnimation.CrossFade("turnback");
					shadowInstance.renderer.material.mainTexture = shadowTextRoll;
				}else{
					if(wingAnimation.IsPlaying("turnback") == false)
					{
						movementState = MovementState.Idle;
						
						shadowInstance.renderer.material.mainTexture = shadowTex;
					}
				}
				break;
			case MovementState.DiveOn:
				if(stateStarted)
				{
					stateStarted = false;
					wingAnimation.CrossFade("diiive");
				}else{
					// Completion is judged by the clip's time reaching its length, not by
					// IsPlaying.
					if(wingAnimation["diiive"].time >= wingAnimation["diiive"].length)
					{
						movementState = MovementState.Diving;
						shadowInstance.renderer.material.mainTexture = shadowTextRoll;
				}
				}
				break;
			// Diving holds until a DiveOff event arrives.
			case MovementState.Diving:
				break;
			case MovementState.DiveOff:
				if(stateStarted)
				{
					stateStarted = false;
					// DiveOff plays the same clip backwards from its end; when its time reaches 0,
					// speed is reset to 1 so a later DiveOn plays forward.
					wingAnimation["diiive"].speed = -1;
					wingAnimation["diiive"].time = wingAnimation["diiive"].length;
					wingAnimation.CrossFade("diiive");
				}else{
					if(wingAnimation["diiive"].time <= 0)
					{
						movementState = MovementState.Idle;
						shadowInstance.renderer.material.mainTexture = shadowTex;
						wingAnimation["diiive"].speed = 1;
					}
				}
				break;
		}
		
		#endregion
		

		CastShadow(yAng);
	}
	
	
	void LateUpdate() {
		
	}
	
	void CastShadow(float yAngle)
	{
		RaycastHit hit;
		Vector3 origin= Vector3.zero;
		
		float heightRatio = 0;
		
		
		origin = wingTransform.position;
		
		// A downward ray from the ghost places the shadow on the first surface hit; with no hit,
		// or a hit 5000 units or more below, the shadow stays where it was last put.
		if(Physics.Raycast(origin,-Vector3.up,out hit)){
			
			Vector3 tempVec = origin - hit.point;
			
			if(tempVec.magnitude < 5000)
			{
				heightRatio = tempVec.magnitude/5000;
				
				shadowInstance.transform.position = hit.point;
				// Lifting the shadow 0.1 along the surface normal, aligning it to that normal and
				// then adding the ghost's yaw lays it flat on the slope, facing the same way as
				// the ghost.
				shadowInstance.transform.position += hit.normal*.1f;
				shadowInstance.transform.rotation = Quaternion.FromToRotation(Vector3.up,hit.normal);
				shadowInstance.transform.rotation *= Quaternion.AngleAxis(yAngle,Vector3.up);
				// Scale grows with height from 1.5 toward 3.5: at 2500 units the ratio is 0.5 and
				// the scale 2.5.
				float xScale = (1.5f+(2*(heightRatio)));
				float zScale = (1.5f+(2*(heightRatio)));
				if(xScale < 0.1)
				{
					xScale = .1f;
				}
				if(zScale < 0.1)
				{
					zScale = .1f;
				}
				
				if(movementState == MovementState.Parachute)
				{
					// Under the parachute the shadow widens; for example, 2.5 by 2.5 becomes 17.5
					// by 12.5.
					xScale *= 7;
					zScale *= 5;
				}
				
				Vector3 tempScale = new Vector3(xScale,1,zScale);
				shadowInstance.transform.localScale = tempScale;
			}
		}
		
		
	}
	
	/// <summary>
	/// Every way out of a replay: normal speed again, and when kamcordMode is 1 the recording is
	/// stopped, the mode cleared and Kamcord's view shown, before the menu loads.
	/// </summary>
	void LeaveReplay()
	{
		Time.timeScale = 1;
		if(OverController.kamcordMode == 1)
		{
			Kamcord.StopRecording();
			OverController.kamcordMode = 0;
			Kamcord.ShowView();
		}
		Application.LoadLevel(1);
	}
	
	public void StartGhost()
	{
		
		if(OverController.replayMode == true){
			Debug.Log("START GHOST");
			// Only in replay does the ghost become the camera's target and the camera move to it.
			GameObject.Find("Camera").GetComponent<WingCamera>().wingSuitTransform = transform;
			GameObject.Find("Camera").GetComponent<WingCamera>().SetPosition();
		}
	}
}
