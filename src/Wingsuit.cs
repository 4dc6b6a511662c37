/*
 * Flies a player-steered wingsuit through a level and turns the flight into a score and a result.
 * Update waits out a short start delay and a tap that calibrates the accelerometer. After that,
 * FixedUpdate runs each physics step in a fixed order: touch and keyboard input, a switch over
 * MovementState that plays animations and moves between trick states, parachute or flight physics,
 * four round-robin proximity raycasts, scoring, and a terrain ray check. OnCollisionEnter and
 * ClippedCliff can interrupt flight. The first turns the body into a rigidbody fall handled by the
 * crash branch; the second starts a timed spin that UpdateSpin plays out. A run ends either in the
 * parachute glide, which calls SurvivedLevel once slowed, or in the crash branch, which calls
 * SurvivedLevel or FailedLevel. Both write results and career totals into OverController's static
 * fields and load scene 1.
 */
using UnityEngine;

public class Wingsuit : MonoBehaviour {
		
	// Movement controls
	public MovementState movementState = MovementState.Start;
	/// <summary>
	/// Backwards and Diving have no exit of their own in FixedUpdate's switch: input moves them on
	/// to RollBack and DiveTrickBack. The other trick states leave when their animation ends.
	/// Stalls, clipped obstacles and the parachute can override any of them.
	/// </summary>
	public enum MovementState {Start, Jump, Idle, LeanLeft, LeanRight, Dive, Climb, Roll, Flip, Flail, Parachute, DiveTrick, DiveTrickBack, Diving, RollOver, RollBack, Backwards}
	private Animation wingAnimation;
	/// <summary>
	/// Each assignment to movementState elsewhere is paired with setting this true, so the matching
	/// switch case in FixedUpdate runs its one-time setup (animation, replay event, shadow texture)
	/// on the first step and clears it.
	/// </summary>
	private bool stateStarted = false;
	/// <summary>
	/// Set from roll angle in FixedUpdate to the same 0..1 value as rotateModifier, near 1 when
	/// banked close to 90 or 270 degrees. It raises the gravity cap to maxGravity*(1+liftFactor)
	/// and keeps its last value on steps where no roll branch runs.
	/// </summary>
	private float liftFactor = 0;
		
	// Speed controls
	private float speed = 0;
	/// <summary>
	/// Only changed by multiples of gravity, which has no x or z part, and by the parachute's 0.98
	/// damping, so only its y component is ever nonzero. It is applied as velocity*smoothDeltaTime,
	/// separately from the forward displacement in currentVelocity.
	/// </summary>
	private Vector3 velocity = new Vector3(0,0,0); // Gravity falling rate

	private Transform wingsuitTransform;
	private float smoothDeltaTime; // Frame rate for all of our time based calculations
	public float START_ANGLE = 20; // The angle at which we dive
	private bool stalled = false; // Are we limp?
	private bool modelLift = true; // Does the wing generate lift?

	// Quick references
	private Vector3 lastPosition = new Vector3(0,0,0);
	private float debugTimer = 0; // Debug timer
	private float debugIncrement = 100000.5f; // Debug timer
	/// <summary>
	/// Counts 1 to 4 across physics steps so each of the four proximity rays (left, right, down,
	/// up) is cast once every fourth step; the fourth branch sets it back to 0.
	/// </summary>
	private int updateCounter = 0; // Used to load balance some of our raycasting
	
	// Audio
	public AudioSource windSound;
	private float windVolume = 0f;

	// Text stuff
	public GUIText speedText;
	public GUIText scoreText;
	
	// Debugging
	public GUIText debugText;

	// Out of control - Clipped terrain obstacle
	private bool outOfControll = false;
	/// <summary>
	/// Zeroed only when spin recovery finishes, which is also the only place outOfControll is
	/// cleared, so a new clip accepted by ClippedCliff always starts counting from zero.
	/// </summary>
	private float spinTimer = 0;
	/// <summary>
	/// Both are scaled by currentSpeed/maxSpeed in ClippedCliff. At speed 50, spinTime = 3*0.5 =
	/// 1.5 s and spinAmmount = 240*0.5 = 120 degrees per second.
	/// </summary>
	private float spinTime = 0;
	private float spinAmmount = 0;
	private float currentSpinAmmount = 0;
	private bool spinLeft = false;
	private bool spinRight = false;
	/// <summary>
	/// Falls linearly from 1 to 0 over spinTime and scales the yaw rate down as the spin runs out.
	/// </summary>
	private float spinningFactor = 0;
	private float spinVelocityFactor = 0;
	/// <summary>
	/// spinTimer value at the moment spinningFactor first drops below 0.5; zero means it has not
	/// been recorded yet for this spin.
	/// </summary>
	private float velocityStart = 0;

	// Touch controls
	public Transform leftHand;
	public Transform rightHand;
	
	// Tilt controls
	private Matrix4x4 calibrationMatrix;
	/// <summary>
	/// False until the first tap after the start delay. FixedUpdate does nothing until it is true,
	/// and UnpauseGame sets it again after recalibrating.
	/// </summary>
	private bool calibrated = false;
	/// <summary>
	/// Set by CheckScreenRotation: true while the screen is LandscapeRight and false for
	/// LandscapeLeft, so getAccelerometer negates x and y in the right-hand orientation.
	/// </summary>
	private bool flipAccelerometer = false;
	
	// Tilt controls version1
	private float accel; // Vertical acceleration
	private float hAccel; // Horizontal acceleration
	/// <summary>
	/// Rotation rates in TiltControls3 built up from changes in tilt between steps. Each is
	/// multiplied by 0.9 per step, so a single jolt fades out.
	/// </summary>
	private float currentHAccel;
	private float currentVAccel;
	/// <summary>
	/// Animation pose positions in TiltControls3, eased toward twice the absolute tilt and capped
	/// at 0.9.
	/// </summary>
	private float hAnimValue;
	private float vAnimValue;
	
	public Button calibrateScreen;
	/// <summary>
	/// Counts up after a crash, and the crash branch ends the run once it passes 50. Two-finger
	/// touches add to it during flight as well.
	/// </summary>
	private float quitTimer = 0;
	private float touchTimer = 0;
	/// <summary>
	/// Holds a fixed offset set in Start plus all points earned. TotalScore() subtracts that
	/// offset, and ScoreBonus adds to the raw value.
	/// </summary>
	private float totalScore = 0;
	private float frameScore = 0;

	// Shadow
	public GameObject shadowPrefab;
	private GameObject shadow;
	
	// Parachute
	private float rotateModifier = 0;
	/// <summary>
	/// Pitch steepness from 0 (level) to 1 (vertical) in either direction, set in FixedUpdate.
	/// CastShadow also uses it to shorten the shadow along z; it keeps its last value when pitch is
	/// exactly level or at a branch boundary.
	/// </summary>
	private float diveRatio = 0;
	private GameObject shadowProximity;
	private bool parachuteDeployed = false;
	public GameObject parachute;
	
	/// <summary>
	/// Displacement over the current step. It feeds the speed readout, CollisionCheck's ray, the
	/// impact reflection and the parachute direction; once crashed, LateUpdate recomputes it from
	/// the rigidbody's motion.
	/// </summary>
	private Vector3 frameDistance;
	/// <summary>
	/// Unit direction of the last flight step, fixed at deployment, along which the parachute glide
	/// moves.
	/// </summary>
	private Vector3 lockedParachuteVelocity;

	
	/// <summary>
	/// Set once in OnCollisionEnter. From then on FixedUpdate runs only the crash branch, and the
	/// rigidbody's own gravity moves the body.
	/// </summary>
	private bool crashed = false;
	/// <summary>
	/// World y below which FixedUpdate calls FinishedLevel to deploy the parachute.
	/// </summary>
	public float parachuteHeight = -1800;
	// Collision reactions
	public ParticleEmitter bloodSplat;
	public ParticleEmitter leaves;

	// Water
	public ParticleEmitter waterSplat;

	// Gravity and physics
	private bool lerpVelocity = true;
	/// <summary>
	/// Base cap on downward velocity.y; FixedUpdate scales it by lift, speed and state before
	/// comparing.
	/// </summary>
	private float maxGravity = 15.0f;
	/// <summary>
	/// Degrees per second of keyboard roll, and the base rate that TiltControls1 and TiltControls2
	/// multiply by tilt.
	/// </summary>
	private float tiltAcceleration = 120.0f;
	/// <summary>
	/// Degrees per second of keyboard pitch.
	/// </summary>
	private float pitchAcceleration = 40.0f;
	private Vector3 gravity = new Vector3(0,-2,0);
	/// <summary>
	/// Dive acceleration stops adding once currentSpeed reaches this. It also divides currentSpeed
	/// into the 0..1 ratio used for wind volume, the speed bar, spin size and score scaling.
	/// </summary>
	private float maxSpeed = 100.0f;
	private float acceleration = 20f;
	/// <summary>
	/// Forward speed in units per second; multiplied by smoothDeltaTime to give each step's forward
	/// displacement.
	/// </summary>
	private float currentSpeed = 20.0f;
	/// <summary>
	/// Yaw rate passed to RotateAround at full bank, scaled down by rotateModifier.
	/// </summary>
	private float tiltRotationMax = 0.5f;
	private Vector3 currentVelocity = Vector3.zero;
	/// <summary>
	/// Forward displacement for one step, not per second; currentVelocity eases toward it.
	/// </summary>
	private Vector3 targetVelocity = Vector3.zero;
	/// <summary>
	/// Fraction of the gap to targetVelocity closed per second. At 0.02 s steps that is 3.03*0.02 =
	/// about 6% per step.
	/// </summary>
	private float velLerpSpeed = 3.03f;
	
	// Rolling and flipping stuff
	private float maxSpinTime = 3;
	private float maxSpinAmmount = 240;
	/// <summary>
	/// Per-step displacement frozen at the moment of a clip. It replaces currentVelocity while out
	/// of control, so steering has no effect on travel during the spin.
	/// </summary>
	private Vector3 clippedVelocity = Vector3.zero;

	// Scoring stuff
	private Vector3 leftProximity = Vector3.zero;
	/// <summary>
	/// Offsets from each ray's origin to its hit point. A miss stores (-1000,0,0), whose magnitude
	/// 1000 lies beyond every threshold these are compared with.
	/// </summary>
	private Vector3 rightProximity = Vector3.zero;
	private Vector3 heightProximity = Vector3.zero;
	private Vector3 upProximity = Vector3.zero;
	
	public Bar speedBar;
	// Special sounds and animations
	public GameObject chute_animated;
	public AudioSource proximityWind;
	public AudioSource hitSound;
	public AudioSource chuteSound;
	public AudioSource clipSound;
	public AudioSource panicSound;
	public AudioSource positiveSound1;
	public AudioSource positiveSound2;
	public AudioSource positiveSound3;
	public AudioSource oofSound;
	public AudioSource splashSound;
	
	private float sfxTimer = 0;
		
	// Accelerometer tilt control stuff
	private Vector3 lastAccel = Vector3.zero;
	private bool horizontal = true;
	private bool vertical = true;
		
	// SCORING 
	public float distanceFlown = 0f;
	/// <summary>
	/// Distance below which a proximity ray earns score; it is also the logarithm base of the score
	/// curve in FixedUpdate.
	/// </summary>
	private float scoringStartProximity = 50.0f;
	public Texture shadowTex;
	public Texture shadowTextRoll;
	public Texture shadowTextFlip;
	public Texture shadowTextFaint;
	private Texture wingsuitSkin;
	/// <summary>
	/// Screen-pixel positions of the first and latest touch in a gesture, compared when the finger
	/// lifts.
	/// </summary>
	private Vector3 swipeStart = Vector3.zero;
	private Vector3 swipeEnd = Vector3.zero;
	private bool touchSwiping = false;
	private Quaternion lookrotation = Quaternion.identity;
	private Vector3 swipeVector = Vector3.zero;
	/// <summary>
	/// Seconds a touch has been held; over 1 it deploys the parachute (one finger) or pauses (two
	/// fingers).
	/// </summary>
	private float holdTimer = 0;
	/// <summary>
	/// Set by Injury; the crash branch uses it to choose FailedLevel over SurvivedLevel.
	/// </summary>
	private bool dead = false;
	/// <summary>
	/// Peak rigidbody speed seen after a crash; it sets the final Injury level.
	/// </summary>
	private float bodyFallSpeed = 0;
	/// <summary>
	/// True when the previous CollisionCheck also hit, so back-to-back hits push the body further
	/// back and are counted.
	/// </summary>
	private bool collisionChecked = false;
	private int collisionCheckCount = 0;
	
