/*
 * Plays a timed ending cutscene. Start turns off both FPS controllers, stops the fight manager's
 * coroutines and launches EndingRoutine, which moves the camera through four fixed points, fires
 * the lasers, explodes the robot and has the alien walk and die. The stage-clear canvas appears at
 * the end. Continuous motion runs in Update through flags the routine sets: exploded drops and
 * turns the robot head, walking moves the alien, and the cannons fade toward red unless
 * alreadyRed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Stage3EndingCinema : MonoBehaviour {
	[Header ("Camera Settings -----------")]
	public GameObject theCamera;
	public Transform camStartPoint;
	public Transform camSecondPos;
	public Transform camThirdPos;
	public Transform camFinalPos;
	public GameObject walls3d;
	[Header ("Alien Settings -----------")]
	public bool walking;
	public GameObject theAlien;
	public Animator animAlien;
	public Transform groundPos;
	public Transform groundWalkTargetPos;
	public float walkSpeed;
	public Alienst3Sound soundScriptAlien;

	[Header ("Robot Settings -----------")]
	public GameObject theRobot;
	public bool exploded;
	public GameObject robotHead;
	public Animator animRobot;
	public Transform headDownPos;
	public float headYspeed;
	public Quaternion headDestroyedRot;
	public float headRotSpeed;
	public bool alreadyRed;
	public List<MeshRenderer> canonsRenderer;
	public Color redCanonColor;
	public float colorSpeed;
	public LaserScript laserScripttt;
	public LaserScript laserScriptttR;
	public List<ParticleSystem> preLaserFxs;
	public List<ParticleSystem> smokeFx;
	public Robotst3Sound soundScriptRobot;
	public float laserDuration;
	public ParticleSystem explotionFx;
	public GameObject fireLight;
	public GameObject laser1obj;
	public GameObject laser2obj;
	[Header ("General Settings -----------")]
	public BossFightManagger fightM;
	public GameObject canvasStageClear;
	public GameObject p1FpsController;
	public GameObject p2FpsController;
	public GameObject lockContinues;

	public List<GameObject> objectsOffff;
	// Use this for initialization
	void Start () {
		// Stops all of fightM's coroutines so none of them keep acting during the cutscene.
		fightM.StopAllCoroutines();
		p1FpsController.SetActive(false);
		p2FpsController.SetActive(false);
		// canonsRenderer needs at least four entries. With alreadyRed, the colour is set at once
		// and Update skips the fade.
		if(alreadyRed)
		{
			canonsRenderer[0].material.color = redCanonColor;
			canonsRenderer[1].material.color = redCanonColor;
			canonsRenderer[2].material.color = redCanonColor;
			canonsRenderer[3].material.color = redCanonColor;
		}
		StartCoroutine ("EndingRoutine");
		// WaitForSeconds uses scaled time, so timeScale must be 1 for EndingRoutine to advance
		// past its first wait.
		Time.timeScale = 1;
		SettingsGamemanagger.Instance.isFpsPlayMode = false;
		if(SettingsGamemanagger.Instance.arcadeMode)
		{
			lockContinues.SetActive(true);
		}
		foreach(GameObject objct in objectsOffff)
		{
			objct.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {

		// Repeated every frame, not only in Start, so anything re-enabled during the cutscene is
		// switched off again.
		foreach(GameObject objct in objectsOffff)
		{
			objct.SetActive(false);
		}

		if(!alreadyRed)
		{
			// Each frame closes colorSpeed times deltaTime of the remaining gap, so the colour
			// approaches red without reaching it exactly. For example, colorSpeed 2 at 60 fps
			// closes about 3.3% per frame.
			canonsRenderer[0].material.color = Color.Lerp(canonsRenderer[0].material.color, redCanonColor, colorSpeed * Time.deltaTime);
			canonsRenderer[1].material.color = Color.Lerp(canonsRenderer[1].material.color, redCanonColor, colorSpeed * Time.deltaTime);
			canonsRenderer[2].material.color = Color.Lerp(canonsRenderer[2].material.color, redCanonColor, colorSpeed * Time.deltaTime);
			canonsRenderer[3].material.color = Color.Lerp(canonsRenderer[3].material.color, redCanonColor, colorSpeed * Time.deltaTime);
		}

		if(exploded)
		{
			robotHead.transform.position = Vector3.MoveTowards(robotHead.transform.position,headDownPos.position,  headYspeed *Time.deltaTime);
			// The head turns 13 times faster in degrees than it falls in units; headYspeed 2 gives
			// 26 degrees per second. exploded clears only when both position and rotation match.
			float newSpeed = headYspeed * 13 * Time.deltaTime;
			robotHead.transform.rotation= Quaternion.RotateTowards(robotHead.transform.rotation, headDestroyedRot, newSpeed);
			if(robotHead.transform.position == headDownPos.position && robotHead.transform.rotation == headDestroyedRot)
			{
				exploded = false;
			}
		}

		if(walking)
		{
			theAlien.transform.position = Vector3.MoveTowards(theAlien.transform.position, groundWalkTargetPos.position, walkSpeed * Time.deltaTime);
			if(theAlien.transform.position == groundWalkTargetPos.position)
			{
				walking = false;
			}
		}
	}

	/// <summary>
	/// The waits add up to 19.5 seconds from start to the stage-clear canvas.
	/// </summary>
	IEnumerator EndingRoutine()
	{
		theAlien.SetActive(true);
		theRobot.SetActive(true);
		theCamera.transform.position = camStartPoint.position;
		theCamera.transform.rotation = camStartPoint.rotation;
		yield return new WaitForSeconds (1f);
		// PreBigLaserPlay sits inside the loop, so it is called once per pre-laser effect.
		foreach(ParticleSystem fx in preLaserFxs)
		{
			fx.Play();
			soundScriptRobot.PreBigLaserPlay();
		}
		yield return new WaitForSeconds (1.5f);
		laserScripttt.ShootLaser(laserDuration);
		laserScriptttR.ShootLaser(laserDuration);
		soundScriptRobot.BigLaserPlay();
		foreach(ParticleSystem fx in preLaserFxs)
		{
			fx.Stop();
		}
		soundScriptAlien.HurtPlay();
		yield return new WaitForSeconds (3f);
		soundScriptAlien.HurtPlay();
		theCamera.transform.position = camSecondPos.position;
		theCamera.transform.rotation = camSecondPos.rotation;
		soundScriptRobot.PreBigLaserPlay();
		yield return new WaitForSeconds (1f);
		theAlien.transform.position = groundPos.position;
		theAlien.transform.rotation = Quaternion.Euler(new Vector3(0,90,0));
		soundScriptRobot.PlayCharge();
		// Five minor shakes, half a second apart, lead up to the explosion.
		theCamera.GetComponent<CamPlataforma>().camMinShake();
		yield return new WaitForSeconds (.5f);
		theCamera.GetComponent<CamPlataforma>().camMinShake();
		yield return new WaitForSeconds (.5f);
		theCamera.GetComponent<CamPlataforma>().camMinShake();
		yield return new WaitForSeconds (.5f);
		theCamera.GetComponent<CamPlataforma>().camMinShake();
		yield return new WaitForSeconds (.5f);
		theCamera.GetComponent<CamPlataforma>().camMinShake();
		MasterAudio.AudioResources.PlayBigExplotionImpact();
		explotionFx.Play();
		exploded = true;
		animRobot.SetBool("Crouch",true);
		soundScriptRobot.RobotWakeUpPlay();
		soundScriptRobot.BiglaserStopped();
		fireLight.SetActive(true);
		fightM.fadeMusic = true;
		soundScriptRobot.PreBigLaserStop();
		yield return new WaitForSeconds (1f);
		animAlien.SetBool("walk", true);
		walking = true;
		yield return new WaitForSeconds (1f);

		// The laser objects are switched off here whatever laserDuration was passed to ShootLaser.
		laser1obj.SetActive(false);
		laser2obj.SetActive(false);
		theCamera.transform.position = camThirdPos.position;
		theCamera.transform.rotation = camThirdPos.rotation;

		yield return new WaitForSeconds (2f);
		soundScriptAlien.HurtPlay();
		animAlien.SetBool("dead", true);
		walls3d.SetActive(false);
		theCamera.transform.position = camFinalPos.position;
		theCamera.transform.rotation = camFinalPos.rotation;
		yield return new WaitForSeconds (2f);
		soundScriptAlien.PlayAliendead();
		yield return new WaitForSeconds (5f);
		canvasStageClear.SetActive(true);
	}

}
