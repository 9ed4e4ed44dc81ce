/*
 * Runs a multi-phase robot boss fight by having public methods and coroutines raise boolean flags
 * that Update polls every frame. Update moves the robot body, its head and a grenade cannon toward
 * target transforms or rotations, clears each flag on arrival and often raises the next flag or
 * calls the fight manager. Coroutines set the timing: they pulse "Shoot"/"SingleShoot" bools on
 * the two cannon Animators, set bullet type and target on the cannon scripts, and activate
 * pre-placed bomb and missile objects by list index. Several flags rotate the same head, so if two
 * are set at once the block later in Update decides that frame's rotation.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Robotst3 : MonoBehaviour {
	
	[Header("General Settings -----------")]
	public Animator anim;
	/// <summary>
	/// Left and right cannon Animators; coroutines fire them by setting a bool true and then false
	/// a fraction of a second later.
	/// </summary>
	public Animator canonAnimL;
	public Animator canonAnimR;
	public BossFightManagger fightManagger;
	public CamPlataforma camScript;
	public GameObject mainCamera;
	public GameObject robotHead;
	public Robotst3Sound soundScript;
	/// <summary>
	/// Before each left-cannon pulse, typeBullet and target are set on this script; the right
	/// cannon script is only configured in RobotShoot.
	/// </summary>
	public RobotSt3Canon LcanonScript;
	public RobotSt3Canon RcanonScript;
	public GameObject alienObj;
	/// <summary>
	/// Both Health components lose HP every frame while goColorRed is set.
	/// </summary>
	public Health robotHp;
	public Health alienHpScript;

	[Header("Intro Settings -----------")]
	public bool walk;
	public float walkSpeed;
	public Transform walkTargetPos;
	/// <summary>
	/// Used as a linear speed when the head rises, and multiplied by 100 or 13 as degrees per
	/// second for several head rotations.
	/// </summary>
	public float headWakeUpSpeed;
	public float headYSpeed;
	/// <summary>
	/// headPosLow is the resting and crash position. The head bobs between headPosHigh and
	/// headPosHighB.
	/// </summary>
	public Transform headPosLow;
	public Transform headPosHigh;
	public Transform headPosHighB;
	public bool wakeUp;
	private bool animateHead;
	/// <summary>
	/// While bobbing, exactly one of up/down is true; each swaps to the other when the head reaches
	/// its target.
	/// </summary>
	private bool up;
	private bool down;
	public Quaternion rotStart;
	/// <summary>
	/// Set only for the 4 seconds near the end of IntroSequence.
	/// </summary>
	private bool  frontLook;

	public Quaternion headrotCycle1;
	
	[Header("Cycle1 Settings -----------")]
	public bool walkBack;
	public Transform backwalkPos;
	public Quaternion headrotCycle1Crash;
	public ParticleSystem sparksFx;
	public GameObject sparkLight;
	public ParticleSystem explotionFx;
	public bool crashed;
	
	[Header("Cycle2 Settings -----------")]
	
	public Quaternion headRecoveryRot;
	public float headRecoverySpeed;
	/// <summary>
	/// Raised by RobotStartCycle2; finishes only when the head has both turned to headRecoveryRot
	/// and risen to headPosHigh.
	/// </summary>
	public bool recoverHead;
	public bool aimHead;
	public Quaternion headAimRot;
	public GameObject canvasExplotionTarget;
	
	
	[Header("Fps1 Settings -----------")]
	public bool fps1Fight;
	public Transform targetPoisonBullet;
	
	public float rotSpeedHead;
	public bool aimPoisonBullets;
	public Quaternion targetQuatLeft;
	public Quaternion targetQuatRight;
	public float nextRobotShootTime;
	private float elapsedNextShootTime;
	/// <summary>
	/// FpsShoot clears one of these before raising the other. If both were true, lookCenter's
	/// rotation would win because it runs later in Update.
	/// </summary>
	public bool lookLeft;
	public bool lookCenter;
	
	[Header("Return2d Settings -----------")]
	
	
	public GameObject grenadeCanon;
	public Transform grenadeCanonUpPoss;
	public float canonSpeed;
	public Quaternion GCanonRotAttack;
	public float canonRotSpeed;
	
	/// <summary>
	/// The grenade cannon first rises (goCanonUpPoss), then turns toward GCanonRotAttack
	/// (goCanonRotPoss).
	/// </summary>
	public bool goCanonUpPoss;
	public bool goCanonRotPoss;
	
	
	[Header("Return2d Attack1 -----------")]
	
	
	public Transform bombSpawner;
	/// <summary>
	/// DropBombs reads indices 0 to 21, so this list needs at least 22 entries. Update later
	/// removes entries from it as they become inactive.
	/// </summary>
	public List<GameObject> bombs;
	public ParticleSystem bombFx;
	[Header("Cycle 5 Settings -----------")]
	public bool checkBomsOn;
	public bool aimDown;
	public bool aimMid;
	public bool aimUp;
	private bool oneCoroutine;
	public Quaternion aimDownV3;
	public Quaternion aimMidV3;
	public Quaternion aimUpV3;
	public bool aimFps2;
	public Quaternion rotFps2;
	public bool rotFps2on;

	[Header("Fps2 Settings -----------")]
	public  LaserScript laserScripttt;
	public  LaserScript laserScriptttR;
	public GameObject lightPreLaser;
	public float laserDuration;
	/// <summary>
	/// Start copies each renderer's material into canonsMaterials. goColorRed reads indices 0 to 3,
	/// so at least four entries must exist.
	/// </summary>
	public List<MeshRenderer> canonsRenderer;
	public List<Material> canonsMaterials;
	public Color origCanonColor;
	public Color redCanonColor;
	public float colorSpeed;
	public bool goColorRed;
	public List<ParticleSystem> preLaserFxs;
	public List<ParticleSystem> smokeFx;


	public List<GameObject> PoisonBullets = new List<GameObject>();
	public List<GameObject> PoisonBulletsClose = new List<GameObject>();
	[Header("Fps2 Bullets Settings -----------")]
	public GameObject missilesMaster;
	/// <summary>
	/// ShootFps2 activates these in order starting at currentPunishBullet, up to eight per run.
	/// </summary>
	public List<GameObject> PunishBullets;
	public int currentPunishBullet;
	/// <summary>
	/// Stops ShootFps2 from restarting itself more than once.
	/// </summary>
	private bool numCalls;

	[Header("Last Attack Settings -----------")]
	public Quaternion finalHeadRot;
	public bool rotHeadLastAttack;
	/// <summary>
	/// Indices 0 to 21 are used across DropBombsLast1 to DropBombsLast5.
	/// </summary>
	public List<GameObject> FinalBombs;

	void Start () 
	{	//Inicilización, colocar la cabeza en posición de reposo
		robotHead.transform.position = headPosLow.position;
		// Starting with down set means that once bobbing begins, the head first heads toward
		// headPosHighB.
		down = true;

		//Inicilización renderers de los tubos
		if(canonsRenderer.Count  > 0)
		{
			foreach (MeshRenderer cannn in canonsRenderer) 
			{
				Material auxMat = cannn.GetComponent<MeshRenderer>().material; 
				// Appended after any entries already in the list, so the goColorRed block tints
				// whatever sits at indices 0 to 3.
				canonsMaterials.Add(auxMat);
			}
		}

	}
	
	
	/// <summary>
	/// Each flag block is independent and runs in source order, so a flag raised by one block can
	/// act later in the same frame.
	/// </summary>
	void Update () 
	{
		//Inicio de Intro
		if(wakeUp)
		{
			//Robot se levanta
			robotHead.transform.position = Vector3.MoveTowards(robotHead.transform.position,headPosHigh.position, headWakeUpSpeed*Time.deltaTime);
			// MoveTowards lands exactly on the target once it is within one step, so this equality
			// test reliably ends the rise.
			if(robotHead.transform.position == headPosHigh.position)
			{
				wakeUp = false;
			}
		}


		//Movimiento de la cabeza arriba y abajo
		if(animateHead)
		{
			if(up)
			{
				robotHead.transform.position = Vector3.MoveTowards(robotHead.transform.position,headPosHigh.position, headYSpeed*Time.deltaTime);
				if(robotHead.transform.position == headPosHigh.position)
				{
					up = false;
					down = true;
				}
			}

			// Not an else: when the up move finishes it sets down, and the head then starts toward
			// headPosHighB in that same frame.
			if(down)
			{
				robotHead.transform.position = Vector3.MoveTowards(robotHead.transform.position,headPosHighB.position, headYSpeed*Time.deltaTime);
				if(robotHead.transform.position == headPosHighB.position)
				{
					up = true;
					down = false;

				}
			}

		}


		//El robot camina
		if(walk)
		{
			transform.position = Vector3.MoveTowards(transform.position,walkTargetPos.position, walkSpeed*Time.deltaTime);

			//Al caminar gira la cabeza para mirar al frente
			var Angle =(headWakeUpSpeed*100) * Time.deltaTime;
			robotHead.transform.rotation = Quaternion.RotateTowards(robotHead.transform.rotation,rotStart,Angle);

			//Si alcanza el punto final termina la animación de caminar y continua a la segunda parte de la introducción
			if(transform.position == walkTargetPos.position)
			{
				// On arrival the walk, bobbing and cannon firing stop. wakeUp is raised again so
				// the head settles at headPosHigh from wherever the bob left it.
				walk = false;
				anim.SetBool("walk", false);

				animateHead = false;
				wakeUp = true;
				fightManagger.StartAlienIntro();
				soundScript.RobotStartWalkStop();
				canonAnimL.SetBool("Shoot",false);
				canonAnimR.SetBool("Shoot",false);
				print("termine la intro del robot");

				// Switches the camera's respawn handling to its fixed-respawn mode.
				mainCamera.GetComponent<CamPlataforma>().numOfRespawnCheck = 6;
				mainCamera.GetComponent<CamPlataforma>().useFixedCamRespawn = true;
			}

		}


		//Se manipula la rotación de la cabeza
		if(frontLook)
		{
			// The factor 13 makes this a slower turn than the walk's; for example, speed 1 gives
			// 13°/s.
			var Angle =(headWakeUpSpeed*13) * Time.deltaTime;
			robotHead.transform.rotation = Quaternion.RotateTowards(robotHead.transform.rotation,headrotCycle1,Angle);
		}



		if(walkBack)
		{
			// The robot backs away at a third of the forward walk speed.
			transform.position = Vector3.MoveTowards(transform.position,backwalkPos.position, (walkSpeed/3) * Time.deltaTime);
			
			if(transform.position == backwalkPos.position)
			{
				// Reaching the back position triggers the explosion effects and sounds, switches
				// the Animator to the crouch state and notifies the fight manager.
				walkBack = false;
				anim.SetBool("walkBack", false);
				soundScript.RobotStartWalkStop();
				explotionFx.Play();
				soundScript.SparksSoundStop();
				soundScript.ExplotionPlay();
				crashed = true;
				anim.SetBool("Crouch",true);
				anim.SetBool("StandUp",false);
				soundScript.GoCrouch();
				fightManagger.RobotExploded();
			}
		}


		if(crashed)
		{
			// The camera is moved toward height 3 by a fixed 1 unit per frame, not scaled by
			// deltaTime. For example, from y 7.5 it takes five frames: 6.5, 5.5, 4.5, 3.5, 3.
			Vector3 Posss = new Vector3(mainCamera.transform.position.x,3f,mainCamera.transform.position.z);
			mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, Posss, 1f);

			robotHead.transform.position = Vector3.MoveTowards(robotHead.transform.position,headPosLow.position, headWakeUpSpeed*Time.deltaTime);
			var Angle =(headWakeUpSpeed*13) * Time.deltaTime;
			robotHead.transform.rotation = Quaternion.RotateTowards(robotHead.transform.rotation,headrotCycle1Crash,Angle);
			
			// All three movements must finish before crashed clears; the y test works because
			// MoveTowards lands exactly on 3.
			if(robotHead.transform.position ==  headPosLow.position && robotHead.transform.rotation == headrotCycle1Crash && mainCamera.transform.position.y == 3f)
			{
				crashed = false;
			}
		}


		//Ciclo 2 ---------------------------------------------------


		if(recoverHead)
		{
			var Angle =(headRecoverySpeed*13) * Time.deltaTime;
			robotHead.transform.rotation = Quaternion.RotateTowards(robotHead.transform.rotation,headRecoveryRot, Angle);

			// The head height is raised by the wakeUp block that RobotStartCycle2 sets alongside
			// this flag, so both blocks run in parallel.
			if(robotHead.transform.position == headPosHigh.position && robotHead.transform.rotation == headRecoveryRot)
			{
				recoverHead = false;
				// Invoke and StartCoroutine look methods up by their string names, so renaming
				// StartAim2d or RobotShoot breaks these calls.
				Invoke("StartAim2d",1f);
			}
		}

		if(aimHead)
		{
			var Angle =(headRecoverySpeed*13) * Time.deltaTime;
			robotHead.transform.rotation = Quaternion.RotateTowards(robotHead.transform.rotation,headAimRot, Angle);
			if(robotHead.transform.rotation == headAimRot)
			{
				aimHead = false;
				StartCoroutine("RobotShoot");
			}
		}


		//Ciclo 3 ---------------------------------------------------
		if(aimPoisonBullets && !targetPoisonBullet.gameObject.activeInHierarchy)
		{
			aimPoisonBullets= false;
		}


		if(lookLeft)
		{	
			var Angle =(rotSpeedHead*100) * Time.deltaTime;
			robotHead.transform.rotation = Quaternion.RotateTowards(robotHead.transform.rotation,targetQuatLeft,Angle);
		}
		
		if(lookCenter)
		{
			var Angle =(rotSpeedHead*100) * Time.deltaTime;
			robotHead.transform.rotation = Quaternion.RotateTowards(robotHead.transform.rotation,targetQuatRight,Angle);
		}


		//Ciclo 4 ---------------------------------------------------
		if(goCanonUpPoss)
		{
			// Once the cannon reaches the up position, the rotation block takes over and a sound
			// plays.
			grenadeCanon.transform.position = Vector3.MoveTowards(grenadeCanon.transform.position, grenadeCanonUpPoss.position, canonSpeed *Time.deltaTime);
			if(grenadeCanon.transform.position == grenadeCanonUpPoss.position)
			{
				goCanonUpPoss = false;
				goCanonRotPoss = true;	
				soundScript.RobotWakeUpPlay();
			}
		}

		if(goCanonRotPoss)
		{
			// This block has no arrival check, so it keeps running every frame while the flag
			// stays set.
			var Angle =(canonRotSpeed*100) * Time.deltaTime;
			grenadeCanon.transform.rotation = Quaternion.RotateTowards(grenadeCanon.transform.rotation,GCanonRotAttack,Angle);
		}

		//Ciclo 5 ---------------------------------------------------
		if(checkBomsOn)
		{

			// Removing at index i shifts the next bomb down into i, so that bomb is examined on a
			// later frame. If the list is already empty, the loop body never runs and
			// Cycle5Bullets is not started here.
			for(int i = 0; i < bombs.Count; i++)
			{
				if(!bombs[i].activeInHierarchy)
				{
					bombs.Remove(bombs[i]);
				}

				// Checked inside the loop so the coroutine starts in the frame the last bomb is
				// removed; clearing the flag keeps it from starting twice.
				if(bombs.Count< 1)
				{
					StartCoroutine("Cycle5Bullets");
					checkBomsOn = false;
				}

			}
		}


		// aimDown, aimMid and aimUp are raised by Cycle5Bullets. Each clears itself when the head
		// reaches its rotation, about one second before the matching shot.
		if(aimDown)
		{
			var Angle =(headWakeUpSpeed*100) * Time.deltaTime;
			robotHead.transform.rotation = Quaternion.RotateTowards(robotHead.transform.rotation, aimDownV3,Angle);
		
			if(robotHead.transform.rotation == aimDownV3)
			{
				aimDown = false;
			}
		}

		if(aimMid)
		{
			var Angle =(headWakeUpSpeed*100) * Time.deltaTime;
			robotHead.transform.rotation = Quaternion.RotateTowards(robotHead.transform.rotation, aimMidV3,Angle);
			
			if(robotHead.transform.rotation == aimMidV3)
			{
				aimMid = false;
			}
		}

		if(aimUp)
		{
			var Angle =(headWakeUpSpeed*100) * Time.deltaTime;
			robotHead.transform.rotation = Quaternion.RotateTowards(robotHead.transform.rotation, aimUpV3,Angle);
			
			if(robotHead.transform.rotation == aimUpV3)
			{
				aimUp = false;
			}
		}

		if(aimFps2)
		{
			var Angle =(headRecoverySpeed*13) * Time.deltaTime;
			robotHead.transform.rotation = Quaternion.RotateTowards(robotHead.transform.rotation,rotFps2, Angle);
			
			// The head reaching rotFps2 starts the fight manager's second first-person phase and
			// enables the missile objects.
			if(robotHead.transform.rotation == rotFps2)
			{
				aimFps2 = false;
				fightManagger.StartFps2();
				missilesMaster.SetActive(true);
			}
		}

		// Turns toward the same rotation as aimFps2 but has no follow-up actions; nothing in this
		// class raises it.
		if(rotFps2on)
		{
			var Angle =(headRecoverySpeed*13) * Time.deltaTime;
			robotHead.transform.rotation = Quaternion.RotateTowards(robotHead.transform.rotation,rotFps2, Angle);

			if(robotHead.transform.rotation == rotFps2)
			{
				rotFps2on = false;
			}
		}

		if(goColorRed)
		{
			// Drains 6 HP/s from the alien and 1 HP/s from the robot. Over the roughly 18 seconds
			// before ExplotionCanon clears the flag, that is about 108 and 18 HP.
			alienHpScript.CurrentHp -= 6 * Time.deltaTime;
			robotHp.CurrentHp -= 1 * Time.deltaTime;

			
			// Lerp with t = colorSpeed*deltaTime closes a fixed fraction of the remaining gap each
			// frame. For example, colorSpeed 2 at 60 fps closes about 3.3%, so the colour
			// approaches red without exactly reaching it.
			canonsMaterials[0].color = Color.Lerp(canonsMaterials[0].color, redCanonColor, colorSpeed *Time.deltaTime);
			canonsMaterials[1].color = Color.Lerp(canonsMaterials[1].color, redCanonColor, colorSpeed *Time.deltaTime);
			canonsMaterials[2].color = Color.Lerp(canonsMaterials[2].color, redCanonColor, colorSpeed *Time.deltaTime);
			canonsMaterials[3].color = Color.Lerp(canonsMaterials[3].color, redCanonColor, colorSpeed *Time.deltaTime);
		}
		
		if(rotHeadLastAttack)
		{
			var Angle =(headWakeUpSpeed*13) * Time.deltaTime;
			robotHead.transform.rotation = Quaternion.RotateTowards(robotHead.transform.rotation,finalHeadRot, Angle);
			
			if(robotHead.transform.rotation == finalHeadRot)
			{
				rotHeadLastAttack = false;
				// The coroutine is started on the fight manager, so it runs under that object
				// rather than this one.
				fightManagger.StartCoroutine("LastAttackSync");
			}
		}

	}

	public void StartIntro()
	{
		StartCoroutine("IntroSequence");
	}

	/// <summary>
	/// Timeline: at 0 s the robot stands; at 1 s it bobs, walks and carries the camera; from 3 s
	/// five left/right cannon pulses run until 10 s; frontLook runs from 14 s to 18 s. Reaching
	/// walkTargetPos in Update can end the walk and cannon firing earlier.
	/// </summary>
	IEnumerator IntroSequence()
	{
		//El robot se levanta y empieza a caminar
		anim.SetBool("StandUp", true);
		soundScript.RobotWakeUpPlay();
		wakeUp = true;

		yield return new WaitForSeconds(1f);
		animateHead = true;
		// Parenting makes the camera follow the robot's walk; the crashed block later moves the
		// camera's height directly.
		mainCamera.transform.parent = transform;

		anim.SetBool("walk", true);
		soundScript.RobotStartWalkPlay();
		walk = true;

		yield return new WaitForSeconds(2f);

		canonAnimL.SetBool("Shoot",true);
		yield return new WaitForSeconds(0.25f);
		canonAnimL.SetBool("Shoot",false);
		yield return new WaitForSeconds(0.5f);
		canonAnimR.SetBool("Shoot",true);
		yield return new WaitForSeconds(0.25f);
		canonAnimR.SetBool("Shoot",false);

		yield return new WaitForSeconds(0.5f);
		
		canonAnimL.SetBool("Shoot",true);
		yield return new WaitForSeconds(0.25f);
		canonAnimL.SetBool("Shoot",false);
		yield return new WaitForSeconds(0.5f);
		canonAnimR.SetBool("Shoot",true);
		yield return new WaitForSeconds(0.25f);
		canonAnimR.SetBool("Shoot",false);

		yield return new WaitForSeconds(0.5f);

		canonAnimL.SetBool("Shoot",true);
		yield return new WaitForSeconds(0.25f);
		canonAnimL.SetBool("Shoot",false);
		yield return new WaitForSeconds(0.5f);
		canonAnimR.SetBool("Shoot",true);
		yield return new WaitForSeconds(0.25f);
		canonAnimR.SetBool("Shoot",false);

		yield return new WaitForSeconds(0.5f);

		canonAnimL.SetBool("Shoot",true);
		yield return new WaitForSeconds(0.25f);
		canonAnimL.SetBool("Shoot",false);
		yield return new WaitForSeconds(0.5f);
		canonAnimR.SetBool("Shoot",true);
		yield return new WaitForSeconds(0.25f);
		canonAnimR.SetBool("Shoot",false);

		yield return new WaitForSeconds(0.5f);

		canonAnimL.SetBool("Shoot",true);
		yield return new WaitForSeconds(0.25f);
		canonAnimL.SetBool("Shoot",false);
		yield return new WaitForSeconds(0.5f);
		canonAnimR.SetBool("Shoot",true);
		yield return new WaitForSeconds(0.25f);
		canonAnimR.SetBool("Shoot",false);

		yield return new WaitForSeconds(4f);

		frontLook = true;
		soundScript.RobotWakeUpPlay();

		yield return new WaitForSeconds(4f);
		frontLook = false;





	}

	#region ciclo1
	/// <summary>
	/// Starts the backward walk with sparks; the walkBack block in Update performs the explosion on
	/// arrival.
	/// </summary>
	public void RobotCrashed()
	{
		soundScript.RobotStartWalkPlay();
		sparksFx.Play();
		sparkLight.SetActive(true);
		soundScript.SparksStartPlay();
		walkBack = true;
		anim.SetBool("walkBack",true);
	}
	#endregion


	#region Ciclo2
	/// <summary>
	/// Begins the chain recoverHead, then StartAim2d after 1 s, then aimHead, then RobotShoot.
	/// </summary>
	public void RobotStartCycle2()
	{
		anim.SetBool("Crouch",false);
		anim.SetBool("StandUp",true);
		soundScript.RobotWakeUpPlay();
		wakeUp = true;
		recoverHead = true;
	}
	
	public void StartAim2d()
	{
		aimHead = true;
		soundScript.RobotWakeUpPlay();
	}

	/// <summary>
	/// Both cannons get the same bullet type; 3 seconds later they fire together with a 1-second
	/// pulse.
	/// </summary>
	IEnumerator RobotShoot()
	{
		canvasExplotionTarget.SetActive(true);
		LcanonScript.typeBullet = "BigPlasmaShoot";
		RcanonScript.typeBullet = "BigPlasmaShoot";

		yield return new WaitForSeconds(3);
		canonAnimL.SetBool("SingleShoot",true);
		canonAnimR.SetBool("SingleShoot",true);
		yield return new WaitForSeconds(1f);
		canonAnimL.SetBool("SingleShoot",false);
		canonAnimR.SetBool("SingleShoot",false);
	}

	#endregion

	#region Ciclo3
	/// <summary>
	/// After 5 s, the head alternates between left and centre, firing seven left-cannon shots 3.5 s
	/// apart (2.5 s aim, 0.5 s pulse, 0.5 s settle).
	/// </summary>
	public IEnumerator FpsShoot()
	{
		yield return new WaitForSeconds(5);
		lookLeft = true;
		soundScript.RobotWakeUpPlay();
		
		yield return new WaitForSeconds(2.5f);
		  LcanonScript.typeBullet = "PlasmaFps";
		// When targetPoisonBullet is null, the cannon keeps its previous target.
		if(targetPoisonBullet != null)
		  LcanonScript.target = targetPoisonBullet;
		canonAnimL.SetBool("SingleShoot",true);
		yield return new WaitForSeconds(0.5f);
		canonAnimL.SetBool("SingleShoot",false);

		yield return new WaitForSeconds(0.5f);
		lookLeft = false;
		soundScript.RobotWakeUpPlay();
		lookCenter = true;
		yield return new WaitForSeconds(2.5f);
		if(targetPoisonBullet != null)
		  LcanonScript.target = targetPoisonBullet;
		canonAnimL.SetBool("SingleShoot",true);
		yield return new WaitForSeconds(0.5f);
		canonAnimL.SetBool("SingleShoot",false);

		yield return new WaitForSeconds(0.5f);
		lookCenter = false;
		lookLeft = true;
		soundScript.RobotWakeUpPlay();
		yield return new WaitForSeconds(2.5f);
		if(targetPoisonBullet != null)
		  LcanonScript.target = targetPoisonBullet;
		canonAnimL.SetBool("SingleShoot",true);
		yield return new WaitForSeconds(0.5f);
		canonAnimL.SetBool("SingleShoot",false);

		yield return new WaitForSeconds(0.5f);
		lookLeft = false;
		lookCenter = true;
		soundScript.RobotWakeUpPlay();
		yield return new WaitForSeconds(2.5f);
		if(targetPoisonBullet != null)
		  LcanonScript.target = targetPoisonBullet;
		canonAnimL.SetBool("SingleShoot",true);
		yield return new WaitForSeconds(0.5f);
		canonAnimL.SetBool("SingleShoot",false);

		yield return new WaitForSeconds(0.5f);
		lookCenter = false;
		lookLeft = true;
		soundScript.RobotWakeUpPlay();
		yield return new WaitForSeconds(2.5f);
		if(targetPoisonBullet != null)
		  LcanonScript.target = targetPoisonBullet;
		canonAnimL.SetBool("SingleShoot",true);
		yield return new WaitForSeconds(0.5f);
		canonAnimL.SetBool("SingleShoot",false);

		yield return new WaitForSeconds(0.5f);
		lookLeft = false;
		soundScript.RobotWakeUpPlay();
		lookCenter = true;
		yield return new WaitForSeconds(2.5f);
		if(targetPoisonBullet != null)
			LcanonScript.target = targetPoisonBullet;
		canonAnimL.SetBool("SingleShoot",true);
		yield return new WaitForSeconds(0.5f);
		canonAnimL.SetBool("SingleShoot",false);

		yield return new WaitForSeconds(0.5f);
		lookCenter = false;
		lookLeft = true;
		soundScript.RobotWakeUpPlay();
		yield return new WaitForSeconds(2.5f);
		lookLeft = false;
		LcanonScript.typeBullet = "PlasmaFps";
		// The seventh shot aims at the alien and is marked as the last bullet.
		LcanonScript.target = alienObj.transform;
		LcanonScript.isLastBullet = true;
		canonAnimL.SetBool("SingleShoot",true);
		yield return new WaitForSeconds(0.5f);
		canonAnimL.SetBool("SingleShoot",false);
	}


	#endregion

	#region ciclo4
	/// <summary>
	/// Snaps the head to its recovery rotation, sets the robot's z to 0 and starts the grenade
	/// cannon's rise.
	/// </summary>
	public void RetunTo2dFight()
	{
		robotHead.transform.rotation = headRecoveryRot;
		transform.position = new Vector3(transform.position.x,transform.position.y,0f);
		goCanonUpPoss = true;
		
		soundScript.RobotWakeUpPlay();

	}
	#endregion

	#region ciclo5
	/// <summary>
	/// Drops bombs in timed groups, holding index 16 until the end. Setting checkBomsOn last makes
	/// Update wait for every bomb to go inactive before Cycle5Bullets.
	/// </summary>
	public IEnumerator DropBombs()
	{
		yield return new WaitForSeconds(2);

		bombs[0].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(0.75f);
		
		bombs[1].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(0.75f);
		
		bombs[2].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(4);
		
		
		bombs[3].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(0.75f);
		
		bombs[4].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(0.75f);
		
		bombs[5].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(4);
		
		
		bombs[6].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(0.75f);

		bombs[7].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(0.75f);
		
		bombs[8].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(4);
		
		
		bombs[9].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(0.75f);
		
		bombs[10].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(0.75f);
		
		bombs[11].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(4);


		bombs[12].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(0.75f);

		bombs[13].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(2);

		bombs[14].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(0.75f);
		
		bombs[15].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(4);


		// Index 16 is skipped here and activated last.
		bombs[17].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(0.75f);
		
		bombs[18].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(0.75f);


		bombs[19].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(0.75f);
		
		bombs[20].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(0.75f);
		
		
		bombs[21].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(1.25f);


		bombs[16].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();


		checkBomsOn = true;

	}

	/// <summary>
	/// Starts the alien's matching coroutine, then fires six aimed left-cannon shots and ends by
	/// raising aimFps2.
	/// </summary>
	IEnumerator Cycle5Bullets()
	{
		print("one coroutine");
		alienObj.GetComponent<AlienSt3>().StartCoroutine("Cycle5Alien");
		LcanonScript.typeBullet = "Cycle5Plasma";
		
		yield return new WaitForSeconds(2);
		
		aimDown = true;
		soundScript.RobotWakeUpPlay();
		
		yield return new WaitForSeconds(1);
		
		canonAnimL.SetBool("SingleShoot",true);
		yield return new WaitForSeconds(0.5f);
		canonAnimL.SetBool("SingleShoot",false);
		
		yield return new WaitForSeconds(1);
		
		aimMid = true;
		soundScript.RobotWakeUpPlay();
		
		yield return new WaitForSeconds(1);
		
		canonAnimL.SetBool("SingleShoot",true);
		yield return new WaitForSeconds(0.5f);
		canonAnimL.SetBool("SingleShoot",false);
		
		yield return new WaitForSeconds(1);
		
		aimUp = true;
		soundScript.RobotWakeUpPlay();
		
		yield return new WaitForSeconds(1);
		
		canonAnimL.SetBool("SingleShoot",true);
		yield return new WaitForSeconds(0.5f);
		canonAnimL.SetBool("SingleShoot",false);
		
		yield return new WaitForSeconds(3f);
		// No new aim flag is set, so this longer shot fires with the head still at aimUpV3.
		canonAnimL.SetBool("SingleShoot",true);
		yield return new WaitForSeconds(1);
		canonAnimL.SetBool("SingleShoot",false);
		
		aimMid = true;
		soundScript.RobotWakeUpPlay();
		
		yield return new WaitForSeconds(1);
		
		canonAnimL.SetBool("SingleShoot",true);
		yield return new WaitForSeconds(0.5f);
		canonAnimL.SetBool("SingleShoot",false);

		yield return new WaitForSeconds(1);
		
		aimDown = true;
		soundScript.RobotWakeUpPlay();
		
		yield return new WaitForSeconds(1);
		
		canonAnimL.SetBool("SingleShoot",true);
		yield return new WaitForSeconds(0.5f);
		canonAnimL.SetBool("SingleShoot",false);


		yield return new WaitForSeconds(2);
		aimFps2 = true;
		soundScript.RobotWakeUpPlay();
	}
	#endregion

	#region ciclo 6

	/// <summary>
	/// Timeline: at 1 s the pre-laser effects start; at 2.5 s both lasers fire, the drain and red
	/// tint begin, and ExplotionCanon is scheduled 18 s later; ShootFps2 starts at 4 s; the camera
	/// shakes every 1.5 s, 13 times in all.
	/// </summary>
	public IEnumerator Fps2RobotRoutine()
	{
		yield return new WaitForSeconds(1f);

		foreach(ParticleSystem preFx in preLaserFxs)
		{
			preFx.Play();
			// Inside the loop, so the pre-laser sound plays once for each particle system.
			soundScript.PreBigLaserPlay();
		}


		yield return new WaitForSeconds(1.5f);

		lightPreLaser.SetActive(false);
		laserScripttt.ShootLaser(laserDuration);
		laserScriptttR.ShootLaser(laserDuration);
		alienObj.GetComponent<AlienSt3>().StartCoroutine("Fps2Routine");
		Invoke("ExplotionCanon",18f);

		foreach(ParticleSystem preFx in preLaserFxs)
		{
			preFx.Stop();
		}

		camScript.camMinShake();
		soundScript.BigLaserPlay();

		goColorRed = true;
		
		yield return new WaitForSeconds(1.5f);
		
		camScript.camMinShake();
		
		StartCoroutine("ShootFps2");
		
		yield return new WaitForSeconds(1.5f);
		
		camScript.camMinShake();
		
		yield return new WaitForSeconds(1.5f);
		
		camScript.camMinShake();
				
		yield return new WaitForSeconds(1.5f);
		
		camScript.camMinShake();
		
		yield return new WaitForSeconds(1.5f);
		
		camScript.camMinShake();
	
		yield return new WaitForSeconds(1.5f);
		
		camScript.camMinShake();
		
		yield return new WaitForSeconds(1.5f);
		
		camScript.camMinShake();
	
		yield return new WaitForSeconds(1.5f);
		
		camScript.camMinShake();
		
		yield return new WaitForSeconds(1.5f);
		
		camScript.camMinShake();
		
		yield return new WaitForSeconds(1.5f);
		
		camScript.camMinShake();
		
		yield return new WaitForSeconds(1.5f);
		
		camScript.camMinShake();
		
		yield return new WaitForSeconds(1.5f);
		
		camScript.camMinShake();
	}

	/// <summary>
	/// Ends the HP drain and tint, plays the smoke effects, and 1 s later asks the fight manager to
	/// start ReturnToLastFight.
	/// </summary>
	public void ExplotionCanon()
	{
		goColorRed = false;
	
		foreach(ParticleSystem finalSmoke in smokeFx)
		{
			finalSmoke.Play();
		}

		Invoke("Wallsss",1f);
	}

	void Wallsss()
	{
		fightManagger.StartCoroutine("ReturnToLastFight");
	}

	/// <summary>
	/// Unparents every punish bullet so they no longer follow the robot, then activates up to eight
	/// at 0.3 s intervals. A bullet is skipped while robot HP is at or below zero, and skipped
	/// slots do not advance currentPunishBullet.
	/// </summary>
	public IEnumerator ShootFps2()
	{

		foreach(GameObject bullets in PunishBullets)
		{
			bullets.transform.parent = null;
		}
		yield return new WaitForSeconds(0.1f);


		if(robotHp.CurrentHp > 0f)
		{
			PunishBullets[currentPunishBullet].SetActive(true);
			PunishBullets[currentPunishBullet].GetComponent<RobotSt3MisileFps>().enabled = true;
			PunishBullets[currentPunishBullet].GetComponent<BoxCollider>().enabled = true;
			currentPunishBullet ++;
		}
		yield return new WaitForSeconds(0.3f);

		if(robotHp.CurrentHp > 0f)
		{
			PunishBullets[currentPunishBullet].SetActive(true);
			PunishBullets[currentPunishBullet].GetComponent<RobotSt3MisileFps>().enabled = true;
			PunishBullets[currentPunishBullet].GetComponent<BoxCollider>().enabled = true;
			currentPunishBullet ++;
			
		}
		yield return new WaitForSeconds(0.3f);
		
		if(robotHp.CurrentHp > 0f)
		{
			PunishBullets[currentPunishBullet].SetActive(true);
			PunishBullets[currentPunishBullet].GetComponent<RobotSt3MisileFps>().enabled = true;
			PunishBullets[currentPunishBullet].GetComponent<BoxCollider>().enabled = true;
			currentPunishBullet ++;
		}
		yield return new WaitForSeconds(0.3f);
		
		if(robotHp.CurrentHp > 0f)
		{
			PunishBullets[currentPunishBullet].SetActive(true);
			PunishBullets[currentPunishBullet].GetComponent<RobotSt3MisileFps>().enabled = true;
			PunishBullets[currentPunishBullet].GetComponent<BoxCollider>().enabled = true;
			currentPunishBullet ++;

		}
		yield return new WaitForSeconds(0.3f);
		
		if(robotHp.CurrentHp > 0f)
		{
			PunishBullets[currentPunishBullet].SetActive(true);
			PunishBullets[currentPunishBullet].GetComponent<RobotSt3MisileFps>().enabled = true;
			PunishBullets[currentPunishBullet].GetComponent<BoxCollider>().enabled = true;
			currentPunishBullet ++;
		}
		yield return new WaitForSeconds(0.3f);
		
		if(robotHp.CurrentHp > 0f)
		{
			PunishBullets[currentPunishBullet].SetActive(true);
			PunishBullets[currentPunishBullet].GetComponent<RobotSt3MisileFps>().enabled = true;
			PunishBullets[currentPunishBullet].GetComponent<BoxCollider>().enabled = true;
			currentPunishBullet ++;
		}
		yield return new WaitForSeconds(0.3f);
		
		if(robotHp.CurrentHp > 0f)
		{
			PunishBullets[currentPunishBullet].SetActive(true);
			PunishBullets[currentPunishBullet].GetComponent<RobotSt3MisileFps>().enabled = true;
			PunishBullets[currentPunishBullet].GetComponent<BoxCollider>().enabled = true;
			currentPunishBullet ++;
		}
		yield return new WaitForSeconds(0.3f);
		
		if(robotHp.CurrentHp > 0f)
		{
			PunishBullets[currentPunishBullet].SetActive(true);
			PunishBullets[currentPunishBullet].GetComponent<RobotSt3MisileFps>().enabled = true;
			PunishBullets[currentPunishBullet].GetComponent<BoxCollider>().enabled = true;
			currentPunishBullet ++;
		}
		yield return new WaitForSeconds(4);

		// numCalls is only ever set here, so the second run does not restart again. Two runs need
		// up to 16 entries after the starting index.
		if(!numCalls)
		{
			StartCoroutine("ShootFps2");
			numCalls = true;
		}
	}

	#endregion



	#region ultimo ciclo
	/// <summary>
	/// The five DropBombsLast routines split the DropBombs pattern over FinalBombs. Only this one
	/// waits 2 s first; the others fire immediately, so their spacing depends on when they are
	/// started.
	/// </summary>
	public IEnumerator DropBombsLast1()
	{
		yield return new WaitForSeconds(2);
		
		FinalBombs[0].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(0.75f);
		
		FinalBombs[1].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(0.75f);
		
		FinalBombs[2].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
	}

	public IEnumerator DropBombsLast2()
	{
		FinalBombs[3].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(0.75f);
		
		FinalBombs[4].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(0.75f);
		
		FinalBombs[5].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
	}

	public IEnumerator DropBombsLast3()
	{
		FinalBombs[6].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(0.75f);
		
		FinalBombs[7].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(0.75f);
		
		FinalBombs[8].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(2);
		
		FinalBombs[9].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(0.75f);
		
		FinalBombs[10].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(0.75f);
		
		FinalBombs[11].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
	}

	public IEnumerator DropBombsLast4()
	{
		FinalBombs[12].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(0.75f);
		
		FinalBombs[13].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(2);
		
		FinalBombs[14].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(0.75f);
		
		FinalBombs[15].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
	}


	/// <summary>
	/// As in DropBombs, index 16 is held back and dropped last, 1.25 s after index 21.
	/// </summary>
	public IEnumerator DropBombsLast5()
	{
		FinalBombs[17].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(0.75f);
		
		FinalBombs[18].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(0.75f);


		FinalBombs[19].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(0.75f);
		
		FinalBombs[20].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(0.75f);
		
		
		FinalBombs[21].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
		yield return new WaitForSeconds(1.25f);
		
		
		FinalBombs[16].SetActive(true);
		soundScript.DropingBombPlay();
		bombFx.Play();
	}
	#endregion
}