	public GameObject wingsuitPointer;
	
	/// <summary>
	/// Cap on currentDiveVel, the extra downward displacement per step while in Diving.
	/// </summary>
	private float maxDiveVel = 2.5f;
	/// <summary>
	/// Seconds since load. Update ignores the first second, then keeps adding to it to time the
	/// removal of the calibration screen.
	/// </summary>
	private float startTimer = 0;
	
	public GameObject blackbox;
	
	void Start () {
		
		meshRenderer = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		
		// Initialise stuff
		totalScore = 9876;
		Time.timeScale = 1;
				
		// Reset variables
		OverController.lTunnel = false;
				
		// Instantiate our shadow object
		shadow = Instantiate(shadowPrefab,Vector3.zero,Quaternion.identity) as GameObject;
		// The proximity shadow is parked far away and hidden until the launch finishes in
		// FixedUpdate's Jump case.
		if (OverController.proximity){
			shadowProximity = Instantiate(shadowPrefab,new Vector3(1000,1000,1000),Quaternion.identity) as GameObject;
			shadowProximity.renderer.material.mainTexture = shadowTextFaint;
			shadowProximity.active=false;		
		}
		// Hide our replay text
		replayText.enabled=false;
		
		// REset distance flown for this level
		distanceFlown = 0f;
		
		// Reset various stuff
		wingsuitTransform = gameObject.transform;
		windSound.volume = windVolume;
		quitTimer = 0;			
		wingAnimation = gameObject.GetComponent<Animation>();
		wingAnimation.Play("idle");
		movementState = MovementState.Start;
		meshRenderer.enabled = false;
		
		
		// Set start transform
		if (Application.loadedLevel==1){
			wingsuitTransform.position = Vector3.zero;
		}
		
		// Turn off screen locking
		Screen.sleepTimeout = -1;
		proximityWind.volume=0;
		
		// Load wingsuit skin
		if (OverController.replayMode){
			// Replays show the skin saved with the recorded flight, not the currently selected
			// one.
			wingsuitSkin = Resources.Load("Skins/"+OverController.wingsuitSkins[OverController.savedFlightSkin].filename) as Texture;
		} else {
			wingsuitSkin = Resources.Load("Skins/"+OverController.wingsuitSkins[OverController.currentSkin].filename) as Texture;
		}
		wingsuitPointer.renderer.material.mainTexture = wingsuitSkin;
		
		// Per-run results and counters are cleared so the result menu and Injury's death limits
		// see only this run.
		OverController.lastRunScore = 0;
		OverController.lastDistance = 0;
		OverController.lastResult = -1; // Not competed
		
		OverController.bestRunScore = false;
		OverController.careerBestScore = false;
		
		OverController.bestRunScore = false;
		OverController.careerBestScore = false;
		
		OverController.lInternalInjuries=0;
		OverController.lBrokenBones=0;
		OverController.lConcussions=0;
		OverController.lFractures=0;
		
		OverController.lCloseRolls=0;
		OverController.lCloseFlips=0;
		OverController.lClipped=0;
		OverController.lastTargets = 0;
		OverController.sendCareerScore=false;
		OverController.lGoldBalloon=false;
		
		// Set start position
		wingsuitTransform.position = new Vector3(0,900,0);

		if (OverController.replayMode){
			calibrateScreen.ToggleTexture(true);
		}
		
		// Hide score for replays
		if (OverController.replayMode){
			speedText.active=false;
			scoreText.active=false;
		}

		// Diable sfx if need be
		if (!OverController.sfxOn){
			proximityWind.Stop();
		}
		
		
	}
	
	void LateUpdate(){
		if (crashed){
			frameDistance = wingsuitTransform.position - lastPosition;
		}
	}
	
