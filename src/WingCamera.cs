/*
 * Moves the camera in two regimes. In live flight, FixedUpdate follows the wingsuit in one of
 * three modes chosen by the static cameraMode and plays the flip, roll and turn spins that the
 * static flags request; once stopCamera is set, the camera only drifts on decaying momentum. In
 * replay, LateUpdate places the camera from the wingsuit and ghost transforms in one of eight
 * views and picks a random view through SetPosition every five seconds, unless keys or taps have
 * taken manual control.
 */
using UnityEngine;

public class WingCamera : MonoBehaviour 
{
	/// <summary>
	/// These fields are static, so any script can set them, and they keep their values across scene
	/// loads; cameraMode selects live view 0, 1 or 2 and also holds the manually chosen replay view
	/// 1 to 8.
	/// </summary>
	public static bool stopCamera	= false;
	public static Vector3 cameraMomentum = Vector3.zero;
	public static Vector3 cameraVelAdd = Vector3.zero;
	public static int cameraMode = 0;
	public static float shakeAmmount = 0;

	public static bool flipping = false;
	public static bool rolling = false;
	/// <summary>
	/// 0 means no turn, 1 turns toward 180 degrees, 2 holds the turned view, and 3 finishes the
	/// turn at 360 and returns to 0.
	/// </summary>
	public static int turnOver = 0;

	public static bool parachuteMode = false;
	
	public Transform wingSuitTransform;
    public Transform headTransform;
	public Transform firstTransform;
	public Transform ghostHeadTransform;
	public Transform ghostFootTransform;
	private Vector3 cameraPosition;
	private float currentLerp = 0;
	public GameObject speedBar;
	public GameObject speedText;
	
	
	private float replayCamSwitchTimer = 0.0f;
	public Ghost ghost;
	
	private float flipRotation = 0.0f;
	private bool flipStarted = false;

	private float holdTimer = 0.0f;
	private bool holdActive = false;
	private bool manualControl = false;
	private bool allowManualControl = false;

	public ReplayText textPrefab;
	private ReplayText replayText;

	public Vector3 trailPosition = Vector3.zero;
	private float trailLerpSpeed = 18.1f;
	
	private bool lerpCamera = true;
	/// <summary>
	/// Live mode 0 keeps the camera at this offset, 8 units up and 6 back along world z.
	/// </summary>
	private Vector3 startOffset = new Vector3(0, 8, -6);
	private float targetLerp = 14.0f;
	
	public bool replayStatic = true;
	private int replayCameraMode = 3;
	
	private float flipSpeed = 500;
	
	/// <summary>
	/// Unit direction for replay mode 7, drawn at random in SetPosition whenever that mode is
	/// picked.
	/// </summary>
	private Vector3 followCamVector = Vector3.zero;
	
	private float followRange = 20;
	
	Vector3 touchPosition = Vector3.zero;

