/*
 * Runs a scripted elevator ride as a chain of bool flags polled in Update. The camera reaching x
 * 93.5 starts a descent to stagePos1, and clearing completeFirstPart sends the platform on to
 * stagePos2. Clearing CompleteSecondPart wakes two turrets, and both turrets at zero hp drop the
 * platform to stagePos3 with a rolling camera. Each step is delayed with Invoke, and the flag
 * flipped beside each Invoke stops it being scheduled again on the next frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ElevatorManaggerStage3 : MonoBehaviour {
	
	[Header ("Elevator Settings -----------")]
	public GameObject mainCamera;
	public CamPlataforma camScript;
	public GameObject stageModel;
	public float stageSpeed;
	public Transform stagePos1;
	public Transform stagePos2;
	public bool camOnpositionX;
	public bool completedPos1;
	public bool completedPos2;
	public float startElevatorTime;
	bool goForSecondFloor;
	public GameObject linternLight;
	public Light playersLight;
	public float newPlayersLightValue;
	public float newValueSpeed;
	public bool dropLight;

	[Header ("Enemies Settings -----------")]
	public bool firstWaveDestroyed;
	public List<GameObject> waveOne;
	//wave extra
	public List<GameObject> waveOneCoop;
	public List<GameObject> waveOneFirstFloor;
	public List<GameObject> completeFirstPart;
	bool checkFirstWaveEnergy;

	public bool secondWaveDestroyed;
	public List<GameObject> waveTwo;
	//extra wave
	public List<GameObject> waveTwoCoop;
	public List<GameObject> waveTwoSecondFloor;
	public List<GameObject> CompleteSecondPart;
	bool checkSecondWaveEnergy;

	public Health torretAhp;
	public Health torretBhp;
	//stop call second wave
	bool stopCallSecondWave;

	public bool awakeTowers;
	public float fovSpeed;

	[Header ("Elevator Fall Settings -----------")]
	public bool goFloor3;
	public bool fall;
	public Transform stagePos3;
	public float fallSpeed;
	public float zSpeed;
	public bool turnRight;
	public bool turnLeft;
	public List<GameObject> ObjectsOff;
	public GameObject sparksFx;
	public GameObject dustFx;

	[Header ("Elevator Sounds Settings -----------")]
	public List<AudioClip> elevatorClips;
	public AudioSource elevatorSound;
	public List<AudioClip> sparkClips;
	public AudioSource sparksSound;

	public float timeSoundLoop;
	bool elevatorWorking;
	bool elevatorWorkingb;

	[Header ("Music Settings -----------")]
	public AudioSource musicSound;
	//cam low
	public bool lowCamera;
	public float lowSpeed;
	//music
	public bool songDown;

	/// <summary>
	/// The start check compares camera x with exactly 93.5. IsInvoking keeps StartElevator from
	/// being queued every frame while its delay runs.
	/// </summary>
	void Update()
	{
		//CAMERA ON POSITION CHECK
		if(mainCamera.transform.position.x == 93.5f && !camOnpositionX && !IsInvoking("StartElevator"))
		{
			//MUST PLACE THE ELEVATOR PLATAFORM ON POSITION
			Invoke ("StartElevator", startElevatorTime);
		}

		//first go down
		if(camOnpositionX)
		{
			if(!completedPos1)
			{
				// MoveTowards never overshoots, so the platform lands exactly on stagePos1 and the
				// check below fires once. With stageSpeed 2 at 60 fps it moves about 0.033 units a
				// frame.
				stageModel.transform.position = Vector3.MoveTowards(stageModel.transform.position,stagePos1.position, stageSpeed * Time.deltaTime);
				if(stageModel.transform.position == stagePos1.position)
				{
					completedPos1 = true;
					ElevatorStop ();
					Invoke ("StartFirstFloor", startElevatorTime);
				}

			}

			if(goForSecondFloor && !completedPos2)
			{
				// This leg runs only after StartElevatorForSecondFloor sets goForSecondFloor.
				// Arriving arms the turret wake-up and starts watching CompleteSecondPart.
				stageModel.transform.position = Vector3.MoveTowards(stageModel.transform.position,stagePos2.position, stageSpeed * Time.deltaTime);
				if(stageModel.transform.position == stagePos2.position)
				{
					ElevatorStop ();
					completedPos2 = true;
					awakeTowers = true;
					checkSecondWaveEnergy = true;
				}

			}
		}

		if(checkFirstWaveEnergy)
		{
			// An enemy counts as cleared once it is inactive in the hierarchy, and cleared enemies
			// are dropped from the list.
			if(completeFirstPart.Count > 0)
			{
				for(int i = 0; i < completeFirstPart.Count; i++)
				{
					if(!completeFirstPart[i].activeInHierarchy)
					{
						completeFirstPart.Remove(completeFirstPart[i]);
					}
				}
			}

			// The flag clears in the same frame the list empties, so the second-floor invoke is
			// scheduled once. A list that is empty from the start passes straight through.
			if(completeFirstPart.Count < 1)
			{
				checkFirstWaveEnergy = false;
				Invoke ("StartElevatorForSecondFloor", startElevatorTime);
			}
		}

		if(checkSecondWaveEnergy)
		{
			if(CompleteSecondPart.Count > 0)
			{
				for(int i = 0; i < CompleteSecondPart.Count; i++)
				{
					if(!CompleteSecondPart[i].activeInHierarchy)
					{
						CompleteSecondPart.Remove(CompleteSecondPart[i]);
					}
				}
			}

			if(CompleteSecondPart.Count < 1)
			{
				checkSecondWaveEnergy = false;
				secondWaveDestroyed = true;
			}
		}
		// This needs both the platform at stagePos2 and the second wave cleared, in either order.
		// Resetting awakeTowers keeps StartSecondFloor to one call.
		if(awakeTowers && secondWaveDestroyed)
		{
			Invoke ("StartSecondFloor", startElevatorTime);
			awakeTowers = false;
		}

		// Both turret Health references are read every frame, so they must be set from the start.
		// stopCallSecondWave limits this to one StartFall, 5 seconds later.
		if( torretAhp.CurrentHp <= 0 && torretBhp.CurrentHp <= 0 && secondWaveDestroyed && !stopCallSecondWave)
		{
			stopCallSecondWave = true;
			goFloor3 = true;
			Invoke ("StartFall", 5f);
		}

		if(goFloor3 && fall)
		{
			// EndOfElevator clears fall, so this block, sway included, stops on the frame of
			// arrival.
			stageModel.transform.position = Vector3.MoveTowards(stageModel.transform.position,stagePos3.position, fallSpeed * Time.deltaTime);
			if(stageModel.transform.position == stagePos3.position)
			{
				EndOfElevator();
			}
			// rotation.z is a quaternion component between -1 and 1, not an angle. The camera
			// rolls left until z reaches -1, then right until it reaches 1, then stops.
			if(turnLeft)
			{
				if(mainCamera.transform.rotation.z > -1f)
				{
					mainCamera.transform.Rotate(0f,0f,-zSpeed * Time.deltaTime);
				}

				if(mainCamera.transform.rotation.z <= -1f)
				{
					turnLeft = false;
					turnRight = true;
				}
			}

			if(turnRight)
			{
				if(mainCamera.transform.rotation.z < 1f)
				{
					mainCamera.transform.Rotate(0f,0f, zSpeed * Time.deltaTime);
				}

				if(mainCamera.transform.rotation.z >= 1f)
				{
					turnRight = false;
				}
			}
				
		}

		if(lowCamera)
		{
			// Field of view is clamped to 30 so the exact checks below can all match. When they
			// do, the component disables itself, which also stops songDown and dropLight.
			Vector3 target = new Vector3(mainCamera.transform.position.x,3.1f,-14.4f);
			mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, target , lowSpeed * Time.deltaTime);
			if(mainCamera.GetComponent<Camera>().fieldOfView > 30)
			{
				mainCamera.GetComponent<Camera>().fieldOfView -= fovSpeed * Time.deltaTime;
			}

			if(mainCamera.GetComponent<Camera>().fieldOfView <= 30)
			{
				mainCamera.GetComponent<Camera>().fieldOfView = 30;
			}

			if(mainCamera.transform.position.y == 3.1f && mainCamera.transform.position.z == -14.4f && mainCamera.GetComponent<Camera>().fieldOfView == 30)
			{
				this.enabled = false;
			}
		}

		if(songDown)
		{
			// At 0.2 per second, a volume of 1.0 drops below 0.05 after about 4.75 seconds.
			musicSound.volume -= 0.2f * Time.deltaTime;
			if(musicSound.volume < 0.05f)
			{
				musicSound.Stop();
				this.enabled = false;
			}
		}

		// The last step is not clamped, so intensity can end slightly below newPlayersLightValue.
		if(dropLight && playersLight.intensity > newPlayersLightValue)
		{
			playersLight.intensity -= newValueSpeed * Time.deltaTime;
		}
	}

	/// <summary>
	/// Activates wave one, plus the co-op extras when camScript lists more than one player.
	/// elevatorWorking starts the motor sound only once.
	/// </summary>
	void StartElevator()
	{
		camOnpositionX = true;
		foreach(GameObject enemies in waveOne)
		{
			enemies.SetActive(true);
		}

		if(camScript.CurrentPlayers.Count > 1)
		{
			foreach(GameObject enemies in waveOneCoop)
			{
				enemies.SetActive(true);
			}
		}

		if(!elevatorWorking)
		{
			StartCoroutine ("ElevatorOn");
			elevatorWorking = true;
		}
	}

	/// <summary>
	/// Runs startElevatorTime after the platform stops at stagePos1, then starts polling
	/// completeFirstPart.
	/// </summary>
	void StartFirstFloor()
	{
		foreach(GameObject enemies in waveOneFirstFloor)
		{
			enemies.SetActive(true);
		}
		checkFirstWaveEnergy = true;
	}

	/// <summary>
	/// Mirrors StartElevator for the second leg. Its own flag, elevatorWorkingb, lets the motor
	/// coroutine start a second time.
	/// </summary>
	void StartElevatorForSecondFloor()
	{
		goForSecondFloor = true;
		foreach(GameObject enemies in waveTwo)
		{
			enemies.SetActive(true);
		}

		if(camScript.CurrentPlayers.Count > 1)
		{
			foreach(GameObject enemies in waveTwoCoop)
			{
				enemies.SetActive(true);
			}
		}

		if(!elevatorWorkingb)
		{
			StartCoroutine ("ElevatorOn");
			elevatorWorkingb = true;
		}

	}

	/// <summary>
	/// Needs at least two entries in waveTwoSecondFloor, each with a TorretaAim.
	/// </summary>
	void StartSecondFloor()
	{
		waveTwoSecondFloor[0].GetComponent<TorretaAim>().towerOn = true;
		waveTwoSecondFloor[0].GetComponent<TorretaAim>().bc.enabled = true;
		waveTwoSecondFloor[1].GetComponent<TorretaAim>().towerOn = true;
		waveTwoSecondFloor[1].GetComponent<TorretaAim>().bc.enabled = true;
	}


	void StartFall()
	{
		fall = true;
		sparksFx.SetActive(true);
		sparksSound.clip = sparkClips[0];
		sparksSound.Play ();
		camScript.fadeOutMusic = true;
	}

	/// <summary>
	/// The roll is reset to zero because the sway can stop partway. The camera's CamPlataforma then
	/// gets a big shake, minCamXposition 93.5, and cleared StaticWave and underControl.
	/// </summary>
	void EndOfElevator()
	{
		fall = false;
		turnLeft = false;
		turnRight = false;
		mainCamera.transform.eulerAngles = new Vector3(0,0,0);
		mainCamera.GetComponent<CamPlataforma>().camBigShake();
		dustFx.SetActive(true);
		mainCamera.GetComponent<CamPlataforma>().minCamXposition = 93.5f;
		mainCamera.GetComponent<CamPlataforma>().StaticWave = false;
		mainCamera.GetComponent<CamPlataforma>().underControl = false;
		foreach(GameObject objct in ObjectsOff)
		{
			objct.SetActive(false);
		}
		dropLight = true;
		linternLight.SetActive(true);
		sparksFx.SetActive(false);
		sparksSound.clip = sparkClips[1];
		sparksSound.Play ();
		Invoke("NewMusic",2f);
		lowCamera = true;

	}

	/// <summary>
	/// Plays clip 0, waits timeSoundLoop seconds, then loops clip 1. ElevatorStop uses index 2, so
	/// elevatorClips needs at least three clips.
	/// </summary>
	IEnumerator ElevatorOn()
	{
		elevatorSound.clip = elevatorClips[0];
		elevatorSound.Play ();
		yield return new WaitForSeconds (timeSoundLoop);
		elevatorSound.clip = elevatorClips[1];
		elevatorSound.loop = true;
		elevatorSound.Play ();
	}
	void ElevatorStop()
	{
		elevatorSound.loop = false;
		elevatorSound.clip = elevatorClips[2];
		elevatorSound.Play ();
	}

	void NewMusic()
	{
		musicSound.Play ();
	}


}