	void Update(){
			
		// Little timer to let the scene render
		if (startTimer<1){
			// The first second after load is skipped completely: no calibration tap is accepted
			// yet.
			startTimer+=Time.deltaTime;
			return;
		}
		
		// REmove calibration screen
		if (removeCalibrationScreen){
			// startTimer is just over 1 when this starts, so the calibration screen stays up for
			// about another 1.5 s after the tap. Then the mesh is shown and FixedUpdate is allowed
			// to run.
			startTimer+=Time.deltaTime;
			if (startTimer>2.5f){
				calibrateScreen.Deactivate();
				meshRenderer.enabled = true;
				removeCalibrationScreen = false;
			}
		}
		
		// Any tap or mouse release calibrates the accelerometer, so however the device is held at
		// this moment becomes neutral tilt.
		if (!calibrated){
			if (Input.GetMouseButtonUp(0) || Input.touchCount>0){
				calibrateAccelerometer();
				calibrated = true;
				removeCalibrationScreen=true;
				// Set last frame tilt initialized
				lastAccel = getAccelerometer(Input.acceleration);
				// Reset camera
				WingCamera.cameraMode = 0;
				// Reset position etc
				wingsuitTransform.position = Vector3.zero;
				wingsuitTransform.rotation = Quaternion.identity;
				// Reset state
				wingAnimation.Play("launch");
				wingAnimation["launch"].speed = 0;					
				wingAnimation["launch"].normalizedTime = 0.05f;
				// Remove title screen and initialize replay
				if (OverController.replayMode){
					// Replays skip the delayed screen removal and start recording straight away.
					calibrateScreen.Deactivate();
					meshRenderer.enabled = true;
					removeCalibrationScreen = false;
					Kamcord.StartRecording();
					OverController.kamcordMode=1;
				}
			
			}
		return;
		}
	}
	
	
	
	
	void FixedUpdate () {
		
		// No simulation runs until calibration is done and its screen has been removed.
		if (!calibrated || removeCalibrationScreen){
			return;
		}
		// Stops us from doing anithing else if we are paused
		if (OverController.paused){
			// While paused, a tap asks UnpauseGame to resume. Resuming happens only once the pause
			// screen's button timer has passed 1.
			if (Input.GetMouseButtonUp(0) || Input.touchCount>0){
				UnpauseGame();
			}
			return;
		}

		// Every rate below advances once per fixed step. The worked examples in this method assume
		// Unity's default 0.02 s step, that is, 50 steps per second.
		smoothDeltaTime = Time.fixedDeltaTime;
		debugTimer+=smoothDeltaTime;
		
		// check inputs
		TouchInput();
		// Both input readers can change movementState before the switch below runs in the same
		// step.
		KeyBoardControls();
		
		// Quit
		if (Input.touchCount==2){
			quitTimer+=smoothDeltaTime;
			if (quitTimer>0.5f){
			}
		}
		
		// Touch delay
		if (Input.touchCount==3){
			PauseGame();
		} else if (Input.touchCount==1){
			touchTimer+=smoothDeltaTime;
			if (touchTimer>0.5f){
				if (Input.touches[0].position.x<Screen.width*0.5f){
				}
			}
		}
	
		// Record our old rotation
		float xAngle = wingsuitTransform.eulerAngles.x;
		// Euler angles are read before any rotation this step, so the lift, yaw-drift and dive
		// code below all work from the start-of-step pose.
		float yAngle = wingsuitTransform.eulerAngles.y;
		float zAngle = wingsuitTransform.eulerAngles.z;
		
		// Record our last position
		lastPosition = wingsuitTransform.position;
		
		// The shadow uses this step's yaw so it turns with the body.
		CastShadow(yAngle);

		
		// ----------------- Collision related code
		if (crashed){
			
			// After a crash only this branch runs; it ends the run once quitTimer passes 50.
			quitTimer+=smoothDeltaTime;
			
			// Update speed
			if (OverController.kmph){
				// frameDistance comes from LateUpdate here. Example: 0.5 units in a 0.02 s step is
				// 25 per second, times 3600/1000 gives 90, and divided by 3.5 gives "26 mph", or
				// times 1.6 gives "41 kph".
				speedText.text = (((frameDistance.magnitude/smoothDeltaTime)*60.0f*60.0f/1000.0f)/3.5f*1.6f).ToString("0") +" kph";
			} else {
				speedText.text = (((frameDistance.magnitude/smoothDeltaTime)*60.0f*60.0f/1000.0f)/3.5f).ToString("0") +" mph";
			}
			proximityWind.volume*=0.95f;
			// Tracks the fastest the ragdolled body has moved since the crash.
			if (this.gameObject.rigidbody.velocity.magnitude>bodyFallSpeed){
				bodyFallSpeed = this.gameObject.rigidbody.velocity.magnitude;
			}
			if (this.gameObject.rigidbody.velocity.magnitude<1){
				// Once the body has almost stopped, the timer gains 5.5 times the step, or 11
				// times when also dead. At 0.02 s steps that is 0.22 per step, which reaches 50 in
				// about 227 steps (4.5 s) instead of 2500.
				quitTimer+=smoothDeltaTime*4.5f;
				wingAnimation.Stop();
			}
			if (dead){
				quitTimer+=smoothDeltaTime*5.5f; // Stay dead for a bit then end - play a nice audio clip, buzz or alarm etc
				// In practice mode a dead player can tap to reload the same level instead of
				// waiting for the result menu.
				if (OverController.practiseMode){
					replayText.enabled = true;			
					if (Input.GetMouseButtonUp(0) || Input.touchCount>0){
						replayText.text = "LOADING..";
						Application.LoadLevel(OverController.levels[OverController.currentLevel].name);
					}
				}
			}
			
			if (quitTimer>50){
				Debug.Log ("max body speed = "+bodyFallSpeed);
				// Peak body speed picks the final injury. For example, a peak of 18 gives
				// Injury(2), and anything over 25 gives Injury(4), which sets dead. Injury can
				// also set dead when the run's totals pass their limits.
				if (bodyFallSpeed>25){
					Injury(4); // Very bad!
				} else if (bodyFallSpeed>20){
					Injury(3); // Ouch!!
				} else if (bodyFallSpeed>15){
					Injury(2); // Bad
				} else if (bodyFallSpeed>10){
					Injury(1); // Minor hurt - nothing to see
				}
				Debug.Log ("Dead = "+dead);
				Debug.Log("Breaks = "+OverController.lBrokenBones);
				Debug.Log("Fractures = "+OverController.lFractures);
				Debug.Log("concussion = "+OverController.lConcussions);
				Debug.Log("internal = "+OverController.lInternalInjuries);
				// lastResult 3 tells SurvivedLevel to add this run's injuries to the career
				// totals.
				if (!dead){
					OverController.lastResult=3; // injured but alive
					SurvivedLevel();
				} else {
					// dead
					FailedLevel();
				}
			}
			return;
		}
		// ---------------------------------------------------
		
		// update our state
		switch (movementState){
			// Held at the origin on the first launch frame until Space, a touch or replay mode
			// starts the jump. The return skips all physics for the step.
			case MovementState.Start:
				wingAnimation.Play("launch");
				wingAnimation["launch"].speed = 0;					
				wingAnimation["launch"].normalizedTime = 0.05f;
				wingsuitTransform.position = Vector3.zero;
				wingsuitTransform.rotation = Quaternion.identity;
				rigidbody.velocity = Vector3.zero;
				rigidbody.angularVelocity = Vector3.zero;
				if (Input.GetKey (KeyCode.Space) || Input.touchCount>0 || OverController.replayMode){
					movementState = MovementState.Jump;
					stateStarted = true;
					Cheer();
				}
				WingCamera.cameraMode = 0;
				return;
			case MovementState.Flip:
				// Counted as a close flip when proximity wind, set on the previous step, exceeds
				// 0.4. At full speed that needs the proximity ratio above 0.4/0.75 = 0.53, meaning
				// the nearest surface is under about 23 units away.
				if (stateStarted){
					wingAnimation.CrossFade("flip");
					stateStarted=false;
					shadow.renderer.material.mainTexture = shadowTextFlip;
					GetComponent<WingsuitReplay>().AddEvent (1); // "flip"
					WingCamera.flipping=true;
					if (proximityWind.volume>0.4f){
						OverController.lCloseFlips++;
					}
				}
				// The flip ends when its clip stops playing, and the normal shadow texture comes
				// back.
				if (!wingAnimation.IsPlaying ("flip")){
					movementState = MovementState.Idle;
					shadow.renderer.material.mainTexture = shadowTex;
				}
				break;
				
			case MovementState.Roll:
				if (stateStarted){
					wingAnimation.CrossFade("roll");
					stateStarted=false;
					shadow.renderer.material.mainTexture = shadowTextRoll;
					GetComponent<WingsuitReplay>().AddEvent (2); // "roll"
					WingCamera.rolling=true;
					if (proximityWind.volume>0.4f){
						OverController.lCloseRolls++;
					}
				}
				if (!wingAnimation.IsPlaying ("roll")){
					movementState = MovementState.Idle;
					shadow.renderer.material.mainTexture = shadowTex;
				}
				break;
			case MovementState.Jump:
				// Starting code
				if (stateStarted){
					// The launch clip now plays at normal speed while the body stays pinned at the
					// origin.
					wingAnimation.Play("launch");
					wingAnimation["launch"].speed = 1;
					stateStarted = false;
					WingCamera.cameraMode = 1;
				}
				// Keep us in the 'jump' position
				wingsuitTransform.position = Vector3.zero;
				wingsuitTransform.rotation = Quaternion.identity;
				rigidbody.velocity = Vector3.zero;
				rigidbody.angularVelocity = Vector3.zero;
				// When launch finishes, the body is pitched nose-down to START_ANGLE, which gives
				// diveRatio 20/90 = 0.22 and starts dive acceleration on the next step. Replay
				// recording is also marked as started here.
				if (!wingAnimation.IsPlaying("launch")){
					Debug.Log("launch animation completed");
					movementState = MovementState.Idle;
					WingCamera.cameraMode = OverController.cameraMode;
					Vector3 newAngle = wingsuitTransform.eulerAngles;
					newAngle.x = START_ANGLE;
					wingsuitTransform.eulerAngles = newAngle;
					GetComponent<WingsuitReplay>().started=true;
					if (OverController.proximity){
						shadowProximity.active=true;
					}
					if (OverController.targetMode){
						scoreText.text = "0/"+TargetManager.noofTargets + " TARGETS";
					}
				}
				return;
			case MovementState.Idle:
				wingAnimation.CrossFade("idle");
				break;
			case MovementState.LeanLeft:
				if (stateStarted){
					stateStarted=false;
					wingAnimation.CrossFade("left");
				}
				// Holding normalizedTime at 0.5 freezes the lean at the middle of its clip rather
				// than letting it run to the end.
				if (wingAnimation["left"].normalizedTime>0.5f){
					wingAnimation["left"].normalizedTime=0.5f;
				}
				break;
			case MovementState.LeanRight:
				if (stateStarted){
					stateStarted=false;
					wingAnimation.CrossFade("right");
				}
				if (wingAnimation["right"].normalizedTime>0.5f){
					wingAnimation["right"].normalizedTime=0.5f;
				}
				break;
			case MovementState.Dive:
				if (stateStarted){
					stateStarted=false;
					wingAnimation.CrossFade("dive");
				}
				if (wingAnimation["dive"].normalizedTime>0.5f){
					wingAnimation["dive"].normalizedTime=0.5f;
				}
				break;
			case MovementState.Climb:
				if (stateStarted){
					stateStarted=false;
					wingAnimation.CrossFade("climb");
				}
				// This will allow for a more natural transition into other animations and states
				if (wingAnimation["climb"].normalizedTime>0.5f){
					wingAnimation["climb"].normalizedTime=0.5f;
				}
				break;
			case MovementState.Flail:
				if (stateStarted){
					stateStarted=false;
					wingAnimation.CrossFade("flail");
					if (OverController.sfxOn){
						panicSound.Play();
					}
					GetComponent<WingsuitReplay>().AddEvent (3); // "flail"
					shadow.renderer.material.mainTexture = shadowTex;
				}
				// Flail ends only once speed is back above 10 and no clipped spin is running.
				if (currentSpeed>10 && !outOfControll){ // 10
					movementState = MovementState.Idle;
				}
				break;
			case MovementState.Parachute:
				// The camera takes the last step's displacement as momentum, and the glide
				// direction is frozen to that step's direction. Pitch and roll are cleared so only
				// yaw remains.
				if (stateStarted){
					chute_animated.animation.Play("Unfurl");
					stateStarted=false;
					wingAnimation.CrossFade("pull");
					parachuteDeployed=true;
					WingCamera.stopCamera=true;
					WingCamera.cameraMomentum = frameDistance;
					proximityWind.volume=0;
					Debug.Log ("camera momentum = "+WingCamera.cameraMomentum);
					// Lock our last movement velocity
					lockedParachuteVelocity = Vector3.Normalize(frameDistance);
					Vector3 newAngle = new Vector3(0,yAngle,0);
					wingsuitTransform.eulerAngles = newAngle;
					if (OverController.sfxOn){
						chuteSound.Play();
					}
					GetComponent<WingsuitReplay>().AddEvent (4); // "pull-chute"
					shadow.renderer.material.mainTexture = shadowTextFlip;
				}
				break;
				
			case MovementState.RollOver:
				// Flip from one side to the other
				if (stateStarted){
					stateStarted=false;
					wingAnimation.CrossFade("turnover");
					GetComponent<WingsuitReplay>().AddEvent (8); // "turnover"
					shadow.renderer.material.mainTexture = shadowTextRoll;
					WingCamera.turnOver = 1;
				}
				// RollOver does not return to Idle: it continues into Backwards, which holds until
				// a RollBack.
				if (!wingAnimation.IsPlaying("turnover")){
					movementState = MovementState.Backwards;
					shadow.renderer.material.mainTexture = shadowTex;
				}
				break;
				
			case MovementState.RollBack:
				if (stateStarted){
					stateStarted=false;
					wingAnimation.Play("turnback");
					GetComponent<WingsuitReplay>().AddEvent (9); // "turnback"
					shadow.renderer.material.mainTexture = shadowTextRoll;
					WingCamera.turnOver = 3;
				} else if (!wingAnimation.IsPlaying("turnback")){
					movementState = MovementState.Idle;
					shadow.renderer.material.mainTexture = shadowTex;
				}
				break;
			case MovementState.Backwards:
				wingAnimation.CrossFade("backwards");
				break;
				
			case MovementState.DiveTrick:
				if (stateStarted){
					stateStarted=false;
					wingAnimation.CrossFade("diiive");
					GetComponent<WingsuitReplay>().AddEvent (10); // "dive upright"
					// Diving's extra drop starts from zero for each dive trick.
					currentDiveVel = 0;
				} else if (wingAnimation["diiive"].time>=wingAnimation["diiive"].length){
					movementState = MovementState.Diving;
					shadow.renderer.material.mainTexture = shadowTextRoll;
				}
				break;
				
			case MovementState.Diving:
				// stay in this state
				break;
				
			case MovementState.DiveTrickBack:
				if (stateStarted){
					stateStarted=false;
					// The same clip runs backwards from its end. The state ends when time reaches
					// 0, and the speed is set back to 1 so the next DiveTrick plays forwards.
					wingAnimation["diiive"].speed = -1;
					wingAnimation["diiive"].time = wingAnimation["diiive"].length;
					wingAnimation.CrossFade("diiive");
					GetComponent<WingsuitReplay>().AddEvent (11); // "dive upright back"
					
				} else if (wingAnimation["diiive"].time<=0){
					movementState = MovementState.Idle;
					shadow.renderer.material.mainTexture = shadowTex;
					wingAnimation["diiive"].speed = 1;
				}
				break;
				
		}
		
		
		// ------------------------ Parachute movement
		if (parachuteDeployed){
			// Each step the vertical velocity shrinks by 2% until its magnitude is 5 or less, and
			// currentSpeed always shrinks by 2%. From 50, currentSpeed drops below 1 after 194
			// steps (about 3.9 s), which ends the run as survived.
			if (velocity.magnitude>5){
				velocity*=0.98f;
			}
			currentSpeed*=0.98f;
			// Z movement

			wingsuitTransform.position+=velocity*smoothDeltaTime;
			// Displacement for this step along the locked direction; flight steering and gravity
			// caps do not apply under the chute.
			targetVelocity=lockedParachuteVelocity*(currentSpeed)*smoothDeltaTime;
			wingsuitTransform.position+=targetVelocity;
			frameDistance = wingsuitTransform.position - lastPosition;
			
			// Stop at 1 meter a second
			if (currentSpeed<1){
				SurvivedLevel();
			}
			// The chute model follows the body and keeps only its yaw.
			chute_animated.transform.position = wingsuitTransform.position;
			Vector3 chuteAngle = Vector3.zero;
			chuteAngle.y=yAngle;
			chute_animated.transform.eulerAngles = chuteAngle;
			return;
		}
		
		// -------------------------- TILT CONTROLS
		horizontal = true;
		vertical = true;

		// Get our inputs
		if (!outOfControll){
			// controlMode 0, 1 and 2 choose TiltControls1, TiltControls2 and TiltControls3; a
			// clipped spin suspends all of them.
			if (OverController.controlMode==0){
				TiltControls1();
			} else if (OverController.controlMode==1){
				TiltControls2();
			} else if (OverController.controlMode==2){
				TiltControls3();
			}
		}
		
		// Check if we are no longer leaning and set to 'idle'
		if (!vertical && !horizontal && movementState!=MovementState.Flail && movementState!=MovementState.Parachute 
			&& movementState!=MovementState.Flip && movementState!=MovementState.Roll
			&& movementState!=MovementState.RollOver && movementState!=MovementState.RollBack && movementState!=MovementState.Backwards
			&& movementState!=MovementState.DiveTrick && movementState!=MovementState.DiveTrickBack && movementState!=MovementState.Diving){
			movementState = MovementState.Idle;	
		}			

		// Special circumstances
		rotateModifier = 0;
		// Bank angle turns into yaw drift and lift. Each quadrant maps to 0..1 peaking near 90 and
		// 270 degrees: z = 45, 135, 225 and 315 all give 0.5. The first two drift one way and the
		// last two the other.
		if (movementState!=MovementState.Roll && movementState!=MovementState.Flip && movementState!=MovementState.Backwards && movementState!=MovementState.Diving){
			if (zAngle>0 && zAngle < 90){
				rotateModifier = zAngle/90.0f;
				liftFactor = rotateModifier;
				// Rolls us towards the back
				wingsuitTransform.RotateAround(Vector3.up,-(tiltRotationMax*rotateModifier*smoothDeltaTime));
			} else if (zAngle>90 && zAngle < 180){
				rotateModifier = ((180-zAngle)/90.0f);
				liftFactor = rotateModifier;
				// Rolls us towards the front
				wingsuitTransform.RotateAround(Vector3.up,-(tiltRotationMax*rotateModifier*smoothDeltaTime));
			} else if (zAngle>180 && zAngle < 270){
				rotateModifier = 1-((270-zAngle)/90.0f);
				liftFactor = rotateModifier;
				wingsuitTransform.RotateAround(Vector3.up,tiltRotationMax*rotateModifier*smoothDeltaTime);
			} else if (zAngle>270 && zAngle < 360){
				rotateModifier = ((360-zAngle)/90.0f);
				liftFactor = rotateModifier;
				wingsuitTransform.RotateAround(Vector3.up,tiltRotationMax*rotateModifier*smoothDeltaTime);
			}
		}
		
		// Angular control of x axis acceleration / deceleration
		
		if (outOfControll){
			// During a clip the spin replaces speed control, so currentSpeed stays where it was.
			UpdateSpin();
		} else {
			float totalAcceleration = acceleration;
			if (movementState==MovementState.Diving){
				totalAcceleration*=1.5f;
			}
			// Nose-down pitch accelerates: at xAngle 20, diveRatio is 0.22 and currentSpeed gains
			// 20*0.22 = 4.4 per second, or 6.7 in Diving. It can overshoot maxSpeed by one step's
			// gain.
			if (xAngle>0 && xAngle < 90){
				diveRatio = xAngle/90.0f;
				if (currentSpeed<maxSpeed){
					currentSpeed+= totalAcceleration*diveRatio*smoothDeltaTime;
				}
			} else if (xAngle>270 && xAngle < 360) {
				// Nose-up pitch brakes at 2.25 times the dive rate: at xAngle 340, diveRatio is
				// 0.22, so speed drops by 20*2.25*0.22 = 10 per second.
				diveRatio = ((360-xAngle)/90.0f);
				// Diving brakes
				if (currentSpeed>0){
					currentSpeed-= totalAcceleration*2.25f*diveRatio*smoothDeltaTime;
				}
			}	
		}
		// --------------------------End Tilt controls
		

		// ---------------------- Velocity and Gravity is defined here ---------------
		// Downwards velocity (gravity)
		if (modelLift){
			// Banking raises the cap: level flight uses 15, and at full bank liftFactor 1 doubles
			// it to 30 before the per-state scaling below.
			float currentMaxGravity = maxGravity*(1+liftFactor); // max gravity will be our maximumized when wings are tilted due to : 
			// A stall multiplies the cap by 4 and changes velocity twice as fast.
			if (stalled){ // GET IN FLAT SPIN
				currentMaxGravity*=4;
				if (velocity.y>-currentMaxGravity){
					velocity+=gravity*smoothDeltaTime*2;				
				} else {
					velocity-=gravity*smoothDeltaTime*2;
				}
			} else if (outOfControll){  // CRAZY FLIP!
				currentMaxGravity*=2;
				if (velocity.y>-currentMaxGravity){
					velocity+=gravity*smoothDeltaTime*2;				
				} else {
					velocity-=gravity*smoothDeltaTime*2;
				}
			} else if (movementState==MovementState.Diving){ // Diving control tricks
				currentMaxGravity*=8;
				if (velocity.y>-currentMaxGravity){
					velocity+=gravity*smoothDeltaTime*2;				
				} else {
					velocity-=gravity*smoothDeltaTime*2;
				}
			} else { // NORMAL!
				// Slower flight sinks harder. At speed 50 with no bank the cap is 15*1.5 = 22.5,
				// and at speed 100 it is 15. velocity.y gains 2 downward per second until past the
				// cap, then is pushed back by the same amount, so it hovers near minus the cap.
				float currentSpeedNorm = 2-(currentSpeed/100);
				currentMaxGravity*=currentSpeedNorm; // Our max gravity gets stronger as we slow down!
				if (velocity.y>-currentMaxGravity){
					velocity+=gravity*smoothDeltaTime;				
				} else {
					velocity-=gravity*smoothDeltaTime;
				}
			}
		} else { // simple gravity system normally
			// Without lift, velocity only grows downward until it passes maxGravity and is then
			// left alone.
			if (velocity.y>-maxGravity){
				velocity+=gravity*smoothDeltaTime;
			}
		}
		
		// Forwards velocity
		wingsuitTransform.position+=velocity*smoothDeltaTime;
		
		// Speed control
		targetVelocity = wingsuitTransform.forward*(currentSpeed)*smoothDeltaTime;
		// Diving adds a direct drop per step on top of gravity. Time.deltaTime here is the fixed
		// step, so currentDiveVel gains 0.5 per second and reaches maxDiveVel 2.5 after about 5 s.
		if (movementState == MovementState.Diving){
			targetVelocity.y-=currentDiveVel;
			if (currentDiveVel<maxDiveVel){
				currentDiveVel+=0.5f*Time.deltaTime;
			}
			
		} else if (movementState == MovementState.DiveTrickBack){
			// Coming out of a dive, the extra drop shrinks by 1 per second.
			targetVelocity.y-=currentDiveVel;
			if (currentDiveVel>0){
				currentDiveVel-=1.0f*Time.deltaTime;
			}
		}
		
		// Lerp our speed so transition is smoozy for practical purposes
		if (lerpVelocity){
			if (!outOfControll){
				// Easing hides sudden changes in heading or speed: about 6% of the gap to
				// targetVelocity closes per 0.02 s step.
				currentVelocity = Vector3.Lerp(currentVelocity,targetVelocity,velLerpSpeed*smoothDeltaTime);
			} else {
				// A clipped spin keeps moving along the displacement frozen at the clip, decayed
				// only during recovery.
				currentVelocity = clippedVelocity;
			}
		} else {
			currentVelocity = targetVelocity;
		}
		wingsuitTransform.position+=currentVelocity;
					
		// ------------------ Velocity and Gravity is defined here
		
		// Get speed
		frameDistance = wingsuitTransform.position-lastPosition;
		// speed is a per-step length, not per second. distanceFlown sums it, and OnCollisionEnter
		// compares it with per-step thresholds.
		speed = frameDistance.magnitude;	
	
		if (OverController.firstPerson){
			// First-person camera is pushed by this step's displacement.
			WingCamera.cameraVelAdd = frameDistance;
		}
		
		// Keep track of total distance
		distanceFlown +=speed;
		
		// Adjust wind volume
		if (OverController.sfxOn && movementState != MovementState.Parachute){
			// Wind volume follows the speed ratio: half of maxSpeed gives 0.5 and a source volume
			// of 0.375.
			windVolume = 0 + ((currentSpeed/maxSpeed));
			windSound.volume = windVolume*0.75f;
		}
		
		// DEBUGGING
		if (debugTimer>debugIncrement){
			debugTimer = 0;
			Debug.Log ("CurrentSpeed = "+currentSpeed);
			Debug.Log ("Gravity = "+velocity.y);
			Debug.Log ("Actual Speed = "+ speed);
			Debug.Log ("m/s = "+(speed/smoothDeltaTime));
		}

		// STALLING
		if (currentSpeed<10){ // 10
			// Below speed 10 the body stalls into Flail, which also sets stalled to raise the
			// gravity cap and stops the camera. Flail setup runs only on entry.
			if (movementState != MovementState.Flail){ // We only want to use this pose in a general sense
				Debug.Log ("Stalled!");
				movementState = MovementState.Flail;
				stateStarted=true;
				WingCamera.stopCamera = true;
				stalled = true;
			}
		} else {
			WingCamera.stopCamera = false;
			stalled = false;
		}
	
		// --------------------------- Raycast to turn angle and show shadow underneath
 

		updateCounter++;
		// Get our left and right distances from hand positions
		RaycastHit hit;
		Vector3 rayPos = Vector3.zero;
		Vector3 rayDir = Vector3.zero;
		
		// Only one of the four rays is cast per step. The others keep their last value, so each is
		// up to four steps old.
		if (updateCounter==1){

			rayPos = leftHand.position;
			rayDir = -wingsuitTransform.right;
			rayDir.y=0; // To get our curved values from comparing distance from centre a little more naturally or to ignore terrain bumps
			rayDir.Normalize();
			// The ray has no length limit; any hit at all replaces the previous reading.
			if (Physics.Raycast(rayPos,rayDir,out hit)){
				leftProximity = rayPos-hit.point;
			} else {
				leftProximity = Vector3.zero-new Vector3(1000,0,0);
			}
			// Update speed
			if (OverController.kmph){
				speedText.text = (((frameDistance.magnitude/smoothDeltaTime)*60.0f*60.0f/1000.0f)/3.5f*1.6f).ToString("0") +" kph";
			} else {
				speedText.text = (((frameDistance.magnitude/smoothDeltaTime)*60.0f*60.0f/1000.0f)/3.5f).ToString("0") +" mph";
			}
			// The speed bar and text are refreshed only on the left-ray step, every fourth step.
			float speedRatio = currentSpeed/maxSpeed;
			speedBar.SetBar (speedRatio);
		} else if (updateCounter==2){

			rayPos = rightHand.position;
			rayDir = wingsuitTransform.right;
			rayDir.y=0; // Getting our values from comparing distance from centre a little more naturally or to ignore terrain bumps
			rayDir.Normalize();
			if (Physics.Raycast(rayPos,rayDir,out hit)){
				rightProximity = rayPos-hit.point;
				// The right side shows the proximity shadow from 100 units in; the closest-side
				// recast below does the same for either side only within 25.
				if (rightProximity.magnitude<=100 && OverController.proximity){
					CastShadowProximity(hit,rightProximity.magnitude);
				}
			} else {
				rightProximity = Vector3.zero-new Vector3(1000,0,0);
			}
			
			
		} else if (updateCounter==3){
			
			rayPos = wingsuitTransform.position;
			rayPos.y--;
			// Get our height above ground proximity
			if (Physics.Raycast(rayPos,-wingsuitTransform.up,out hit)){
				heightProximity = rayPos-hit.point;
			} else {
				heightProximity = Vector3.zero-new Vector3(1000,0,0);
			}

		} else if (updateCounter==4){
			// Get our distance to anything above us
			rayPos = wingsuitTransform.position;
			rayPos.y++;
			if (Physics.Raycast(rayPos,wingsuitTransform.up,out hit)){
				upProximity = rayPos-hit.point;
			} else {
				upProximity = Vector3.zero-new Vector3(1000,0,0);
			}
			updateCounter=0; // override!

		}
		
		
		// Whichever side is under 25 units and nearer is recast every step, so the proximity
		// shadow moves smoothly instead of once every four steps.
		if (!crashed){
			
			// use our closest
			if (leftProximity.magnitude<25 && leftProximity.magnitude<rightProximity.magnitude){
				// Get our left and right distances from hand positions
				rayPos = leftHand.position;
				rayDir = -wingsuitTransform.right;
				rayDir.y=0; // To get our curved values from comparing distance from centre a little more naturally or to ignore terrain bumps
				rayDir.Normalize();
				Vector3 tempProximity = Vector3.zero;
				if (Physics.Raycast(rayPos,rayDir,out hit)){
					tempProximity = rayPos-hit.point;
					if (tempProximity.magnitude<=25 && OverController.proximity){
						CastShadowProximity(hit,tempProximity.magnitude);
					}
				} 

			} 
			
			if (rightProximity.magnitude<25 && rightProximity.magnitude<leftProximity.magnitude){
				// Get our left and right distances from hand positions
				rayPos = rightHand.position;
				rayDir = wingsuitTransform.right;
				rayDir.y=0; // To get our curved values from comparing distance from centre a little more naturally or to ignore terrain bumps
				rayDir.Normalize();
				Vector3 tempProximity = Vector3.zero;
				if (Physics.Raycast(rayPos,rayDir,out hit)){
					tempProximity = rayPos-hit.point;
					if (tempProximity.magnitude<=25 && OverController.proximity){
						CastShadowProximity(hit,tempProximity.magnitude);
					}
				} 
			} 
			
		} 
		
		// Each of the four proximity readings under 50 units adds points and raises the multiplier
		// by one, so the multiplier runs from 0 to 4 before state bonuses.
		float tempScore = 0;
		frameScore = 0;
		float scoreMultiplier = 0;
		
		// Detect how close we are to the ground for purposes of a low score multiplier - only the closest one counts!
		float lowestProximity = scoringStartProximity;
		
		// Score per second is 50*(1 - log base 50 of the distance). A distance of 1 gives 50, 5
		// gives about 29.4, 25 about 8.9, and 50 gives 0. Readings under 0.02 make it 100 or more
		// and are skipped.
		if (leftProximity.magnitude<scoringStartProximity){
			lowestProximity = leftProximity.magnitude;
			tempScore = scoringStartProximity*(1-Mathf.Log (leftProximity.magnitude,scoringStartProximity));
			if (tempScore<100){
				frameScore += tempScore*smoothDeltaTime;
				scoreMultiplier++;
			}
		}
		if (rightProximity.magnitude<scoringStartProximity){
			if (lowestProximity>rightProximity.magnitude){
				lowestProximity = rightProximity.magnitude;
			}
			tempScore = scoringStartProximity*(1-Mathf.Log (rightProximity.magnitude,scoringStartProximity));
			if (tempScore<100){
				frameScore += tempScore*smoothDeltaTime;
				scoreMultiplier++;
			}
		}
		if (heightProximity.magnitude<scoringStartProximity){
			if (lowestProximity>heightProximity.magnitude){
				lowestProximity = heightProximity.magnitude;
			}

			tempScore = scoringStartProximity*(1-Mathf.Log (heightProximity.magnitude,scoringStartProximity));

			if (tempScore<100){
				frameScore += tempScore*smoothDeltaTime;
				scoreMultiplier++;
			}
		}
		
		if (upProximity.magnitude<scoringStartProximity){
			if (lowestProximity>upProximity.magnitude){
				lowestProximity = upProximity.magnitude;
			}
			tempScore = scoringStartProximity*(1-Mathf.Log (upProximity.magnitude,scoringStartProximity));
			if (tempScore<100){
				frameScore += tempScore*smoothDeltaTime;
				scoreMultiplier++;
			}
		}
		
		// Scale score
		
		float lowestProximityRatio = 1-(lowestProximity*2)/(scoringStartProximity*2);
		if (lowestProximityRatio>0.9f){
			OverController.lClose = true;
		}
				
		// Example: a surface 10 units away at full speed gives ratio 0.8 and a proximity wind
		// volume of 0.8*1*0.75 = 0.6. Camera shake uses the same product without the 0.75.
		proximityWind.volume=lowestProximityRatio*(currentSpeed/maxSpeed)*0.75f;

		proximityWind.pitch=(lowestProximityRatio+windVolume)*windVolume*0.5f;
		WingCamera.shakeAmmount = lowestProximityRatio*(currentSpeed/maxSpeed);
		
		// speedScale runs from 0 to 3. Example: one side ray at 5 units while Idle at full speed
		// gives 29.4*0.02 = 0.59, times multiplier 1, times 3, about 1.76 points per step. Rolling
		// states double the multiplier, Diving scales it by 2.5 and a clipped spin by 4.
		float speedScale = 3*(currentSpeed/maxSpeed);

		// Multiply for rolls and flips to even out the score hopefully
		if (movementState == MovementState.Roll || movementState == MovementState.Flip 
			|| movementState==MovementState.RollOver || movementState==MovementState.RollBack || movementState==MovementState.Backwards){
			scoreMultiplier*=2;
		} else if (movementState == MovementState.Diving){
			scoreMultiplier*=2.5f ;
		} else if (outOfControll){
			scoreMultiplier*=4;
		}
		
		frameScore*=scoreMultiplier;
		frameScore*=speedScale;
		
		// Score for follow mode
		if (OverController.followMode){ //  - At Certain distance we recieve a scaled score
			// Follow mode throws away the proximity score and scores only distance to the ghost,
			// with no multiplier or speed scaling.
			Vector3 ghostDistance = ghostTransform.position-wingsuitTransform.position;
			tempScore = 0;
			frameScore = 0;
			
			// Uses base 150 over a 150-unit range. A ghost 15 units away gives 50*(1 - 0.54) =
			// about 23 per second.
			if (Mathf.Abs(ghostDistance.magnitude)<scoringStartProximity*3){ 
				tempScore = scoringStartProximity*(1-Mathf.Log (Mathf.Abs(ghostDistance.magnitude),scoringStartProximity*3));
				Debug.Log ("Score add = "+tempScore);
				frameScore += tempScore*smoothDeltaTime;
			}
		}
		
		// Color.Lerp clamps its factor, so a step worth 40 or more points shows fully red.
		float colourLerp = frameScore/40;
		
		Color scoreColour = Color.Lerp(Color.yellow,Color.red,colourLerp);
		scoreText.material.color = scoreColour;
		
		// Sfx for cheering and clapping
		sfxTimer+=Time.fixedDeltaTime;
		// At most one cheer starts per 5 seconds, and only for a multiplier of 4 or more, a step
		// worth over 5 points, or a surface within 1 unit. With sound off, Cheer returns before
		// resetting sfxTimer.
		if (sfxTimer>5){
			if (scoreMultiplier>=4){
				Cheer();
			} else if (frameScore>5){
				Cheer();
			} else if (lowestProximity<1){
				Cheer();
			}
		}

		// Add final score
		totalScore+=frameScore;
		
		// Text for the player		
		if (!OverController.targetMode){
			// The shown score has the Start offset removed, and the multiplier shown is after
			// state bonuses.
			scoreText.text = "x"+scoreMultiplier+" "+TotalScore().ToString("f0");
		}

		// If we are within the parachute event window then we can safely deploy our parachute!
		if (wingsuitTransform.position.y < parachuteHeight){
			// On later steps the parachute branch returns before reaching this, so FinishedLevel
			// runs once per run.
			FinishedLevel();
		}
		
		// Runs last, after every position change this step, so the ray covers the whole step's
		// movement.
		CollisionCheck();
	}
	