	// Use this for initialization
	void Start () 
	{
		trailPosition = wingSuitTransform.position - wingSuitTransform.forward;
		currentLerp = 0.0f;
		
		if(OverController.replayMode)
		{
			transform.position = new Vector3(2.5f,5.5f,-4.5f);
			speedBar.active = false;
		}
		
		// parachuteMode is static, so it is cleared here; otherwise a previous run's value could
		// stop replay views from changing.
		parachuteMode = false;
		holdTimer = 0.0f;
		holdActive = false;
		manualControl = false;
		allowManualControl = false;
		replayCamSwitchTimer = 0f;
	}
	
	
	/// <summary>
	/// LateUpdate runs after every script's Update in the frame, so positions changed in Update are
	/// already applied when the replay views read them.
	/// </summary>
	void LateUpdate ()
	{
		
	  if(OverController.paused)
	   return;
	
	  if(OverController.replayMode)
		{
			if(replayStatic)
			{
				// Looks at the world point startOffset / 1.65, about (0, 4.85, -3.64), from the
				// fixed position set in Start.
				transform.LookAt(startOffset/1.65f);
			} else {
			   allowManualControl = true;
				switch(replayCameraMode){
				
				// In the replay views, 1 stays where SetPosition put it and tracks the wingsuit, 2
				// hovers just above and beside it, 3 and 5 ride on the ghost with the wingsuit's
				// rotation, 4 looks from the head toward the feet, 6 watches from a fixed world
				// offset, 7 flies along followCamVector, and 8 sits ahead of the head looking
				// back.
				case 1:
					transform.LookAt(wingSuitTransform.position);
					break;
				case 2:
				
					Vector3 replayCameraPosition = wingSuitTransform.position;
					replayCameraPosition.y += 2;
					replayCameraPosition.x += 1;
					transform.position = replayCameraPosition;
					transform.LookAt(wingSuitTransform.position);
					break;
					
				case 3:
					transform.position = ghostHeadTransform.position;
					
					transform.rotation = wingSuitTransform.rotation;
					
					break;

				case 4:
					transform.position = ghostHeadTransform.position;
					transform.position += wingSuitTransform.up * 0.2f;
					if(!parachuteMode)
					{
						transform.LookAt(ghostFootTransform.position);
					}
					else
					{
						Vector3 lookPos = transform.position + transform.forward;
						transform.LookAt(lookPos);
					}
					
					break;
				case 5:				
					Vector3 cameraPos = ghostFootTransform.position;
					cameraPos += ghostFootTransform.up * 0.25f;
					cameraPos -= ghostFootTransform.right * 0.25f;
					transform.position = cameraPos;
					transform.rotation =  wingSuitTransform.rotation;
					break;
					
				case 6:
					cameraPos = wingSuitTransform.position;
					cameraPos.z += 5;
					cameraPos.x += -4;
					transform.position = cameraPos;
					transform.LookAt(wingSuitTransform.position);
					break;
					
				case 7:
					RaycastHit hit;
					
					Vector3 targetPos = wingSuitTransform.position;
					
					// Casts from the wingsuit along followCamVector and keeps the camera short of
					// anything hit: a hit 10 units away places it at 9, while a hit 30 away, or no
					// hit, places it at followRange, 20.
					if(Physics.Raycast(wingSuitTransform.position, followCamVector, out hit)){
					
					  targetPos = hit.point;
					
					  Vector3 distToTarget = targetPos - wingSuitTransform.position;
					  
					  if(distToTarget.magnitude > followRange){
					  
					     targetPos = wingSuitTransform.position + followCamVector * followRange;
					  
					  } else {
					     targetPos = wingSuitTransform.position + distToTarget * 0.9f;
					  
					  }
					  
				  } else {
				  
					     targetPos = wingSuitTransform.position + followCamVector * followRange;
				  
				  }
					
					transform.position = targetPos;
					transform.LookAt(wingSuitTransform.position);
					break;
					
					
				case 8:
					Vector3 cameraPosTrack = ghostHeadTransform.position;
					
					cameraPosTrack += wingSuitTransform.forward  * 0.5f;

					transform.position = cameraPosTrack;

					transform.LookAt(ghostHeadTransform.position, wingSuitTransform.up);
					break;
				}
			
			}
			
			
			if(allowManualControl)
			{
				KeyBoardControls();
				TouchInput();
			}
			
			// Automatic switching runs only when nothing holds manual control; while the parachute
			// is open the timer still resets, but the view is kept.
			if(!manualControl && !replayStatic){
			
			    replayCamSwitchTimer += Time.deltaTime;
			    if(replayCamSwitchTimer > 5){
			       replayCamSwitchTimer = 0;
			       if(!parachuteMode){
			           SetPosition();
			       } 
			       
			    }
			}
	    }
	}
	
