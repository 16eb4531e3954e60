/*
 * Drives one pooled traffic car on a three-lane road once the moto run has started. Start loads
 * the shared explosion clip and paints the body from a colour code. FixedUpdate pushes the car
 * along +z at speed. Update recycles the car when the moto is more than 30 units past it, counts
 * overtakes, and steers a blinking lane change when the moto comes within startToTurnDistance.
 * Update and FixedUpdate do nothing while isUsed is false, and contact with a Daodan-tagged
 * object, or with the moto under invincibility, hands the car over to CarFly.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarAI : MonoBehaviour {

	private AudioSource audioSource;
	/// <summary>
	/// Static, so the clip is loaded from Resources once and shared by every car.
	/// </summary>
	private static AudioClip audioExplosion = null;
	/// <summary>
	/// Forward speed in world units per second, applied along +z in FixedUpdate.
	/// </summary>
	public float speed;
	/// <summary>
	/// True while a lane change is pending or running; cleared when the car snaps onto its new lane
	/// or when SolveCarTrunConflict cancels it.
	/// </summary>
	public bool isTurn;
	/// <summary>
	/// 0 moves the car toward lower x (lane 3 to 2, or 2 to 1) and blinks car_left; 1 moves it
	/// toward higher x (lane 1 to 2, or 2 to 3) and blinks car_right.
	/// </summary>
	public int turnDirection;
	public int color;
	/// <summary>
	/// Vehicle kind 1 to 6: kinds 1 to 3 take a body texture from the colour dictionaries below,
	/// while 4 to 6 only swap their light textures.
	/// </summary>
	public int size;
	/// <summary>
	/// Lane 1 to 3, whose centre x is carStandardPostionX[roadway-1].
	/// </summary>
	public int roadway;
	/// <summary>
	/// The turn begins once the car's z minus the moto's z is at most this value, which also holds
	/// whenever the car is behind the moto.
	/// </summary>
	public float startToTurnDistance;
	/// <summary>
	/// Set on reaching the target lane; it keeps the turn block in Update running afterwards, so
	/// the heading keeps easing back and the lights reset once.
	/// </summary>
	public bool turnCompleted;
	public bool changeMaterialsFinished;
	private float turnDelay;
	/// <summary>
	/// Seconds since the last blink toggle; compared with turnLightShiftDelay, so the turn light
	/// flips roughly every 0.2 s.
	/// </summary>
	private float turnLightShift;
	private float turnLightShiftDelay = 0.2f;
	/// <summary>
	/// Base yaw rate; Update multiplies it by 1.7, giving 6.8 degrees per second while the car
	/// turns.
	/// </summary>
	private float rotateOffset = 4f;
	/// <summary>
	/// Lane centres for lanes 1, 2 and 3; halving an entry gives the midpoint x where easing back
	/// starts.
	/// </summary>
	private float[] carStandardPostionX = {-2f, 0.0f, 2.0f};
	/// <summary>
	/// Length per size 1 to 3, read as carLength[size-1] by the turn-conflict check.
	/// </summary>
	public static float[] carLength = { 4.0f, 5.0f, 9.0f };

	public Texture car1Black;
	public Texture car1Blue;
	public Texture car1Red;
	public Texture car1White;
	public Texture car1Yellow;
	/// <summary>
	/// Index 0 is the steady frame, restored after a turn and on recycle; index 1 is the alternate
	/// blink frame. The other light arrays follow the same layout.
	/// </summary>
	public Texture[] car1Light;

	public Texture car2Black;
	public Texture car2Blue;
	public Texture car2Red;
	public Texture car2White;
	public Texture car2Yellow;
	public Texture[] car2Light;
	
	public Texture car3Black;
	public Texture car3Blue;
	public Texture car3Red;
	public Texture car3White;
	public Texture car3Yellow;
	public Texture[] car3Light;

	public Texture car4FireTruckCar;

	public Texture[] car4FireTruckLight;

	public Texture car5PikaCar;

	public Texture[] car5PikaLight;

	public Texture car6SchoolBus;

	public Texture[] car6SchoolBusLight;

	/// <summary>
	/// Set at the lane midpoint; it stops further yaw and starts slerping back toward a 180-degree
	/// heading.
	/// </summary>
	public bool startToRestore;
	public bool isUsed;
	/// <summary>
	/// Set by contact with the moto; no overtake is counted while it is true, and recycling clears
	/// it.
	/// </summary>
	public bool hasCollided;
	public const float perfectOverCarGap = 1.8f;	//完美超车：超车时与摩托的横向距离小于此值（米）
	/// <summary>
	/// Whether the car was level with or ahead of the moto on the previous frame.
	/// </summary>
	private bool aheadOfMoto;
	private Dictionary<int, Texture> car1Textures = new Dictionary<int, Texture>();
	private Dictionary<int, Texture> car2Textures = new Dictionary<int, Texture>();
	private Dictionary<int, Texture> car3Textures = new Dictionary<int, Texture>();
	public GameObject explosion;

	void Start () {
		if (audioExplosion == null) {
			audioExplosion = Resources.Load ("Sound/missileExplosion") as AudioClip;
		}
		// Each car gets its own non-looping AudioSource at half volume, played when the moto hits
		// it under invincibility.
		audioSource = gameObject.AddComponent<AudioSource> ();
		audioSource.audio.clip = audioExplosion;
		audioSource.loop = false;
		audioSource.volume = 0.5f;
		if (car1Textures.Count == 0) {
			car1Textures.Add (1, car1Black);
			car1Textures.Add (2, car1Blue);
			car1Textures.Add (3, car1Red);
			car1Textures.Add (4, car1White);
			car1Textures.Add (5, car1Yellow);
		}

		if (car2Textures.Count == 0) {
			car2Textures.Add (1, car2Black);
			car2Textures.Add (2, car2Blue);
			car2Textures.Add (3, car2Red);
			car2Textures.Add (4, car2White);
			car2Textures.Add (5, car2Yellow);
		}
		
		if (car3Textures.Count == 0) {
			car3Textures.Add (1, car3Black);
			car3Textures.Add (2, car3Blue);
			car3Textures.Add (3, car3Red);
			car3Textures.Add (4, car3White);
			car3Textures.Add (5, car3Yellow);
		}
		// Only sizes 1 to 3 repaint the body here, and color must be one of the keys 1 to 5 or the
		// lookup throws KeyNotFoundException.
		switch (size) {
		case 1:
			transform.renderer.materials [0].mainTexture = car1Textures [color];
			break;
		case 2:
			transform.renderer.materials [0].mainTexture = car2Textures [color];
			break;
		case 3:
			transform.renderer.materials [0].mainTexture = car3Textures [color];
			break;
		}
	}


	/// <summary>
	/// Runs in order each frame: recycle check, overtake count, then lane change and blinker. The
	/// recycle path returns early, so a retired car does none of the rest.
	/// </summary>
	void Update () {
		if (Config.isMotoStarted) {
			if (!isUsed) {
				return;
			}

			// Example: moto z 131 and car z 100 give 31, which is over 30, so the car is retired.
			// Box colliders on the car and its children are disabled, GlobalCacheSys marks it
			// free, and the body and lights return to their base textures.
			if (ComponentFactory.Get<MotorAI>().GetCurrentPosition().z - transform.position.z > 30f){
				isUsed=false;
				hasCollided=false;
				BoxCollider[] colliders = transform.GetComponentsInChildren<BoxCollider>();
				foreach(BoxCollider aCollider in colliders){
					aCollider.enabled=false;
				}
				GlobalCacheSys.SetGameObjectIsUsed(transform.gameObject.GetInstanceID(),false);

				// Sizes 4 to 6 reset only their lights, since they have no colour dictionary.
				switch (size) {
				case 1:
					transform.renderer.materials [0].mainTexture = car1Textures [color];
					transform.FindChild ("car_left").renderer.materials [0].mainTexture = car1Light [0];
					transform.FindChild ("car_right").renderer.materials [0].mainTexture = car1Light [0];
					break;
				case 2:
					transform.renderer.materials [0].mainTexture = car2Textures [color];
					transform.FindChild ("car_left").renderer.materials [0].mainTexture = car2Light [0];
					transform.FindChild ("car_right").renderer.materials [0].mainTexture = car2Light [0];
					break;
				case 3:
					transform.renderer.materials [0].mainTexture = car3Textures [color];
					transform.FindChild ("car_left").renderer.materials [0].mainTexture = car3Light [0];
					transform.FindChild ("car_right").renderer.materials [0].mainTexture = car3Light [0];
					break;
				case 4:
					transform.FindChild ("car_left").renderer.materials [0].mainTexture = car4FireTruckLight [0];
					transform.FindChild ("car_right").renderer.materials [0].mainTexture = car4FireTruckLight [0];
					break;
				case 5:
					transform.FindChild ("car_left").renderer.materials [0].mainTexture = car5PikaLight [0];
					transform.FindChild ("car_right").renderer.materials [0].mainTexture = car5PikaLight [0];
					break;
				case 6:
					transform.FindChild ("car_left").renderer.materials [0].mainTexture = car6SchoolBusLight [0];
					transform.FindChild ("car_right").renderer.materials [0].mainTexture = car6SchoolBusLight [0];
					break;
				}
				return;
			}
			Vector3 motoPos = ComponentFactory.Get<MotorAI>().GetCurrentPosition();
			// One overtake is counted on the frame the car drops from level-or-ahead to behind the
			// moto, unless the moto touched it or the game is paused or crashed. Example: moto x
			// 0.5 and car x 2 give a 1.5 gap, below perfectOverCarGap, so it also counts as
			// perfect; car x -2 gives 2.5, which does not.
			if (aheadOfMoto && transform.position.z < motoPos.z && !hasCollided && !Config.isPlayPaused && !Config.isCrash) {
				Config.currentPlayOverCar++;
				if (Mathf.Abs(motoPos.x - transform.position.x) < perfectOverCarGap) Config.currentProfectOverCar++;
				BgSoundSys.audio_mode = 4;
			}
			// This must run after the check above, so that the check compares against the previous
			// frame's side.
			aheadOfMoto = transform.position.z >= motoPos.z;

			if (isTurn || turnCompleted) {
				if (transform.position.z - ComponentFactory.Get<MotorAI>().GetCurrentPosition().z <= startToTurnDistance) {
					turnLightShift +=  Time.deltaTime;
					if (turnDirection == 0) {
						if (!turnCompleted) {
							if (!startToRestore) {
								transform.Rotate (0f, (-rotateOffset * Time.deltaTime * 1.7f), 0f);     
							}
							// Translate works in local space. Near the 180-degree yaw that the
							// restore step eases toward, local right points to world -x, which
							// matches the falling-x checks below.
							transform.Translate (Vector3.right * Time.deltaTime * 0.8f);
						}
						if (startToRestore) {
							// Using deltaTime as t closes a fraction of the remaining angle each
							// frame, so the heading approaches 180 degrees about y gradually
							// rather than within a fixed time.
							transform.rotation = Quaternion.Slerp (transform.rotation, new Quaternion (0, 1, 0, 0), Time.deltaTime);
						}
						// From lane 2 (x 0), easing starts at x ≤ -1, and at x ≤ -2 the car snaps
						// onto lane 1 and the turn ends.
						if (roadway == 2) {
							if (transform.position.x <= carStandardPostionX [0] / 2f) {
								startToRestore = true;
							}
							if (transform.position.x <= carStandardPostionX [0]) {
								turnCompleted = true;
								transform.position = new Vector3 (carStandardPostionX [0], transform.position.y, transform.position.z);
								roadway = 1;
								isTurn = false;
							}
						} else if (roadway == 3) {
							if (transform.position.x <= carStandardPostionX [2] / 2f) {
								startToRestore = true;
							}
							if (transform.position.x <= carStandardPostionX [1]) {
								turnCompleted = true;
								transform.position = new Vector3 (carStandardPostionX [1], transform.position.y, transform.position.z);
								roadway = 2;
								isTurn = false;
							}
						}
					} else if (turnDirection == 1) {
						if (!turnCompleted) {
							if (!startToRestore) {
								transform.Rotate (0f, (rotateOffset * Time.deltaTime * 1.7f), 0f);     
							}
							transform.Translate (Vector3.left * Time.deltaTime * 0.8f);
						}
						if (startToRestore) {
							transform.rotation = Quaternion.Slerp (transform.rotation, new Quaternion (0, 1, 0, 0), Time.deltaTime);
						}
						// From lane 1 (x -2), easing starts at x ≥ -1, and the car snaps onto lane
						// 2 at x ≥ 0.
						if (roadway == 1) {
							if (transform.position.x >= carStandardPostionX [0] / 2f) {
								startToRestore = true;
							}
							if (transform.position.x >= carStandardPostionX [1]) {
								turnCompleted = true;
								transform.position = new Vector3 (carStandardPostionX [1], transform.position.y, transform.position.z);
								roadway = 2;
								isTurn = false;
							}
						} else if (roadway == 2) {
							if (transform.position.x >= carStandardPostionX [2] / 2f) {
								startToRestore = true;
							}
							if (transform.position.x >= carStandardPostionX [2]) {
								turnCompleted = true;
								transform.position = new Vector3 (carStandardPostionX [2], transform.position.y, transform.position.z);
								roadway = 3;
								isTurn = false;
							}
						}						
					}

					// The same routine repeats for each size. While turning, each time
					// turnLightShift passes 0.2 s it is zeroed and the turn-side light toggles
					// between frames 1 and 0. Once turnCompleted is set, both lights go to frame 0
					// and changeMaterialsFinished blocks further changes.
					if (!changeMaterialsFinished) {
						switch (size) {
						case 1:
							if (turnCompleted) {
								transform.FindChild ("car_left").renderer.materials [0].mainTexture = car1Light [0];
								transform.FindChild ("car_right").renderer.materials [0].mainTexture = car1Light [0];
								changeMaterialsFinished = true;
							} else {
								if (turnLightShift > turnLightShiftDelay) {
									turnLightShift = 0f;
									if (turnDirection == 0) {
										// The toggle compares texture references with frame 1, so
										// any other texture counts as off and switches to frame 1.
										if (transform.FindChild ("car_left").renderer.materials [0].mainTexture == car1Light [1]) {
											transform.FindChild ("car_left").renderer.materials [0].mainTexture = car1Light [0]; 
										} else {
											transform.FindChild ("car_left").renderer.materials [0].mainTexture = car1Light [1]; 
										}
									} else if  (turnDirection == 1) {
										if (transform.FindChild ("car_right").renderer.materials [0].mainTexture == car1Light [1]) {
											transform.FindChild ("car_right").renderer.materials [0].mainTexture = car1Light [0]; 
										} else {
											transform.FindChild ("car_right").renderer.materials [0].mainTexture = car1Light [1]; 
										}
									}
								}
							}
							break;
						case 2:
							if (turnCompleted) {
								transform.FindChild ("car_left").renderer.materials [0].mainTexture = car2Light [0];
								transform.FindChild ("car_right").renderer.materials [0].mainTexture = car2Light [0];
								changeMaterialsFinished = true;
							} else {
								if (turnLightShift > turnLightShiftDelay) {
									turnLightShift = 0f;
									if (turnDirection == 0) {
										if (transform.FindChild ("car_left").renderer.materials [0].mainTexture == car2Light [1]) {
											transform.FindChild ("car_left").renderer.materials [0].mainTexture = car2Light [0]; 
										} else {
											transform.FindChild ("car_left").renderer.materials [0].mainTexture = car2Light [1]; 
										}
									} else if  (turnDirection == 1) {
										if (transform.FindChild ("car_right").renderer.materials [0].mainTexture == car2Light [1]) {
											transform.FindChild ("car_right").renderer.materials [0].mainTexture = car2Light [0]; 
										} else {
											transform.FindChild ("car_right").renderer.materials [0].mainTexture = car2Light [1]; 
										}
									}
								}
							}
							break;
						case 3:
							if (turnCompleted) {
								transform.FindChild ("car_left").renderer.materials [0].mainTexture = car3Light [0];
								transform.FindChild ("car_right").renderer.materials [0].mainTexture = car3Light [0];
								changeMaterialsFinished = true;
							} else {
								if (turnLightShift > turnLightShiftDelay) {
									turnLightShift = 0f;
									if (turnDirection == 0) {
										if (transform.FindChild ("car_left").renderer.materials [0].mainTexture == car3Light [1]) {
											transform.FindChild ("car_left").renderer.materials [0].mainTexture = car3Light [0]; 
										} else {
											transform.FindChild ("car_left").renderer.materials [0].mainTexture = car3Light [1]; 
										}
									} else if  (turnDirection == 1) {
										if (transform.FindChild ("car_right").renderer.materials [0].mainTexture == car3Light [1]) {
											transform.FindChild ("car_right").renderer.materials [0].mainTexture = car3Light [0]; 
										} else {
											transform.FindChild ("car_right").renderer.materials [0].mainTexture = car3Light [1]; 
										}
									}
								}
							}
							break;
		
						case 4:
							if (turnCompleted) {
								transform.FindChild ("car_left").renderer.materials [0].mainTexture = car4FireTruckLight [0];
								transform.FindChild ("car_right").renderer.materials [0].mainTexture = car4FireTruckLight [0];
								changeMaterialsFinished = true;
							} else {
								if (turnLightShift > turnLightShiftDelay) {
									turnLightShift = 0f;
									if (turnDirection == 0) {
										if (transform.FindChild ("car_left").renderer.materials [0].mainTexture == car4FireTruckLight [1]) {
											transform.FindChild ("car_left").renderer.materials [0].mainTexture = car4FireTruckLight [0]; 
										} else {
											transform.FindChild ("car_left").renderer.materials [0].mainTexture = car4FireTruckLight [1]; 
										}
									} else if  (turnDirection == 1) {
										if (transform.FindChild ("car_right").renderer.materials [0].mainTexture == car4FireTruckLight [1]) {
											transform.FindChild ("car_right").renderer.materials [0].mainTexture = car4FireTruckLight [0]; 
										} else {
											transform.FindChild ("car_right").renderer.materials [0].mainTexture = car4FireTruckLight [1]; 
										}
									}
								}
							}
							break;
	
						case 5:
							if (turnCompleted) {
								transform.FindChild ("car_left").renderer.materials [0].mainTexture = car5PikaLight [0];
								transform.FindChild ("car_right").renderer.materials [0].mainTexture = car5PikaLight [0];
								changeMaterialsFinished = true;
							} else {
								if (turnLightShift > turnLightShiftDelay) {
									turnLightShift = 0f;
									if (turnDirection == 0) {
										if (transform.FindChild ("car_left").renderer.materials [0].mainTexture == car5PikaLight [1]) {
											transform.FindChild ("car_left").renderer.materials [0].mainTexture = car5PikaLight [0]; 
										} else {
											transform.FindChild ("car_left").renderer.materials [0].mainTexture = car5PikaLight [1]; 
										}
									} else if  (turnDirection == 1) {
										if (transform.FindChild ("car_right").renderer.materials [0].mainTexture == car5PikaLight [1]) {
											transform.FindChild ("car_right").renderer.materials [0].mainTexture = car5PikaLight [0]; 
										} else {
											transform.FindChild ("car_right").renderer.materials [0].mainTexture = car5PikaLight [1]; 
										}
									}
								}
							}
							break;
		
						case 6:
							if (turnCompleted) {
								transform.FindChild ("car_left").renderer.materials [0].mainTexture = car6SchoolBusLight [0];
								transform.FindChild ("car_right").renderer.materials [0].mainTexture = car6SchoolBusLight [0];
								changeMaterialsFinished = true;
							} else {
								if (turnLightShift > turnLightShiftDelay) {
									turnLightShift = 0f;
									if (turnDirection == 0) {
										if (transform.FindChild ("car_left").renderer.materials [0].mainTexture == car6SchoolBusLight [1]) {
											transform.FindChild ("car_left").renderer.materials [0].mainTexture = car6SchoolBusLight [0]; 
										} else {
											transform.FindChild ("car_left").renderer.materials [0].mainTexture = car6SchoolBusLight [1]; 
										}
									} else if  (turnDirection == 1) {
										if (transform.FindChild ("car_right").renderer.materials [0].mainTexture == car6SchoolBusLight [1]) {
											transform.FindChild ("car_right").renderer.materials [0].mainTexture = car6SchoolBusLight [0]; 
										} else {
											transform.FindChild ("car_right").renderer.materials [0].mainTexture = car6SchoolBusLight [1]; 
										}
									}
								}
							}
							break;					
						} 
					}
				}
			}
		}
	}

	/// <summary>
	/// Moves the car in world z whatever its yaw, so a turning car still advances straight down the
	/// road. Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
	/// </summary>
	void FixedUpdate(){
		if (Config.isMotoStarted) {
			if (!isUsed) {
				return;
			} else {
				transform.position=new Vector3(transform.position.x,transform.position.y,transform.position.z+Time.deltaTime*speed);
			}
		}
	}
	void OnCollisionEnter(Collision col){
	}
	/// <summary>
	/// Cancels turns that would clash with a car-tagged object whose z gap is under half the two
	/// lengths plus 1; sizes 1 and 3 give (4 + 9) / 2 + 1 = 7.5. Each such object must carry CarAI,
	/// and both sizes must be 1 to 3. The car itself matches no branch, because every branch needs
	/// the other car in a different lane.
	/// </summary>
	private void SolveCarTrunConflict(){
		GameObject[] cars = GameObject.FindGameObjectsWithTag (GameObjectTagName.car.ToString());
		foreach (GameObject car in cars) {	
			CarAI carAI = car.GetComponent("CarAI") as CarAI;
			if (Mathf.Abs(this.transform.position.z-car.transform.position.z)<(carLength[size-1] + carLength[carAI.size-1])/2+1 && isTurn){
				// Lane 1 gives way to a steady lane-2 car, to a lane-2 car turning toward lane 1
				// (both turns are cancelled), and to any turning lane-3 car.
				if (roadway==1){
					if (carAI.roadway==2 && !carAI.isTurn){
						isTurn=false;
					} else if (carAI.roadway==2 && carAI.isTurn && carAI.turnDirection==0) {
						isTurn = false;
						carAI.isTurn=false;
					} else if (carAI.roadway==3 && carAI.isTurn){
						isTurn=false;
					}
				} else if (roadway==2){
					if (carAI.roadway==1 && turnDirection==0) {
						isTurn=false;
						carAI.isTurn=false;
					} else if (carAI.roadway==3 && turnDirection==1) {
						isTurn = false;
						carAI.isTurn=false;
					}
				} else if (roadway==3){
					if (carAI.roadway==2 && !carAI.isTurn){
						isTurn=false;
					} else if (carAI.roadway==2 && carAI.isTurn && carAI.turnDirection==1) {
						isTurn = false;
						carAI.isTurn=false;
					} else if (carAI.roadway==1 && carAI.isTurn){
						isTurn=false;
					}
				}
			}
		}
	}
	void OnTriggerEnter(Collider col) {
		if (col.gameObject.tag == GameObjectTagName.Daodan.ToString()) {
			Bomb(col.gameObject);
			// Persisted count of cars hit by Daodan objects, starting from 0 if the key is absent.
			int useMissileCar = PlayerGameStatusSys.GetInt (GameDataKey.UseMissileCar.ToString (), 0);
			useMissileCar++;
			PlayerGameStatusSys.SetInt (GameDataKey.UseMissileCar.ToString (), useMissileCar);
		} else if (col.gameObject.tag == GameObjectTagName.MotorAI.ToString ()) {
			hasCollided = true;
			// Outside invincibility, a moto contact only sets hasCollided, which blocks the
			// overtake count.
			if (StaticObstacleGen.isInvincibleActive) {
				audioSource.Play ();
				gameObject.GetComponent<CarAI> ().enabled = false;
				gameObject.AddComponent ("CarFly");
			}
		}


	}

	/// <summary>
	/// Disabling this script stops Update and FixedUpdate, so the car no longer moves forward here.
	/// The clip is set on the explosion template before cloning, so the clone carries it. The
	/// explosion appears 2 units ahead in z, the hitting object is destroyed at once, and the
	/// explosion after 5 s.
	/// </summary>
	void Bomb(GameObject obj) {
		gameObject.collider.enabled = false;
		gameObject.GetComponent<CarAI> ().enabled = false;
		explosion.GetComponent<Detonator>().missileExplosion =  Resources.Load ("Sound/missileExplosion") as AudioClip;
		Vector3 pos = new Vector3(transform.position.x, transform.position.y, transform.position.z + 2.0f);
		GameObject expObject = Instantiate(explosion, pos, Quaternion.identity) as GameObject;
		Destroy(obj);
		Destroy(expObject, 5.0f);
		gameObject.AddComponent ("CarFly");		
	}
}