	/// <summary>
	/// Height-triggered deployment. It records the raw totalScore, switches to Parachute and counts
	/// a completed run. Unlike the input-triggered pulls, which set earlyPull, it clears earlyPull.
	/// The parachute branch of FixedUpdate later finishes the level through SurvivedLevel.
	/// </summary>
	public void FinishedLevel(){
		// Update the last score
		OverController.lastScore = totalScore;
		Debug.Log ("Parachute Deployed");
		movementState = MovementState.Parachute;
		stateStarted = true;
		OverController.completedRuns++;
		// Take away early pull bonus!
		OverController.earlyPull=false;
	}
	
	void FailedLevel(){ // Normal difficulty - For career mode always die when your body falls at over a certain speed
		// Outside practice mode every career counter is zeroed below, so the run count is copied
		// to careerTotalRunsStore first for the result menu.
		OverController.careerTotalRunsStore = OverController.careerTotalRuns;
		if (totalScore>OverController.careerBest){
			OverController.careerBestScore=true;
		}
		// bestScores are compared with the raw totalScore, offset included.
		if (totalScore>OverController.bestScores[OverController.currentLevel] && totalScore > 0){
			OverController.bestRunScore=true;
		}
		if (!OverController.practiseMode){
			Debug.Log ("carrer scores = "+OverController.careerScore +" best = "+OverController.bestCareerScore);
			// A career that ties or beats the best sets sendCareerScore and saves the run count
			// before the career is zeroed.
			if (OverController.careerScore>=OverController.bestCareerScore && OverController.careerScore>0){
				Debug.Log ("Save career score set");
				OverController.sendCareerScore = true;
				PlayerPrefs.SetInt ("careerBestRuns",OverController.careerTotalRuns);
			}
			OverController.totalDistanceFlown+=distanceFlown;
			OverController.totalCrashes++;
			OverController.totalFlights++;
			OverController.survivedRuns=0;
			OverController.careerBest = 0;
			OverController.careerDistanceFlown = 0;
			OverController.careerScore = 0;
			OverController.careerTotalRuns=0;
		}
		GetComponent<WingsuitReplay>().EndRecording();
		// Instant reset
		if (!OverController.practiseMode){
			OverController.brokenBones = 0;
			OverController.fractures = 0;
			OverController.concussions = 0;
			OverController.internalInjuries = 0;
			OverController.careerSurvivedCrashes=0;
			
		}
		// Careet total runs is saved with career stats no matter the outcom or not
		// Set our last run score
		OverController.lastRunScore = totalScore;
		OverController.lastDistance = distanceFlown;
		OverController.lastResult = 1; // crashlanded
		
		OverController.bestRunScore = false;
		OverController.careerBestScore = false;
		
		Debug.Log ("crash load called");
		// Return to result menu
		Application.LoadLevel(1);
	}
	