	void FixedUpdate ()
	{
	  if(OverController.paused)
	   return;
	
	
		if(OverController.replayMode)
			return;
		
		if(cameraMode == 0) {
			/* Main Camera Position */
			cameraPosition = wingSuitTransform.position + startOffset;
			
			transform.position = cameraPosition;
			transform.LookAt(wingSuitTransform.position);
			
		} else  if(cameraMode == 1) {
			
			// Mode 1 eases toward a point on the world vertical axis at the wingsuit's height plus
			// 8; inside FixedUpdate, Time.deltaTime is the fixed step, so the factor is tiny each
			// step.
			cameraPosition = wingSuitTransform.position + startOffset;
			
			cameraPosition.x = 0;
			cameraPosition.z = 0;
			
			float mod = 0.5f;
			
			mod *= Time.deltaTime;
			
			transform.position = Vector3.Lerp(transform.position, cameraPosition, mod);
			
			
			transform.LookAt(wingSuitTransform.position);
			
		} 
		else if(cameraMode == 2){
			
			if(!stopCamera){
				if(OverController.firstPerson){
					
			         Vector3 fpCameraPos = firstTransform.position + cameraVelAdd;
			         
			         // Shake adds up to plus or minus 0.025 times shakeAmmount on each axis, drawn
			         // anew every step.
			         if(shakeAmmount > 0){
				         float mod = 0.025f;
				         Vector3 randVec = new Vector3(Random.Range(-mod, mod) * shakeAmmount, Random.Range(-mod, mod) * shakeAmmount , Random.Range(-mod, mod) * shakeAmmount);
				         transform.position = fpCameraPos + randVec; 
				      } else {
				        
				         transform.position = fpCameraPos;
				      }
					
					// Rotation is reset to the wingsuit's every step, so the Rotate calls below
					// apply the whole accumulated spin rather than an increment.
					transform.rotation = wingSuitTransform.rotation;
					
					// A spin takes one step to arm, then grows flipRotation by flipSpeed per
					// second until it reaches 360; with a 0.02 s step that is 10 degrees a step,
					// about 36 steps. Flip, roll and turn share one counter.
					if(flipping){
					    if(flipStarted){
					    Debug.Log("Flipping camera");
					    
					       if(flipRotation < 360)
					       {
					       flipRotation += flipSpeed * Time.deltaTime;
					       transform.Rotate(flipRotation, 0.0f, 0.0f);
					       } else {
					       
					          flipping = false;
					          flipStarted = false;
					       }
					    } else {
					       flipStarted = true;
					       flipRotation = 0.0f;
					    }
					}
					
					if(rolling){
					    if(flipStarted){
					    Debug.Log("Rolling camera");
					    
					       if(flipRotation < 360)
					       {
					       flipRotation += flipSpeed * Time.deltaTime;
					       transform.Rotate(0.0f,0.0f,flipRotation);
					       } else {
					       
					          rolling = false;
					          flipStarted = false;
					       }
					    } else {
					       flipStarted = true;
					       flipRotation = 0.0f;
					    }
					}
					
					if(turnOver == 1){
					    if(flipStarted){
					    Debug.Log("turning camera");
					    
					       if(flipRotation < 180)
					       {
					       flipRotation += flipSpeed * Time.deltaTime;
					       transform.Rotate(0.0f,flipRotation,0.0f);
					       } else {
					       
					          turnOver = 2;
					       }
					    } else {
					       flipStarted = true;
					       flipRotation = 0.0f;
					    }
					} else if(turnOver == 2){
					   // Keeps the 180-degree turn, lifts the camera 0.1 along its own up, and
					   // clears flipStarted, so state 3 arms itself again starting from 180.
					   transform.Rotate(0.0f,flipRotation,0.0f);
					   flipStarted = false;
					   transform.position += transform.up * 0.1f;
					} else if(turnOver == 3){
					    if(flipStarted){
					    Debug.Log("turning camera");
					    
					       if(flipRotation < 360)
					       {
					       flipRotation += flipSpeed * Time.deltaTime;
					       transform.Rotate(0.0f,flipRotation,0.0f);
					       } else {
					       
					          flipStarted = false;
					          turnOver = 0;
					       }
					    } else {
					       flipStarted = true;
					       flipRotation = 180.0f;
					    }
					}
				
				} else {
					
					if(lerpCamera){
						trailPosition = Vector3.Lerp(trailPosition, wingSuitTransform.position, trailLerpSpeed * Time.smoothDeltaTime);
						
						cameraPosition = wingSuitTransform.position;
						cameraPosition -= wingSuitTransform.forward * 0.5f;
						
						if(currentLerp < targetLerp) {
							// currentLerp starts at 0 and rises at 1502 per second, so it reaches
							// 14 within about one step; at 14 and a 0.02 s step the camera closes
							// 28% of the gap each step.
							currentLerp = Mathf.Min(currentLerp + 1502 * Time.smoothDeltaTime, targetLerp);
						}
						
						float mod = currentLerp;
						mod *= Time.smoothDeltaTime;
						transform.position = Vector3.Lerp(transform.position, cameraPosition, mod);
						transform.position += OverController.cameraOffset;
				      if(shakeAmmount > 0){
				         float mod2 = 0.025f;
				         Vector3 randVec = new Vector3(Random.Range(-mod2, mod2) * shakeAmmount, Random.Range(-mod2, mod2) * shakeAmmount , Random.Range(-mod2, mod2) * shakeAmmount);
				         transform.LookAt(wingSuitTransform.position + randVec); 
				      } else {
				        
				         transform.LookAt(wingSuitTransform.position);
				      }
					} else {
						cameraPosition = wingSuitTransform.position;
						cameraPosition -= wingSuitTransform.forward  * 2f ;
						transform.position = cameraPosition;
						transform.LookAt(wingSuitTransform.position);
					}
				}
				
			} else {
				/* Crash Camera Position */
				transform.LookAt(wingSuitTransform.position);
				// Crash drift applies the momentum, then shrinks it by 3% each step, so it halves
				// after about 23 steps.
				if(cameraMomentum.magnitude > 0)
				{
				transform.position += cameraMomentum;
				cameraMomentum *= 0.97f;
				}
			
		   }
		} 
	}
	
	
	
	
	/// <summary>
	/// Uses the ghost recording point 30 samples ahead, or the current one near the end, moved 2 up
	/// and 2 along negative x; only replay mode 1 uses that point. Random.Range with int bounds
	/// excludes the maximum, so automatic picks run from 1 to 8, while manual control copies
	/// cameraMode. Picking mode 7 also draws a new follow direction.
	/// </summary>
	public void SetPosition()
	{
	    
	    Vector3 position = Vector3.zero;
					
		if(ghost.flightPositions.Count > ghost.flightCounter + 30){
		    position = ghost.flightPositions[ghost.flightCounter + 30];
		  
		} else {
		position = ghost.flightPositions[ghost.flightCounter];
		}
		
		position.y += 2;
		position.x -= 2;
					
		replayStatic = false;
		
		
		if(!manualControl)
		{
		   replayCameraMode = Random.Range(1, 9);
		   
		   Debug.Log("Change Mode " + replayCameraMode);
		} else {
		
		   replayCameraMode = cameraMode;
		}
		
		
		if(replayCameraMode == 1)
		{
			transform.position = position;
			transform.LookAt(wingSuitTransform.position);
 		} else if(replayCameraMode == 7){
 		
 		   
 		   followCamVector.x = Random.Range(-1.0f, 1.0f);
 		   followCamVector.y = Random.Range(-1.0f, 1.0f);
 		   followCamVector.z = Random.Range(-1.0f, 1.0f);
 		   followCamVector.Normalize();
 		
 		}
        
	}
	
