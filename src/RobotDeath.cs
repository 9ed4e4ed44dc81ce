/*
 * Runs the destruction sequence for many enemy kinds from one component. Death() checks
 * typeOfRobot against fixed names and, for a match, plays effects and sounds, disables colliders
 * or AI components, and sets one of the flags lerpPos, fall, fallPieces or blowDoors. Update then
 * animates whichever flags are set, frame by frame, until each sequence clears its own flag or
 * deactivates the object. Invoke callbacks (PartsOff, DoorExplotion) finish some sequences after a
 * delay. rotSpeed and destroyedPos are shared by the Tank and JetBomb sequences.
 */
using System.Collections.Generic;
using UnityEngine;

public class RobotDeath : MonoBehaviour {
	public Animator anim;
    public string typeOfRobot;

	[Header("Tank Explode Settings -----------")]
	public GameObject tankCanon;
	public float rotSpeed;
	public Quaternion destroyedPos;
	/// <summary>
	/// Set by the Tank branch of Death; Update keeps turning the cannon until it matches
	/// destroyedPos, then clears it.
	/// </summary>
	bool lerpPos;
	public ParticleSystem explotionFx;
	public BoxCollider bc;
	/// <summary>
	/// Makes later Death calls return at once; set by every branch except DoorSt3.
	/// </summary>
	bool done;
	public AudioSource explotionSound;
	public AudioSource metalWrecked;

	[Header("JetBomb Explode Settings -----------")]
	public GameObject jetCabinet;
	public float fallSpeed;
	bool fall;
	public ParticleSystem explotionFxFire;
	public AudioSource chopperFalling;
	public AudioClip chopperFallingSounds;
	/// <summary>
	/// Destination of the JetBomb fall, computed once in Death from the camera and this object's
	/// position.
	/// </summary>
	float Ztarget;
	float Ytarget;
	float Xtarget;
	/// <summary>
	/// Chooses whether the JetBomb fall target lies 3 units to the left (true) or right (false) of
	/// the current x.
	/// </summary>
	public bool loofLeft;
	public bool rotLeft;
	public float timeToChangeSide;
	float elapsedTimeToChangeSide;
	/// <summary>
	/// Marks that the second falling clip has been started, so the object can deactivate once that
	/// clip ends.
	/// </summary>
	bool end;

	[Header("ShootingJet Explode Settings -----------")]
	public Transform master;
	/// <summary>
	/// Update moves entries 0 to 3 by index, so at least four parts are needed once fallPieces is
	/// set.
	/// </summary>
	public List<GameObject> jetParts;
	public float rotateSpeedpart;
	public float speedPart;
	public bool fallPieces;
	public float timeOff;

	[Header("Terminator Settings -----------")]
	public GameObject fxLight;
	public PSMeshRendererUpdater lightScript;

	[Header("boss Settings -----------")]
	public List<GameObject> specialObj;

	[Header("Door st3 Settings -----------")]
	public bool blowDoors;
	public GameObject RightDoor;
	public GameObject LeftDoor;
	public Transform doorLeftFinalPos;
	public Transform doorRightFinalPos;
	public float doorSpeed;
	public BoxCollider doorCollider;
	public GameObject explotionDoorFx;
	public PortonManagger doorScript;

	[Header("Stage3 RobotBoss Settings ----")]
	public BossFightManagger fightMscript;