	/// <summary>
	/// Records a survived run, by parachute or after a non-fatal crash. It updates best scores and
	/// career totals outside practice mode, ends the replay recording and loads the result menu in
	/// scene 1.
	/// </summary>
	void SurvivedLevel(){
		
		if (!OverController.targetMode){
			OverController.lastScore = totalScore;
		} else {
			// Target mode scores targets hit instead of points: setting totalScore back to the
			// offset makes TotalScore() 0.
			totalScore = 9876;
			OverController.lastScore = 0;
			// Looks the manager up by object name each time a run ends.
			OverController.lastTargets = GameObject.Find ("TargetManager").GetComponent<TargetManager>().noofTargetsHit;
		}
		
		if (!OverController.practiseMode){
			OverController.totalDistanceFlown+=distanceFlown;
			OverController.totalChutes++;
			OverController.totalFlights++;
			OverController.survivedRuns++;
			OverController.careerDistanceFlown +=distanceFlown;
			// Career totals use TotalScore(), the value without the offset.
			OverController.careerScore+=(int)TotalScore();
			OverController.careerTotalRuns++;
			OverController.closeRolls+=OverController.lCloseRolls;
			OverController.closeFlips+=OverController.lCloseFlips;
			if (OverController.survivedRuns>OverController.longestCareer){
				OverController.longestCareer = OverController.survivedRuns;
			}
			if (OverController.careerScore>OverController.bestCareerScore){
				OverController.bestCareerScore = OverController.careerScore;
			}
		}		
		GetComponent<WingsuitReplay>().EndRecording();
		
		// Reset flags
		OverController.bestRunScore=false;
		OverController.careerBestScore=false;
		

		// Special processings for normal missions 
		if (totalScore>OverController.bestScores[OverController.currentLevel]){
			if (!OverController.practiseMode){
				// bestScores stores the raw totalScore with the offset, while careerBest below
				// stores TotalScore(). The flight is saved for this level and then loaded back.
				OverController.bestScores[OverController.currentLevel] = (int)totalScore;
				GameObject.Find("OverController").GetComponent<OverController>().SaveFlight(OverController.currentLevel);
				GameObject.Find("OverController").GetComponent<OverController>().LoadFlight(OverController.currentLevel);
			}
			OverController.bestRunScore=true;
		}
		if (TotalScore()>OverController.careerBest){
			if (!OverController.practiseMode){
				OverController.careerBest = (int)TotalScore();
			}
			OverController.careerBestScore = true;
		}
		
		// Our last run score
		OverController.lastRunScore = totalScore;
		OverController.lastDistance = distanceFlown;
		// Only a run marked 3 by the crash branch adds its injuries to career totals and counts as
		// a survived crash.
		if (OverController.lastResult!=3){
			OverController.lastResult=2; // survived no injuries
			
		} else if (!OverController.practiseMode){
			OverController.careerSurvivedCrashes++;
			OverController.brokenBones+=OverController.lBrokenBones;
			OverController.fractures+=OverController.lFractures;
			OverController.concussions+=OverController.lConcussions;
			OverController.internalInjuries+=OverController.lInternalInjuries;
		}
		
		Debug.Log ("parachute load called");
		// Return to result menu
		Application.LoadLevel(1);
	}
	
	/// <summary>
	/// Removes the fixed offset set in Start, so a run with no points returns 0.
	/// </summary>
	float TotalScore(){
		return (totalScore-9876);
	}
	
	void Cheer(){
		if (!OverController.sfxOn){
			return;
		}
		// The integer overload excludes the upper bound, so this picks 1, 2 or 3 with equal
		// chance.
		int temp = Random.Range(1,4);
		if (temp==1){
			positiveSound1.Play();
		} else if (temp==2){
			positiveSound2.Play();
		} else if (temp==3){
			positiveSound3.Play();
		}
		sfxTimer = 0;
	}
	
	void StopCheering(){
		positiveSound1.Stop();
		positiveSound2.Stop();
		positiveSound3.Stop();
	}
	