	/// <summary>
	/// Only sets the mode; unlike SetPosition, it neither moves the camera nor draws a follow
	/// direction.
	/// </summary>
	public void SetCameraMode(int mode){
        replayCameraMode = mode;
	}

	
	/// <summary>
	/// Keys 1 and 2 step time scale by 0.2 within 0 to 1. Keys 3 and 4 cycle cameraMode backward or
	/// forward through 1 to 8 with wraparound and take manual control. Key 5 returns to automatic
	/// switching.
	/// </summary>
	void KeyBoardControls(){
    	
		if(Input.GetKeyUp(KeyCode.Alpha1)){
				if(Time.timeScale > 0){
					Time.timeScale -= 0.2f;
				} else {
					Time.timeScale = 0;
				}
				
				if(Time.timeScale < 0){
					Time.timeScale = 0;
				}
			}
			
			if(Input.GetKeyUp(KeyCode.Alpha2)){
				
				if(Time.timeScale < 1){
					Time.timeScale += 0.2f;
				} else {
					Time.timeScale = 1;
				}
				
				if(Time.timeScale > 1){
					Time.timeScale = 1;
				}
			}
			
			if(Input.GetKeyUp(KeyCode.Alpha3)){
			   manualControl = true;
			  cameraMode--;
		    if(cameraMode < 1){
		      cameraMode = 8;
		    }
		    
		    if(!parachuteMode){
		        SetPosition();
		    }
			}
			
			if(Input.GetKeyUp(KeyCode.Alpha4)){
			   manualControl = true;
			   cameraMode++;
		    if(cameraMode > 8){
		      cameraMode = 1;
		    }
		    if(!parachuteMode){
		        SetPosition();
		    }
			}
			
			if(Input.GetKeyUp(KeyCode.Alpha5)){
			  manualControl =  false;
			}
	}
	
	/// <summary>
	/// A single finger counts as a tap when it lifts before 2 s. Unity touch y grows upward from
	/// the bottom, so in the upper half the right side speeds time up by 0.2 and the left side
	/// slows it down. In the lower half, right and left step to the next or previous view.
	/// </summary>
	void TouchInput() {
    
        if (Input.touchCount == 1) {
             touchPosition = Input.touches[0].position;
 
             holdActive = true;
             
             // holdTimer adds up from the frame the finger goes down. Past 2 s manual control is
             // cleared and the hold no longer counts as a tap when the finger lifts.
             if(Input.touches[0].phase == TouchPhase.Began){
                 holdTimer = 0;
             }
             holdTimer += Time.deltaTime;
		    
		    if(holdTimer > 2){
		        holdActive = false;
		        manualControl = false;
		        return;
		    }
        } else if (Input.touchCount < 1 && holdActive) {

            manualControl = true;

		    if(touchPosition.y > Screen.height * 0.5f){

				if(touchPosition.x > Screen.width * 0.5f){
					if(Time.timeScale < 1){
						Time.timeScale += 0.2f;
					} else {
						Time.timeScale = 1;
					}
				
					if(Time.timeScale > 1){
						Time.timeScale = 1;
					}
				} else {
					if(Time.timeScale > 0){
						Time.timeScale -= 0.2f;
					} else {
						Time.timeScale = 0;
					}
					
					if(Time.timeScale < 0){
						Time.timeScale = 0;
					}
				}
		    
		    } else if(touchPosition.x > Screen.width * 0.5f) {
		   
		      manualControl = true;
			  cameraMode++;
		      if(cameraMode > 8){
		         cameraMode = 1;
		      }
		      if(!parachuteMode){
		           SetPosition();
		      }
		      
		    } else {
		    manualControl = true;
			  cameraMode--;
		      if(cameraMode < 1){
		         cameraMode = 8;
		      }
		      if(!parachuteMode){
		         SetPosition();
		      }
		    }
		    
		    holdActive = false;

        }
    }
}