	void Update() {
		if (lerpPos) {
			// rotSpeed grows by half a unit per second, so the cannon turns faster over time.
			// Example: rotSpeed 1 and deltaTime 0.02 give a 2 degree step.
			rotSpeed += Time.deltaTime / 2;
			float step = (rotSpeed * 100) * Time.deltaTime;
			tankCanon.transform.rotation = Quaternion.RotateTowards (tankCanon.transform.rotation, destroyedPos, step);

			// RotateTowards returns the target exactly once it is within one step, so this
			// equality does end the sequence.
			if (tankCanon.transform.rotation == destroyedPos) {
				lerpPos = false;
			}
		}

		if (fall) {
			// The cabinet turns toward destroyedPos at rotSpeed*2 degrees per second while the
			// whole body rolls mostly around Z.
			float step = (rotSpeed * 2) * Time.deltaTime;
			jetCabinet.transform.rotation = Quaternion.RotateTowards (jetCabinet.transform.rotation, destroyedPos, step);
			if (!rotLeft) {
				transform.Rotate ((-rotSpeed/20) * Time.deltaTime, 0, (-rotSpeed * 10) * Time.deltaTime);
			}
			if (rotLeft) {
				transform.Rotate ((rotSpeed)/20 * Time.deltaTime, 0, (rotSpeed * 10) * Time.deltaTime);
			}

			elapsedTimeToChangeSide += Time.deltaTime;

			if (elapsedTimeToChangeSide >= timeToChangeSide)
			{
				// The modulo keeps the overshoot. Example: interval 1.2 and elapsed 1.25 leave
				// 0.05; the next interval is then a random value from 1.0 to 1.5.
				elapsedTimeToChangeSide %= timeToChangeSide;
				timeToChangeSide = Random.Range (1.0f, 1.5f);
				rotLeft =! rotLeft;
			}

			Vector3 pastPos = new Vector3 (Xtarget, Ytarget, Ztarget);
			transform.position = Vector3.MoveTowards(transform.position, pastPos, fallSpeed * Time.deltaTime);
			// Waits for the sound started in Death to stop, then plays chopperFallingSounds once;
			// when that clip also stops, the object is deactivated.
			if (!chopperFalling.isPlaying && !end) {
				chopperFalling.clip = chopperFallingSounds;
				chopperFalling.volume = 0.9f;
				chopperFalling.Play ();
				end = true;
			}
			if (end && !chopperFalling.isPlaying) {
				gameObject.SetActive (false);
			}
		}

		if (fallPieces) {
			// Each part has its own fixed drift; parts 1 and 2 also spin around Y, while parts 0
			// and 3 only move.
			jetParts [0].transform.Translate (0, -speedPart / 2 * Time.deltaTime, 0);

			jetParts [1].transform.Translate (-speedPart * 2 * Time.deltaTime, -speedPart / 2 * Time.deltaTime, 0);
			jetParts [1].transform.Rotate (0, speedPart * 60 * Time.deltaTime, 0);

			jetParts [2].transform.Translate (speedPart * Time.deltaTime, -speedPart * 2 * Time.deltaTime,  -(speedPart/3) * Time.deltaTime);
			jetParts [2].transform.Rotate (0, speedPart * 60 * Time.deltaTime, 0);

			jetParts [3].transform.Translate (-speedPart * Time.deltaTime, -speedPart * 2 * Time.deltaTime, speedPart/3 * Time.deltaTime);

		}



		if (blowDoors) {
			RightDoor.transform.position = Vector3.MoveTowards (RightDoor.transform.position, doorRightFinalPos.position, doorSpeed * Time.deltaTime);
			LeftDoor.transform.position = Vector3.MoveTowards (LeftDoor.transform.position, doorLeftFinalPos.position, doorSpeed * Time.deltaTime);

			// MoveTowards lands exactly on the target, so each door is hidden on the frame it
			// arrives.
			if (RightDoor.transform.position == doorRightFinalPos.position) {
				RightDoor.SetActive (false);
			}
			if (LeftDoor.transform.position == doorLeftFinalPos.position) {
				LeftDoor.SetActive (false);
			}

			// The door sequence ends only when both doors are inactive.
			if (!RightDoor.activeInHierarchy && !(LeftDoor.activeInHierarchy) ) {
				blowDoors = false;
			}

		}
	}