	/// <summary>
	/// Handles gestures: Escape or a one-finger hold of over 1 s deploys the parachute, a
	/// two-finger hold pauses, and a swipe over 100 pixels starts a trick when the finger lifts.
	/// Replays take no input.
	/// </summary>
	void TouchInput(){
		if (OverController.replayMode){
			return;
		}
		// Escape deploys in every state, including Start and Jump, and marks the pull as early.
		if (Input.GetKeyDown(KeyCode.Escape)){
			Debug.Log ("Parachute Deployed");
			movementState = MovementState.Parachute;
			stateStarted = true;
			holdTimer = 0;
			OverController.earlyPull=true;
			return;
		}
		if (movementState == MovementState.Parachute){
			return;
		}
		
		// The first touched frame stores the start point, and later frames overwrite the end point
		// with the latest position of the first touch.
		if (Input.touchCount>0){
			if (!touchSwiping){
				touchSwiping = true;
				Debug.Log ("Swiping is true, start position =  "+Input.touches[0].position);
				swipeStart = Input.touches[0].position;
			} else {
				swipeEnd = Input.touches[0].position;
			}
			holdTimer+=Time.deltaTime;
			// A one-finger hold does not deploy in Start or Jump, but holdTimer keeps growing
			// there.
			if (holdTimer>1){
				if (Input.touchCount==1 && movementState!=MovementState.Start && movementState!=MovementState.Jump){
					Debug.Log ("Parachute Deployed");
					movementState = MovementState.Parachute;
					stateStarted = true;
					holdTimer = 0;
					OverController.earlyPull=true;
					return;
				} else if (Input.touchCount==2){
					PauseGame();
					return;
				}
			}
		} else {
			if (touchSwiping){
				Debug.Log ("Swipe ended - "+swipeStart+" / "+swipeEnd);
				// Horizontal movement is tested first, so a diagonal swipe of 150 px right and 150
				// px up counts as a roll. Example: from x 100 to x 350 is 250 px, which is a Roll.
				if (Mathf.Abs(swipeStart.x-swipeEnd.x)>100){
					if (movementState!=MovementState.Roll
						&& movementState!=MovementState.Start
						&& movementState!=MovementState.Jump
						&& movementState!=MovementState.RollOver
						&& movementState!=MovementState.RollBack
						&& movementState!=MovementState.Backwards
						&& movementState!=MovementState.DiveTrick
						&& movementState!=MovementState.DiveTrickBack
						&& movementState!=MovementState.Diving){
						// A rightward swipe rolls and a leftward one turns over into Backwards; in
						// Backwards any horizontal swipe turns back.
						if (swipeStart.x<swipeEnd.x){
							Debug.Log ("Roll!!!!!!!!!");
							movementState = MovementState.Roll;
							stateStarted = true;
							return;
						} else {
							Debug.Log ("Turn!!!!!!!!!");
							movementState = MovementState.RollOver;
							stateStarted = true;
							return;
						}
					} else if (movementState == MovementState.Backwards){
						Debug.Log ("TurnBack!!!!!!!!!");
						movementState = MovementState.RollBack;
						stateStarted = true;
						return;
					}
						
				} else if (Mathf.Abs(swipeStart.y-swipeEnd.y)>100){
					if (movementState!=MovementState.Flip
						&& movementState!=MovementState.Start
						&& movementState!=MovementState.Jump
						&& movementState!=MovementState.RollOver
						&& movementState!=MovementState.RollBack
						&& movementState!=MovementState.Backwards
						&& movementState!=MovementState.DiveTrick
						&& movementState!=MovementState.DiveTrickBack
						&& movementState!=MovementState.Diving) {
						// Touch y grows upward on screen, so an upward swipe flips and a downward
						// one starts the dive trick; in Diving any vertical swipe ends the dive.
						if (swipeStart.y<swipeEnd.y){
							Debug.Log ("Flip!!!!!!!!!!!d");
							movementState = MovementState.Flip;
							stateStarted = true;
							return;
						} else {
							Debug.Log ("Diiive!!!!!!!!!!!d");
							movementState = MovementState.DiveTrick;
							stateStarted = true;
							return;
						}	
					} else if (movementState == MovementState.Diving){
						Debug.Log ("Diiive!!!!!!!!!!!d");
						movementState = MovementState.DiveTrickBack;
						stateStarted = true;
						return;
					}
				}
			}
			// The early returns above leave touchSwiping set, so the same stored swipe is tested
			// again on the next step. By then the new state is in the exclusion lists, so it falls
			// through to here and clears.
			touchSwiping = false;
			holdTimer = 0;
		}
	}
	
	/// <summary>
	/// Keyboard steering mirrors the touch rules, and pitch and roll rates are a fixed number of
	/// degrees per second.
	/// </summary>
	void KeyBoardControls(){
		// States that end with their own animation ignore the keyboard completely. Backwards and
		// Diving still accept the trick keys but return before the steering below.
		if (movementState == MovementState.Roll || movementState == MovementState.Flip || movementState==MovementState.RollOver
			|| movementState==MovementState.RollBack  || movementState==MovementState.DiveTrick || movementState==MovementState.DiveTrickBack){
			return;
		}
		// The parachute key works in any flying state that reaches this line, and the pull is
		// marked early.
		if (Input.GetKey(KeyCode.P) && movementState != MovementState.Parachute && movementState != MovementState.Start && movementState != MovementState.Jump){
			Debug.Log ("Parachute Deployed");
			movementState = MovementState.Parachute;
			stateStarted = true;
			OverController.earlyPull=true;
			return;
		}
		
		// Pause
		if (Input.GetKey(KeyCode.B)){
			PauseGame();
		}

		// GetKey is true for every step the key is held, so a held F flips again as soon as the
		// previous flip returns to Idle.
		if (Input.GetKey(KeyCode.F)){
			if (movementState != MovementState.Flip && movementState != MovementState.Backwards && movementState != MovementState.Diving){
				Debug.Log ("FLIP!!!!!!!!!!!d");
				movementState = MovementState.Flip;
				stateStarted = true;
			return;
			}
		} else if (Input.GetKey (KeyCode.R)){
			if (movementState != MovementState.Roll && movementState != MovementState.Backwards && movementState != MovementState.Diving){
				Debug.Log ("ROLL!!!!!!!!!!!d");
				movementState = MovementState.Roll;
				stateStarted = true;
			return;
			}
		} else if (Input.GetKey (KeyCode.E)){
			// TURN
			if (movementState != MovementState.RollOver && movementState != MovementState.RollBack  && movementState != MovementState.Backwards){
				Debug.Log ("Turn!!!!!!!!!");
				movementState = MovementState.RollOver;
				stateStarted = true;
			} else if (movementState == MovementState.Backwards){
				Debug.Log ("TurnBack!!!!!!!!!");
				movementState = MovementState.RollBack;
				stateStarted = true;
			return;
			}
		} else if (Input.GetKey (KeyCode.C)){
			if (movementState != MovementState.RollOver && movementState != MovementState.RollBack && movementState != MovementState.Backwards && movementState != MovementState.Diving){
				Debug.Log ("Diiiive!!!!!!!!!");
				movementState = MovementState.DiveTrick;
				stateStarted = true;
			} else if (movementState == MovementState.Diving){
				Debug.Log ("start dive end");
				movementState = MovementState.DiveTrickBack;
				stateStarted = true;
			}
		}				
		if (movementState == MovementState.Backwards || movementState == MovementState.Diving){
			return;
		}
		
		// Keyboard controls for tilt
		if (Input.GetAxis("Horizontal")>0 ){
			// Roll at 120 degrees per second, 2.4 degrees per 0.02 s step, with the lean clip
			// frozen at 90% as a held pose.
			wingsuitTransform.Rotate(0,0,-(tiltAcceleration*smoothDeltaTime));
			wingAnimation.Blend("right");
			wingAnimation["right"].enabled = true;
			wingAnimation["right"].speed = 0;
			wingAnimation["right"].normalizedTime = 0.9f;
			wingAnimation["right"].blendMode = AnimationBlendMode.Blend;
		} else if (Input.GetAxis("Horizontal") < 0){
			wingsuitTransform.Rotate(0,0,(tiltAcceleration*smoothDeltaTime));	
			wingAnimation.Blend("left");
			wingAnimation["left"].enabled = true;
			wingAnimation["left"].speed = 0;
			wingAnimation["left"].normalizedTime = 0.9f;
			wingAnimation["left"].blendMode = AnimationBlendMode.Blend;		
		} else {
			horizontal = false;
		}
		if (Input.GetAxis("Vertical") <0 ){
			// Pulling back, a negative Vertical axis, pitches the nose up at 40 degrees per
			// second.
			wingsuitTransform.Rotate (-(pitchAcceleration*smoothDeltaTime),0,0);
			wingAnimation.Blend("climb");
			wingAnimation["climb"].enabled = true;
			wingAnimation["climb"].speed = 0;
			wingAnimation["climb"].normalizedTime = 0.9f;
		} else if (Input.GetAxis("Vertical")>0){
			wingsuitTransform.Rotate(pitchAcceleration*smoothDeltaTime,0,0);
			wingAnimation.Blend("dive");
			wingAnimation["dive"].enabled = true;
			wingAnimation["dive"].speed = 0;
			wingAnimation["dive"].normalizedTime = 0.9f;

		} else {
			vertical = false;
		}
	}
	
	void TiltControls3(){ // Better one
		Vector3 accelVector = getAccelerometer(Input.acceleration);
		
		Vector3 temp = accelVector;
		// The device's y axis becomes pitch and its negated x becomes roll before any thresholds
		// are applied.
		accelVector.x = temp.y;
		accelVector.y = -temp.x;

		// Because this return comes before lastAccel is updated, the first step after a trick
		// treats all the tilt change made during it as a single step's change.
		if (movementState == MovementState.Roll || movementState == MovementState.Flip || movementState==MovementState.RollOver
			|| movementState==MovementState.RollBack || movementState==MovementState.Backwards || movementState==MovementState.Diving){
			return;
		}

		// Poses ease toward twice the tilt by 0.5% of the gap per step. A tilt of 0.3 aims at 0.6,
		// and after 100 steps from 0 the pose reaches about 0.24.
		hAnimValue = Mathf.Lerp (hAnimValue,Mathf.Abs (accelVector.y)*2,0.005f);
		if (hAnimValue>0.9f){
			hAnimValue = 0.9f;
		}
		vAnimValue = Mathf.Lerp (vAnimValue,Mathf.Abs (accelVector.x)*2,0.005f);
		if (vAnimValue>0.9f){
			vAnimValue = 0.9f;
		}

		// Turning one way fades the opposite lean clip by 10% per step while the new lean clip
		// blends in.
		if (accelVector.y<-OverController.controlSensitivity){
			if (wingAnimation["left"].normalizedTime>0){
				wingAnimation["left"].normalizedTime*=0.9f;
			}
			wingAnimation.Blend("right");
			wingAnimation["right"].enabled = true;
			wingAnimation["right"].speed = 0;
			wingAnimation["right"].normalizedTime = hAnimValue;
			wingAnimation["right"].blendMode = AnimationBlendMode.Blend;

		}
		// horizontal is cleared by this test's else, so any reading not past the left threshold
		// clears it, including a right tilt.
		if (accelVector.y>OverController.controlSensitivity){
			if (wingAnimation["right"].normalizedTime>0){
				wingAnimation["right"].normalizedTime*=0.9f;
			}
			wingAnimation.Blend("left");
			wingAnimation["left"].enabled = true;
			wingAnimation["left"].speed = 0;
			wingAnimation["left"].normalizedTime = hAnimValue;
			wingAnimation["left"].blendMode = AnimationBlendMode.Blend;
		} else {
			horizontal = false;
		}
		if (accelVector.x<-OverController.controlSensitivity ){
			if (wingAnimation["dive"].normalizedTime>0){
				wingAnimation["dive"].normalizedTime*=0.9f;
			}
			wingAnimation.Blend("climb");
			wingAnimation["climb"].enabled = true;
			wingAnimation["climb"].speed = 0;

			wingAnimation["climb"].normalizedTime = vAnimValue;
			wingAnimation["climb"].blendMode = AnimationBlendMode.Blend;

		} else if (accelVector.x>OverController.controlSensitivity){
			if (wingAnimation["climb"].normalizedTime>0){
				wingAnimation["climb"].normalizedTime*=0.9f;
			}
			wingAnimation.Blend("dive");
			wingAnimation["dive"].enabled = true;
			wingAnimation["dive"].speed = 0;
			wingAnimation["dive"].normalizedTime = vAnimValue;
			wingAnimation["dive"].blendMode = AnimationBlendMode.Blend;

		} else {
			vertical = false;
		}

		// Rotation here is driven by change in tilt since the last step, not by the tilt itself. A
		// steady tilt adds no turn rate, and the rate that is left decays.
		Vector3 tempVect = accelVector-lastAccel;
		
		// Horizontal tilt direction
		hAccel = tempVect.y*OverController.hSense;
		currentHAccel+=hAccel*smoothDeltaTime;
		// Horizontal
		if (currentHAccel!=0){
			wingsuitTransform.Rotate(0,0,currentHAccel*smoothDeltaTime);		
		}
		
		// Vertical tilt direction
		accel = tempVect.x*OverController.vSense;
		currentVAccel+=accel*smoothDeltaTime;
		// Vertical
		if (currentVAccel!=0){
			wingsuitTransform.Rotate(currentVAccel*smoothDeltaTime,0,0);		
		}
		lastAccel = accelVector;
		
		// A one-step jolt keeps 90% of its rate per step, about 35% after 10 steps.
		currentHAccel*=0.9f;
		currentVAccel*=0.9f;
	}
	
