/*
 * Runs a boss fight. BossStart raises the boss's HP when more than one player is present, then
 * starts filling a health bar and widening the camera while the shield is up. After StartTime it
 * drops the shield and reveals the first pair of eyes. BossSecondWave reveals a second pair of
 * eyes, and BrainDeath plays the death sequence before chained Invokes dissolve the body and call
 * the stage transition. Update and the coroutines work together through startFill and
 * hpScript.shieldOn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;


public class BrainBoss : MonoBehaviour
{
	[HeaderAttribute("General Settings")]
	public GameObject bodyModel;
	public Animator anim;
	public Health hpScript;
	public float StartTime;
	public BrainBossEyesManagger eyesManagger;
	public Camera mainCam;
	public Stage5GoClassic stageScript;
	[HeaderAttribute("Eyes Settings")]
	public List<GameObject> bodyEyes;
	public GameObject EyeLeft;
	public GameObject EyeRight;
	public GameObject EyeLeft2;
	public GameObject EyeRight2;
	public List<ParticleSystem> eyeDropFxs;
	public AudioSource eyeDropSound;
	public float timeOff;
	public float timeOn;
	public AudioSource deadSound;
	[HeaderAttribute("Projectiles Poison Settings")]
	public Transform RhandSpawner;
	public Transform LHandSpawner;
	public List<GameObject> PoisonBullets;
	public bool dropProj1;
	public bool dropProj2;
	[HeaderAttribute("Death Settings")]
	public SkinnedMeshRenderer bodyRender;
	public Material deathMaterial;
	public bool isDead;
	public DissolveSphere dissolveScript;
	public List<BoxCollider> bcs;
	public GameObject canvasBrainBoss;
	public UnityEngine.UI.Slider canvasSlider;
	public float speedSliderIntro;
	private bool startFill;

	void Update()
	{
		if (!isDead)
		{
			// The intro fill runs only after BossCicle sets startFill and while the shield is on.
			// For example, with speedSliderIntro 50 and maxValue 500, the bar fills in about 10
			// seconds.
			if (hpScript.shieldOn && startFill)
			{
				if (canvasSlider.value < canvasSlider.maxValue)
				{
					canvasSlider.value = canvasSlider.value + (speedSliderIntro * Time.deltaTime);
					print("cargando");
				}

				if (mainCam.fieldOfView < 32f)
				{
						mainCam.fieldOfView = mainCam.fieldOfView + 0.5f * Time.deltaTime;
				}
				// The field of view grows by 0.5 per second and stops at 32. A camera that starts
				// above 32 snaps down to 32.
				if (mainCam.fieldOfView >= 32f)
				{
					mainCam.fieldOfView = 32f;
				}
			}
			// Once the shield drops, the bar shows live HP every frame. Clearing startFill stops
			// the intro fill from starting again.
			if (!hpScript.shieldOn)
			{
				canvasSlider.value = hpScript.CurrentHp;
				startFill = false;
			}
		}
	}

	public void BossStart()
	{
		StartCoroutine("BossCicle");
	}
	public void BossSecondWave()
	{
		StartCoroutine("BossCicle2");
	}
	IEnumerator BossCicle()
	{
		// Players are counted once, at the start. With two players, 1000 HP becomes 1600, and
		// maxValue is set after this scaling.
		CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
		if (CurrentPlayers.Count > 1)
		{
			hpScript.CurrentHp = hpScript.CurrentHp * 1.6f;
		}
		canvasSlider.maxValue = hpScript.CurrentHp;
		canvasBrainBoss.SetActive(true);
		startFill = true;
		yield return new WaitForSeconds(StartTime);
		hpScript.shieldOn = false;
		// eyeDropFxs must hold at least two entries.
		eyeDropFxs[0].Play();
		eyeDropFxs[1].Play();
		eyeDropSound.Play();
		EyeLeft.SetActive(true);
		EyeRight.SetActive(true);
		eyesManagger.enabled = true;
		yield return new WaitForSeconds(timeOff);
		foreach (GameObject eye in bodyEyes)
		{
			eye.SetActive(false);
		}
	}

	IEnumerator BossCicle2()
	{
		yield return new WaitForSeconds(StartTime);
		eyeDropFxs[0].Play();
		eyeDropFxs[1].Play();
		eyeDropSound.Play();
		EyeLeft2.SetActive(true);
		EyeRight2.SetActive(true);
		eyesManagger.fourEyesActivated = true;
		yield return new WaitForSeconds(timeOff);
		// After timeOff, the body eyes are hidden. They come back at the end, after timeOn plus
		// another timeOff.
		foreach (GameObject eye in bodyEyes)
		{
			eye.SetActive(false);
		}
		yield return new WaitForSeconds(timeOn);
		eyeDropFxs[0].Play();
		eyeDropFxs[1].Play();
		eyeDropSound.Play();
		yield return new WaitForSeconds(timeOff);
		foreach (GameObject eye in bodyEyes)
		{
			eye.SetActive(true);
		}
	}

	public void BrainDeath (string typeDeath)
	{
		print("boss dead");
		// The isDead guard makes any later call only print.
		if (!isDead)
		{
			foreach(BoxCollider b in bcs)
			{
				b.enabled = false;
			}
			isDead = true;
			anim.SetBool("dead", true);
			deadSound.Play();
			eyeDropFxs[0].Play();
			eyeDropFxs[1].Play();
			eyeDropSound.Play();
			eyesManagger.deadEyes = true;
			canvasBrainBoss.SetActive(false);
			mainCam.gameObject.GetComponent<CamPlataforma>().fadeOutMusic = true;
			// Deactivate follows Offf by 3 seconds, so the stage transition starts about 6 seconds
			// after death.
			Invoke("Offf", 3f);	
		}
	}

	void Offf()
	{
		dissolveScript.enabled = true;
		dissolveScript.StartMatDissolve();
		mainCam.gameObject.GetComponent<CamPlataforma>().playMusicAgain = true;
		Invoke("Deactivate", 3f);
	}

	void Deactivate()
	{
		stageScript.StartTransition();
		gameObject.SetActive(false);
	}

	public List<GameObject> CurrentPlayers = new List<GameObject>();
}
