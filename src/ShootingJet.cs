/*
 * Flies a single attack jet through patrol and target-attack states. Start reads the air limits
 * and height from the camera script. patrol brings the jet down to YtargetPos, then FindTarget
 * picks a player and targetAttack begins. With no target, the jet sweeps between the camera
 * limits, turning its cabinet at each end. With a target, it aims at alternate points beside the
 * player, firing on arrival and on a timer while the player is below. RobotDeath sets dead, which
 * clears every state and deactivates the jet after 5 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShootingJet : MonoBehaviour {

	public bool isMidBoss;
	public Animator animLeft;
	public Animator animRight;

	[Header("General Settings -----------")]
	public Transform leftCamLimit;
	public Transform rightCamLimit;
	CamPlataforma camScript;

	public GameObject jetCabinet;

	public bool back;

	public float speedIdle;
	/// <summary>
	/// Set in Start to the camera height plus a random 1.8 to 2.5.
	/// </summary>
	public float YtargetPos;
	public Transform target;

	/// <summary>
	/// Rebuilt on each FindTarget call from objects tagged "Player".
	/// </summary>
	public List<GameObject> CurrentPlayers = new List<GameObject> ();
	public bool dead;

	[Header("State Settings -----------")]
	public bool patrol;
	public bool fullScreenAttack;
	public bool targetAttack;

	[Header("Attack target Settings -----------")]
	public float speedToTarget;
	/// <summary>
	/// While no target exists, true sends the jet toward the left limit and false toward the right;
	/// Start sets it when the jet begins right of the camera.
	/// </summary>
	public bool patrolNoPlayersLeft;
	public float DistanceToTargetLimit;
	public float rotSpeed;
	public Quaternion rotRight;
	public Quaternion rotLeft;
	public float yPosDropBombs;
	public float timeToShoot;
	public float elapsedTimeToShoot;
	public Transform leftSpawn;
	public Transform rightSpawn;
	public string bulletTag;
	public float minTime;
	public float maxTime;
	bool activateOnce;


	public ParticleSystem shootFxLeft;
	public ParticleSystem shootFxRight;

	public ParticleSystem halfDamageSmoke;
	bool playOnce;
	float SmokeHalfHp;
	public Health hpScript;

	public AudioSource ShootSound;
	public bool leftAttack;
	/// <summary>
	/// ydropPlus is the height above the camera for attack runs, and XPlus is the sideways offset
	/// from the target; Shoot rerolls both.
	/// </summary>
	float ydropPlus;
	float XPlus;




	// Use this for initialization
	void Start () {

		camScript = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<CamPlataforma> ();

		// The camera's air limits replace whatever was assigned in the Inspector.
		leftCamLimit = camScript.airLimitLeft;
		rightCamLimit = camScript.airRightLimit;

		float random = Random.Range (1.8f,2.5f);
		YtargetPos = camScript.gameObject.transform.position.y + random;

		if (camScript.gameObject.transform.position.x < transform.position.x) {
			patrolNoPlayersLeft = true;
		}

		ydropPlus = Random.Range (2.3f, 3.0f);

		SmokeHalfHp = hpScript.CurrentHp / 2;

		XPlus = 3.0f;


	}
	
	// Update is called once per frame
	void Update () {


		// While dead, the states are cleared every frame; invokeOnce makes sure Offf is scheduled
		// only once.
		if (dead) {
			halfDamageSmoke.Stop ();
			patrol = false;
			targetAttack = false;
			fullScreenAttack = false;
			StopAllCoroutines ();

			if (!invokeOnce) {
				Invoke ("Offf", 5f);
				invokeOnce = true;
			}
		}



		if (patrol) {
		
			// The jet only descends here; if it is already at or below YtargetPos, it goes
			// straight to the target choice below.
			if (transform.position.y > YtargetPos) {
				Vector3 yToBack = new Vector3 (transform.position.x, YtargetPos, transform.position.z);
				transform.position = Vector3.MoveTowards (transform.position, yToBack, speedIdle * Time.deltaTime);
			}

			// On reaching YtargetPos, FindTarget chooses a player and the jet leaves patrol for
			// targetAttack.
			if (transform.position.y <= YtargetPos && !isMidBoss) {
				if (Random.Range (0f, 100f) < 50f) {
					FindTarget ();
					targetAttack = true;

				} else {
					FindTarget ();
					targetAttack = true;
				}
				patrol = false;
			}
			if (transform.position.y <= YtargetPos && isMidBoss) {
				if (Random.Range (0f, 100f) < 50f) {
					FindTarget ();
					targetAttack = true;

				} else {
					FindTarget ();
					targetAttack = true;
				}
				patrol = false;
			}
		}


		if (targetAttack) {
			
			if (target == null) {
				
				if (patrolNoPlayersLeft) {
					// Only the horizontal gap counts. Within 1 unit of the limit, the cabinet
					// turns toward rotRight, and the sweep direction flips once it is fully
					// turned.
					DistanceToTargetLimit = Mathf.Abs (leftCamLimit.transform.position.x - transform.position.x);
					Vector3 toSidePos = new Vector3 (leftCamLimit.position.x, YtargetPos, transform.position.z);
					transform.position = Vector3.MoveTowards (transform.position, toSidePos, speedIdle * Time.deltaTime);
					if (DistanceToTargetLimit <= 1.0f) {
						float step = (rotSpeed * 100) * Time.deltaTime;
						jetCabinet.transform.rotation = Quaternion.RotateTowards (jetCabinet.transform.rotation, rotRight, step);

						if (jetCabinet.transform.rotation == rotRight) {
							patrolNoPlayersLeft = false;
						}
					}
				}

				if (!patrolNoPlayersLeft) {
					DistanceToTargetLimit = Mathf.Abs (rightCamLimit.transform.position.x - transform.position.x);
					Vector3 toSidePos = new Vector3 (rightCamLimit.position.x, YtargetPos, transform.position.z);
					transform.position = Vector3.MoveTowards (transform.position, toSidePos, speedIdle * Time.deltaTime);
					if (DistanceToTargetLimit <= 1.0f) {
						float step = (rotSpeed * 100) * Time.deltaTime;
						jetCabinet.transform.rotation = Quaternion.RotateTowards (jetCabinet.transform.rotation, rotLeft, step);
						if (jetCabinet.transform.rotation == rotLeft) {
							patrolNoPlayersLeft = true;
						}
					}
				}
			}






			if (target != null) {

				// A deactivated target is dropped and a new one searched for; with none found, the
				// rest of this frame is skipped.
				if (!target.gameObject.activeInHierarchy) {
					target = null;
					FindTarget ();
					if (target == null) {
						return;
					}
				}

				// The spawn points aim at the target only while it is below the jet.
				if (target.transform.position.y < transform.position.y) {
					leftSpawn.transform.LookAt (target);	
					rightSpawn.transform.LookAt (target);	
				}

				yPosDropBombs = camScript.gameObject.transform.position.y + ydropPlus;


				// Aims XPlus to the left of the target. Example: target x 10 and XPlus 3 give x 7.
				// Arriving fires and switches sides; reaching the left camera limit switches
				// without firing.
				if (leftAttack) {
					Vector3 toTriggerPos = new Vector3 (target.position.x - XPlus, yPosDropBombs, transform.position.z);	
					transform.position = Vector3.MoveTowards (transform.position, toTriggerPos, speedToTarget * Time.deltaTime);

					if (transform.position.x <= leftCamLimit.position.x) {
						leftAttack = false;
					}

					if (transform.position == toTriggerPos) {
						Shoot ();
						elapsedTimeToShoot %= timeToShoot;
						leftAttack = false;
					}
				}

				// This is a separate check, so it also runs in the same frame leftAttack was just
				// cleared above.
				if (!leftAttack) {
					Vector3 toTriggerPos = new Vector3 (target.position.x + XPlus, yPosDropBombs, transform.position.z);	
					transform.position = Vector3.MoveTowards (transform.position, toTriggerPos, speedToTarget * Time.deltaTime);

					if (transform.position.x >= rightCamLimit.position.x) {
						leftAttack = true;
					}

					if (transform.position == toTriggerPos) {
						Shoot ();
						elapsedTimeToShoot %= timeToShoot;
						leftAttack = true;
					}
				}


				DistanceToTargetLimit = Mathf.Abs (target.transform.position.x - transform.position.x);

				// The shot timer only runs while the target is below the jet.
				if (target.transform.position.y < transform.position.y){
					elapsedTimeToShoot += Time.deltaTime;
				}
				if (elapsedTimeToShoot >= timeToShoot && target.transform.position.y < transform.position.y) {
					elapsedTimeToShoot %= timeToShoot;
					Shoot ();
				}



				// The cabinet turns to face the target's side.
				if (target.transform.position.x > transform.position.x) {

					float step = (rotSpeed * 100) * Time.deltaTime;
					jetCabinet.transform.rotation = Quaternion.RotateTowards (jetCabinet.transform.rotation, rotRight, step);


				}
				if (target.transform.position.x <= transform.position.x) {
					float step = (rotSpeed * 100) * Time.deltaTime;
					jetCabinet.transform.rotation = Quaternion.RotateTowards (jetCabinet.transform.rotation, rotLeft, step);

				}
			}
		}

		if (hpScript.CurrentHp <= SmokeHalfHp && !playOnce) {
			playOnce = true;
			halfDamageSmoke.Play ();
		}
	}

	/// <summary>
	/// With two or more players, index 0 or 1 is picked at 50% each, and later entries are never
	/// chosen. With none, target becomes null and the search repeats every 0.5 seconds.
	/// </summary>
	void FindTarget(){
		CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag ("Player"));

		if (CurrentPlayers.Count > 1) {
			if (Random.Range (0, 100) < 50) {
				target = CurrentPlayers [0].transform;
			} else {
				target = CurrentPlayers [1].transform;
			}
		}
		if (CurrentPlayers.Count == 1) {
			target = CurrentPlayers [0].transform;
		}
		if (CurrentPlayers.Count < 1) {
			target = null;
			Invoke ("FindTarget", 0.5f);
		}
	}


	/// <summary>
	/// After firing, the next interval, side, drop height, approach speed and XPlus are rerolled.
	/// XPlus uses the integer overload, so it can only be 2, 3 or 4.
	/// </summary>
	void Shoot(){
		if (dead) {
			return;
		}

		animLeft.SetBool ("shoot", true);
		animRight.SetBool ("shoot", true);
		GameObject bullet = ObjectPooler.SharedInstance.GetPooledObject (bulletTag);
		if (bullet != null) {
			bullet.transform.position = leftSpawn.position;
			bullet.transform.rotation = leftSpawn.rotation;
			bullet.GetComponent<BulletJetMovement> ().hitboxOwner = gameObject;
			bullet.SetActive (true);
			shootFxLeft.Play ();
		}

		GameObject bullet2 = ObjectPooler.SharedInstance.GetPooledObject (bulletTag);
		if (bullet2 != null) {
			bullet2.transform.position = rightSpawn.position;
			bullet2.transform.rotation = rightSpawn.rotation;
			bullet2.GetComponent<BulletJetMovement> ().hitboxOwner = gameObject;
			bullet2.SetActive (true);
			shootFxRight.Play ();
		}

		float rand = Random.Range (0.8f, 1.1f);
		ShootSound.pitch = rand;
		ShootSound.Play ();
		timeToShoot = Random.Range (minTime, maxTime);
		if (Random.Range (0, 100) < 50f) {
			leftAttack = true;
		} else {
			leftAttack = false;
		}

		ydropPlus = Random.Range (1.3f, 3.0f);
		speedToTarget = Random.Range (2f, 7f);
		XPlus = Random.Range (2, 5);

		Invoke ("AnimationOff", 0.5f);
	}

	void AnimationOff(){
		animLeft.SetBool ("shoot", false);
		animRight.SetBool ("shoot", false);
	}

	bool invokeOnce;
	/// <summary>
	/// Scheduled by the dead branch of Update, 5 seconds after death.
	/// </summary>
	void Offf(){
		gameObject.SetActive (false);
	}
}