	/// <summary>
	/// Maps tilt past the thresholds to the LeanLeft, LeanRight, Climb and Dive states, using a
	/// fixed 0.4 pitch threshold. It then applies the same change-driven rotation as TiltControls3,
	/// without the axis swap.
	/// </summary>
	void TiltControls3OLD(){ // Better one
		
		Vector3 accelVector = getAccelerometer(Input.acceleration);
		if (accelVector.y<-OverController.controlSensitivity){
			if (movementState != MovementState.LeanLeft){
				movementState = MovementState.LeanLeft;
				stateStarted = true;
			}
		} else if (accelVector.y>OverController.controlSensitivity){
			if (movementState != MovementState.LeanRight){
				movementState = MovementState.LeanRight;
				stateStarted = true;
			}
		} else {
			horizontal = false;
		}
		if (accelVector.x<-0.4f ){
			if (movementState != MovementState.Climb){
				movementState = MovementState.Climb;
				stateStarted = true;
			}
		} else if (accelVector.x>0.4f){
			if (movementState != MovementState.Dive){
				movementState = MovementState.Dive;
				stateStarted = true;
			}
		} else {
			vertical = false;
		}
		
		Vector3 tempVect = accelVector-lastAccel;
		Debug.Log("tilt");
		// Horizontal tilt direction
		hAccel = tempVect.y*OverController.hSense;
		currentHAccel+=hAccel*smoothDeltaTime;
		
		// Horizontal
		if (currentHAccel!=0){
			wingsuitTransform.Rotate(0,0,currentHAccel*smoothDeltaTime);		
		}
		
		// Vertical tilt direction
		accel = tempVect.x*OverController.vSense;
		currentVAccel+=accel*smoothDeltaTime;
		// Vertical
		if (currentVAccel!=0){
			wingsuitTransform.Rotate(currentVAccel*smoothDeltaTime,0,0);		
		}
		lastAccel = accelVector;
		
		currentHAccel*=0.9f;
		currentVAccel*=0.9f;
	}
	
	void TiltControls2(){ // Debug alternative more fun type of control
				
		Vector3 accelVector = getAccelerometer(Input.acceleration);

		// Compared against lastAccel, which only moves when a change passes the threshold. Small
		// drifts therefore add up until they count.
		Vector3 tempVect = accelVector-lastAccel;
		
		// Horizontal
		if (Mathf.Abs (accelVector.y)<OverController.controlMax){
			// Example: a change of 0.05 becomes hAccel 0.5 and, if past the dead zone, rolls at
			// 120*0.5*4.5 = 270 degrees per second.
			hAccel = tempVect.y*10;
			if (Mathf.Abs (hAccel)<OverController.controlSensitivity){
				hAccel = 0;
			}

			if (hAccel>0){
				wingsuitTransform.Rotate(0,0,tiltAcceleration*Mathf.Abs(hAccel*4.5f)*smoothDeltaTime);
			} else if (hAccel<0){
				wingsuitTransform.Rotate(0,0,-(tiltAcceleration*Mathf.Abs(hAccel*4.5f)*smoothDeltaTime));		
			} 
			if (Mathf.Abs (hAccel)>OverController.controlSensitivity){
				lastAccel.y = accelVector.y;
			}
		}
		
		// Vertically
		if (Mathf.Abs (accelVector.x)<OverController.controlMax){
			// Pitch uses factor 3 instead of 4.5: a 0.05 change gives 120*0.5*3 = 180 degrees per
			// second.
			accel = tempVect.x*10;
			if (Mathf.Abs (accel)<OverController.controlSensitivity){
				accel = 0;
			}
			if (accel<0){
				wingsuitTransform.Rotate(-(tiltAcceleration*Mathf.Abs(accel*3)*smoothDeltaTime),0,0);
			} else if (accel>0){
				wingsuitTransform.Rotate(tiltAcceleration*Mathf.Abs(accel*3)*smoothDeltaTime,0,0);
			}
			if (Mathf.Abs (accel)>OverController.controlSensitivity){
				lastAccel.x = accelVector.x;
			}
		}
	}
	
	/// <summary>
	/// Rotation is proportional to the absolute tilt beyond the dead zone. Each axis is gated by
	/// its own tilt against controlMax, so a tilt past it turns that axis off.
	/// </summary>
	void TiltControls1(){ // How original psm is set up
		
		Vector3 accelVector = getAccelerometer(Input.acceleration);
		
		// Horizontal
		if (Mathf.Abs (accelVector.y)<OverController.controlMax){
			hAccel = accelVector.y;
		} else {
			hAccel = 0;
		}
		if (Mathf.Abs (hAccel)<OverController.controlSensitivity){
			hAccel = 0;
		}
		// Example: a tilt of 0.3 past the dead zone rolls at 120*0.3*1.85 = about 67 degrees per
		// second. The same tilt on x pitches at 120*0.3*1.5 = 54.
		if (hAccel>0){
			wingsuitTransform.Rotate(0,0,tiltAcceleration*Mathf.Abs(hAccel*1.85f)*smoothDeltaTime);
		} else if (hAccel<0){
			wingsuitTransform.Rotate(0,0,-(tiltAcceleration*Mathf.Abs(hAccel*1.85f)*smoothDeltaTime));		
		} 
		
		// Vertically
		if (Mathf.Abs (accelVector.x)<OverController.controlMax){
			accel = accelVector.x;
		} else {
			accel = 0;
		}
		if (Mathf.Abs (accel)<OverController.controlSensitivity){
			accel = 0;
		}
		if (accel<0){
			wingsuitTransform.Rotate(-(tiltAcceleration*Mathf.Abs(accel*1.5f)*smoothDeltaTime),0,0);
		} else if (accel>0){
			wingsuitTransform.Rotate(tiltAcceleration*Mathf.Abs(accel*1.5f)*smoothDeltaTime,0,0);
		}
	}
	
	void CollisionCheck(){
		// Scenery raycast collision check to make SURE we don't encroach on terrain
					// Prevent movement through terrain 
	
		Vector3 rayStart = lastPosition;
		// The ray runs from the last position along this step's displacement and is exactly as
		// long, so it finds anything the step passed through.
		Vector3 rayDir = frameDistance;
		RaycastHit rayHit;
		if (Physics.Raycast (rayStart,rayDir,out rayHit,rayDir.magnitude)){
			// Don't kill yourself on the target!
			if (rayHit.collider.name != "Target(Clone)"){
				wingsuitTransform.position = lastPosition;
				if (collisionChecked){
					// A second hit in a row also backs the body off by 10% of the step, and
					// collisionCheckCount records how many times that happened.
					wingsuitTransform.position -= frameDistance*0.1f;
					collisionCheckCount++;
				}
				collisionChecked = true;
			}
		}  else{
			// A clear step resets the back-off chain.
			collisionChecked = false;
			collisionCheckCount=0;
		}
	}
	
	public void OnCollisionEnter(Collision collision){	
		// Various head on collision responses
		if (speed>0.6){
			Injury(4);
		} else if (speed>0.5){
			Injury(3);
		} else if (speed>0.4){
			Injury(2);
		} else if (speed>0.3){
			Injury(1);
		} 
		
		if (OverController.sfxOn){
			hitSound.Play();
		}
		
		// A crashed body that later reaches water while still visible splashes and disappears.
		if (collision.collider.name=="Water" && crashed && meshRenderer.enabled){
			if (OverController.sfxOn){
				splashSound.Play();
			}
			waterSplat.transform.position = collision.contacts[0].point;
			waterSplat.localVelocity = new Vector3(0,1,0);
			waterSplat.Emit();
			meshRenderer.enabled = false;
			shadow.active=false;
			if (OverController.proximity){
				shadowProximity.active=false;
			}
			GetComponent<WingsuitReplay>().AddEvent (7); // Kill
		}
		
		// The first contact with terrain, a tree or water turns flight into a rigidbody fall.
		// Crossfading to flail and clearing lastScore happen only once because of the crashed
		// check.
		if (collision.collider.name == "Terrain" || collision.collider.name == "tree(Clone)" || collision.collider.name=="Water"){
				if (!crashed){
				if (OverController.proximity){
					shadowProximity.active=false;
				}
				OverController.lastScore=0;
				crashed = true;
				gameObject.rigidbody.useGravity = true;
				WingCamera.stopCamera = true;
				wingAnimation.CrossFade("flail");
				
				
				// Instantiate our leaves effect
				if (collision.collider.name == "tree(Clone)"){
					leaves.transform.position = collision.contacts[0].point;
					leaves.localVelocity = frameDistance*5;
					leaves.Emit();
				}
				
				StopCheering();
				// The body is put back to its last position so it starts the fall outside the
				// surface.
				wingsuitTransform.position = lastPosition;
				oofSound.transform.position = transform.position;
				oofSound.Play();
				// Reflection algorithm
				Vector3 reflectVector = Vector3.zero;
				Vector3 n = collision.contacts[0].normal;
				Vector3 i = Vector3.Normalize(frameDistance);
				
				// Reflection r = i - 2(n·i)n. Falling straight down, i = (0,-1,0), onto flat
				// ground, n = (0,1,0), gives dot -2 and r = (0,1,0).
				float dot = (n.x*i.x+n.y*i.y+n.z*i.z)*2;
				reflectVector.x = i.x - (n.x*dot);
				reflectVector.y = i.y - (n.y*dot);
				reflectVector.z = i.z - (n.z*dot);
				
				// Reflected speed is 10% of the per-second impact speed. A step of 0.5 at 0.02 s
				// is 25 per second, giving a bounce of magnitude 2.5, and a camera push of a
				// hundredth of that.
				reflectVector*=(speed/smoothDeltaTime)*0.1f;
				WingCamera.cameraMomentum=reflectVector*0.01f; 
				
				if (collision.collider.name=="Water"){
					if (OverController.sfxOn){
						splashSound.Play();
					}
					// Water landings are counted across sessions in PlayerPrefs.
					PlayerPrefs.SetInt ("waterLandings", PlayerPrefs.GetInt ("waterLandings")+1);
					waterSplat.transform.position = collision.contacts[0].point;
					waterSplat.localVelocity = reflectVector*0.25f;
					waterSplat.Emit();
					meshRenderer.enabled = false;
					shadow.active=false;
					if (OverController.proximity){
						shadowProximity.active=false;
					}
					GetComponent<WingsuitReplay>().AddEvent (7); // Kill
				} else {
					bloodSplat.transform.position = collision.contacts[0].point;
					bloodSplat.localVelocity = reflectVector*0.5f;
					bloodSplat.Emit();
					// Non-water crashes bounce the body with the reflected velocity.
					gameObject.rigidbody.velocity = reflectVector;
					GetComponent<WingsuitReplay>().AddEvent (5); // "crash"
				}
				
				
			} 
		}
		
	}
	