	public void Death() {
		if (done) {
			return;
		}
		// These are separate, case-sensitive checks; an unmatched typeOfRobot does nothing and
		// leaves done false.
		if (typeOfRobot == "Tank") {
			// The wreck is retagged "Floor"; the shooting script is both told to stop attacking
			// and disabled.
			gameObject.tag = "Floor";
			lerpPos = true;
			explotionFx.Play ();
			bc.enabled = false;
			MasterAudio.AudioResources.PlayBigExplotionImpact ();
			done = true;
			GetComponent<StaticTankShoot> ().attack = false;
			GetComponent<StaticTankShoot> ().enabled = false;
			GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<CamPlataforma> ().camSmallShake();
			metalWrecked.Play ();
			explotionSound.Play ();
		}

		if (typeOfRobot == "JetBomb") {
			GetComponent<JetBombAttack> ().dead = true;
			done = true;
			explotionFx.Play ();
			bc.enabled = false;
			explotionSound.Play ();
			GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<CamPlataforma> ().camSmallShake();
			explotionFxFire.Play ();
			chopperFalling.Play ();
			GameObject cam =GameObject.FindGameObjectWithTag ("MainCamera").gameObject;

			// Example: camera at (0, 1, -10), robot x 4, loofLeft false gives a target of (7, 3,
			// -15).
			Ztarget = cam.transform.position.z -5;
			Ytarget = cam.transform.position.y + 2;
			if (loofLeft) {
				Xtarget = transform.position.x - 3;
			} else {
				Xtarget = transform.position.x + 3;
			}

			fall = true;
		}

		if (typeOfRobot == "ShootingJet") {
			done = true;
			explotionFx.Play ();
			bc.enabled = false;
			explotionSound.Play ();
			GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<CamPlataforma> ().camMinShake();

			// Reparenting under master moves the pieces out of the jet's hierarchy; fallPieces
			// then moves them and PartsOff hides them after timeOff seconds.
			foreach (GameObject t in jetParts) {
				t.transform.parent = master.transform;
			}
			fallPieces = true;
			Invoke ("PartsOff", timeOff);

			GetComponent<ShootingJet> ().dead = true;

		}

		if (typeOfRobot == "ShootingJetGroup") {
			done = true;
			explotionFx.Play ();
			bc.enabled = false;
			explotionSound.Play ();
			GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<CamPlataforma> ().camMinShake();

			foreach (GameObject t in jetParts) {
				t.transform.parent = master.transform;
			}
			fallPieces = true;
			Invoke ("PartsOff", timeOff);

			// Lets the path follower stop and report this ship's loss to the group controller.
			GetComponent<ShootJetPathFollow> ().ActiveGroupCount ();
		}

		if (typeOfRobot == "Terminator") {
			GetComponent<TerminatorMove> ().dead = true;
			done = true;
			bc.enabled = false;
			GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<CamPlataforma> ().camMinShake();
			fxLight.SetActive (true);
			lightScript.UpdateMeshEffect ();
			explotionSound.Play ();
			anim.SetBool ("Death", true);
			anim.SetBool ("walk", false);
			metalWrecked.Play ();
			GetComponent<CharacterController> ().enabled = false;

		}

		if (typeOfRobot == "HighCanonSubBoss") {
			done = true;
			explotionFx.Play ();
			bc.enabled = false;
			explotionSound.Play ();
			GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<CamPlataforma> ().camMinShake();

		}

		if (typeOfRobot == "SubBossStageOneOne") {
			done = true;

			GetComponent<TorretaSubBoss>().BossDefeated();
			// Expects at least one entry in specialObj.
			specialObj [0].SetActive (true);
		}

		if (typeOfRobot == "DoorSt3") {
			doorCollider.enabled = false;
			explotionSound.Play ();
			explotionDoorFx.SetActive (true);
			blowDoors = true;
			// doorScript is told the door is destroyed 2 seconds later, while Update slides the
			// doors apart.
			Invoke ("DoorExplotion", 2f);

		}


		if (typeOfRobot == "Stage3Boss") {
			fightMscript.robotIsDead = true;
			done = true;
		}
	}

	void DoorExplotion() {
		doorScript.DoorDestroyed ();
	}

	void PartsOff() {
		foreach (GameObject o in jetParts) {
			o.SetActive (false);
		}
	}
}