	public void ClippedCliff(bool right, bool tree, Vector3 pos){ 

		// Clips are ignored after a crash and while a spin is already running, so one spin cannot
		// restart another.
		if (crashed){ // If we've crashed then jump us out of this function
			return;
		}
		// Check to see if we're already out of control so we don't double crash
		if (outOfControll){
			return;
		} else {
			// Instantiate our leaves effect
			if (tree){
				leaves.transform.position = pos;
				leaves.localVelocity = frameDistance*5;
				leaves.Emit();
			}
			movementState = MovementState.Flail;
			stateStarted = true;
			OverController.lClipped++;
			
			outOfControll = true;
			
			// Set veriables
			float speedRatio = currentSpeed/maxSpeed;
			// Faster clips spin longer and harder. Example: at speed 80, spinTime 2.4 s and
			// spinAmmount 192 degrees per second.
			spinTime = maxSpinTime*speedRatio;
			velocityStart = 0;
			clippedVelocity = currentVelocity;
			recoverTime = 0;
			// The heading at the clip is kept so recovery can turn back toward it.
			lookrotation = wingsuitTransform.rotation;
			spinAmmount = maxSpinAmmount*speedRatio;
			spinRight = right;
			spinLeft = !right;
			if (OverController.sfxOn){
				clipSound.Play();
			}
			StopCheering();
			
			// Random.Range(0,100) returns 0 to 99, and 51 to 99 pass, so a fracture is added 49%
			// of the time.
			if (Random.Range(0,100)>50){
				OverController.lFractures++;
			}
			
			
		}
	}
	
	private float recoverTime;
	
	// Update spin
	void UpdateSpin(){
		spinTimer+=smoothDeltaTime;
	
		// After the spin comes a recovery phase. Over about one second the rotation is eased
		// toward the saved heading, and the frozen travel decays by 0.1% per step.
		if (spinTimer>spinTime){
			// Recover to previous look direction - that way we will still be going in the same direction roughly. 
			if (recoverTime<1){
				// recoverTime is also the lerp factor, so the pull toward the saved heading
				// strengthens each step until it reaches 1.
				wingsuitTransform.rotation = Quaternion.Lerp(wingsuitTransform.rotation,lookrotation,recoverTime); 
				recoverTime+=Time.deltaTime;
				
				clippedVelocity*=0.999f;
				return;
			}
			// Recovery ends by clearing the spin and recalibrating, so however the device is held
			// now becomes neutral tilt again.
			outOfControll = false;
			spinTime = 0;
			spinTimer = 0;
			movementState = MovementState.Idle;
			GetComponent<WingsuitReplay>().AddEvent (6); // "end-clip"
			calibrateAccelerometer();// Get our orientation back
			
		} else {
			// With spinTime 1.5 s, at 0.75 s the factor is 0.5 and the yaw rate is 60 degrees per
			// second, half of 120.
			spinningFactor = 1-(spinTimer/spinTime);
			currentSpinAmmount = spinAmmount*spinningFactor;
			
			// Spin velocity decoupling
			if (spinningFactor<0.5f){
				if (velocityStart==0){
					velocityStart = spinTimer;
				}
				// Runs from 0 to 1 over the second half of the spin and is only logged.
				spinVelocityFactor = (spinTimer-velocityStart)/(spinTime-velocityStart);
			} else {
				spinVelocityFactor = 0f;
			}
			
			// Spin rotation
			
			Debug.Log ("Spin time ="+spinTime+" spintimer = "+spinTimer+" spin factor = "+spinVelocityFactor);
			// Rotate takes degrees, so the yaw is the current rate times the step; clipping on the
			// right yaws positive.
			if (spinRight){
				wingsuitTransform.Rotate(0,currentSpinAmmount*smoothDeltaTime,0);
			} 
			if (spinLeft){
				wingsuitTransform.Rotate(0,-(currentSpinAmmount*smoothDeltaTime),0);
			}
		}
	}
	
	void Injury(int impactPower){
		int rand = 0;
		// Integer Random.Range excludes its upper bound. Level 3 adds 1-4 broken bones, 1-4
		// fractures, one concussion and 0-1 internal injuries. Level 2 adds 0-2, 1-3 and 0-1.
		// Level 1 adds 0-1, 0-2 and 0-1.
		switch(impactPower){
			case 4: // Body must be a wreck - dead!
				dead = true;
				break;
			case 3: // should be a wreck too
				rand = Random.Range (1,5);
				OverController.lBrokenBones+=rand;
				rand = Random.Range (1,5);
				OverController.lFractures+=rand;
				OverController.lConcussions+=1;
				rand = Random.Range (0,2);
				OverController.lInternalInjuries+=rand;
				break;
				
			case 2: // Bad
				rand = Random.Range (0,3);
				OverController.lBrokenBones+=rand;
				rand = Random.Range (1,4);
				OverController.lFractures+=rand;
				rand = Random.Range (0,2);
				OverController.lConcussions+=rand;
				break;
				
			case 1: // Meh
				rand = Random.Range (0,2);
				OverController.lBrokenBones+=rand;
				rand = Random.Range (0,3);
				OverController.lFractures+=rand;
				rand = Random.Range (0,2);
				OverController.lConcussions+=rand;
				break;
				
		}
		// These limits apply to this run's totals, so repeated hits add up. Five level-3 injuries
		// give five concussions, which passes 4 and kills.
		if (OverController.lConcussions>4){
			dead = true;
		}
		if (OverController.lFractures>10){
			dead = true;
		}
		if (OverController.lBrokenBones>10){
			dead = true;
		}
		if (OverController.lInternalInjuries>4){
			dead = true;
		}
	}
	
	void CastShadowProximity(RaycastHit rayHit, float distance){
		float proximityRatio = 0;
		float proximityRatioReverse = 0;
		// At 0 units the shadow is fully opaque and 1.5 wide. At 25 units it is transparent and
		// 3.5 wide. Callers passing up to 100 give ratios above 1 and negative alpha.
		proximityRatio = distance/25;
		proximityRatioReverse = 1-proximityRatio;
		
		shadowProximity.transform.position = rayHit.point;// We need to just add a littlew to the y to display it properly
		shadowProximity.transform.position +=rayHit.normal*0.1f;
		
		// The shadow is laid flat on the hit surface by turning its up axis onto the surface
		// normal.
		shadowProximity.transform.rotation = Quaternion.FromToRotation(Vector3.up,rayHit.normal);
		
		Color tempCol = shadowProximity.renderer.material.color;
		tempCol.a = proximityRatioReverse;
		shadowProximity.renderer.material.color = tempCol;

		float xScale =1.5f + (2*(proximityRatio));
		float zScale = 1.5f + (2*(proximityRatio));
		if (xScale<0.1f){
			xScale = 0.1f;
		}
		if (zScale<0.1f){
			zScale = 0.1f;
		}
		Vector3 tempScale = new Vector3(xScale, 1 ,zScale);
		shadowProximity.transform.localScale = tempScale;
	}
	
	void CastShadow(float yAngle){
		RaycastHit hit;
		Vector3 rayPos = Vector3.zero;
		Vector3 dist;
		float ratio = 0f;
		float ratioReverse = 0;
		rayPos = wingsuitTransform.position;
		
		// Cast straight down in world space, so the shadow sits under the body whatever its
		// orientation.
		if (Physics.Raycast(rayPos,-Vector3.up,out hit)){
			dist = rayPos-hit.point;
			// Beyond 5000 units the shadow is not updated and stays where it was last placed.
			if (dist.magnitude<5000){
				ratio = dist.magnitude/5000;
				ratioReverse = 1-ratio;
				
				shadow.transform.position = hit.point; // We need to just add a littlew to the y to display it properly
				shadow.transform.position +=hit.normal*0.1f;
				
				shadow.transform.rotation = Quaternion.FromToRotation(Vector3.up,hit.normal);
				// The surface alignment is applied first, then the body's yaw is turned around the
				// shadow's own up axis.
				shadow.transform.rotation *= Quaternion.AngleAxis(yAngle,Vector3.up);
				
				// Banking narrows the shadow and diving shortens it. Example: 500 units up gives
				// 1.7, and at rotateModifier 0.5 the x scale is 0.85. The 0.1 floor stops it
				// collapsing at full bank or dive.
				float xScale =(1.5f + (2*(ratio)))*(1-rotateModifier);
				float zScale =(1.5f + (2*(ratio)))*(1-diveRatio);
				if (xScale<0.1f){
					xScale = 0.1f;
				}
				if (zScale<0.1f){
					zScale = 0.1f;
				}
				// Under the chute the shadow is widened to the canopy's footprint.
				if (movementState==MovementState.Parachute){
					xScale*=5;
					zScale*=3;
				}
				Vector3 tempScale = new Vector3(xScale, 1 ,zScale);
				shadow.transform.localScale = tempScale;
			}
		}	
	}
	
	/// <summary>
	/// Sets the shared paused flag that stops FixedUpdate until a tap, and shows the pause screen.
	/// </summary>
	private void PauseGame(){
		OverController.paused = true;
		calibrateScreen.Activate();
		holdTimer = 0;
	}
	
	private void UnpauseGame(){
		// Resuming recalibrates tilt to the current hold and resets the tilt baseline, so
		// TiltControls2 and TiltControls3 see no change on the first step back.
		if (calibrateScreen.buttonTimer>1){
			calibrateAccelerometer();
			calibrated = true;
			calibrateScreen.Deactivate();
			// Set last frame tilt initialized
			lastAccel = getAccelerometer(Input.acceleration);
			OverController.paused = false;
		}
	}
	
	/// <summary>
	/// Disables this component and hides the body, mesh and shadows.
	/// </summary>
	public void DeactivatePlayer(){
		enabled = false;
		gameObject.active=false;
		shadow.active=false;
		if (OverController.proximity){
			shadowProximity.active=false;
		}
		meshRenderer.enabled=false;
	}
	
	/// <summary>
	/// Adds to the raw total; the offset is unaffected.
	/// </summary>
	public void ScoreBonus(float addScore){
		totalScore+=addScore;
	}
	
	// --------------------------------------------------------  ACCELEROMETER STUFF -------------------------------
	
	void calibrateAccelerometer() {
	        // Captures the current gravity reading as the neutral orientation.
	        Vector3 accelerationSnapshot = Vector3.zero;
			accelerationSnapshot = Input.acceleration;
			// start facing towards the first forwards

	        Quaternion rotateQuaternion = Quaternion.FromToRotation(new Vector3(0.0f, 0.0f, -1.0f),accelerationSnapshot);
	        Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, rotateQuaternion, new Vector3(1.0f, 1.0f, 1.0f));
			// The inverse rotation maps the captured reading back onto -z. A later reading taken
			// in the same hold then has x and y near 0, and tilting away from it grows x and y.
			calibrationMatrix = matrix.inverse;

		
	   
	}

	/// <summary>
	/// Screen orientation is checked first, so the flip applied here matches the current landscape
	/// side.
	/// </summary>
	Vector3 getAccelerometer(Vector3 accelerator) {
		CheckScreenRotation();
		
		Vector3 accel = calibrationMatrix.MultiplyVector(accelerator);
		if (flipAccelerometer){
			accel.x = -accel.x;
			accel.y = -accel.y;
		}
		return accel;
	}
	
	void CheckScreenRotation(){
		// Face up and face down are ignored. Otherwise the screen is turned to follow a landscape
		// device, and the flip flag is set from the screen's side.
		if (Input.deviceOrientation!=DeviceOrientation.FaceDown && Input.deviceOrientation!=DeviceOrientation.FaceUp){
			if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft && Screen.orientation!=ScreenOrientation.LandscapeLeft){
				Screen.orientation = ScreenOrientation.LandscapeLeft;
			}
			if (Input.deviceOrientation == DeviceOrientation.LandscapeRight && Screen.orientation!=ScreenOrientation.LandscapeRight){
				Screen.orientation = ScreenOrientation.LandscapeRight;
			}
			if (flipAccelerometer && Screen.orientation==ScreenOrientation.LandscapeLeft){
				flipAccelerometer=false;
			} else if (!flipAccelerometer && Screen.orientation==ScreenOrientation.LandscapeRight){
				flipAccelerometer=true;
			}
		}
		return;
	}
	
	/// <summary>
	/// True from the calibration tap until Update hides the calibration screen. FixedUpdate stays
	/// idle while it is set.
	/// </summary>
	private bool removeCalibrationScreen = false;
	
	// Visual replay
	
	public Transform ghostTransform;
	
	public GUIText replayText;
	
	/// <summary>
	/// Extra downward displacement per step while diving; reset on entering DiveTrick.
	/// </summary>
	private float currentDiveVel;
	
	/// <summary>
	/// Found among the children in Start; hidden until the calibration screen goes, and again on
	/// water landings.
	/// </summary>
	private SkinnedMeshRenderer meshRenderer;
}
