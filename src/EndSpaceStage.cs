/*
 * Runs the end-of-stage warp: on start it plays two effects, freezes the tagged player ships, and
 * then each frame glides them to fixed positions while a head object drifts to its target and
 * shrinks. Two delayed calls set the timeline: Fxs turns on a burn camera effect after timeFx, and
 * CloseOut, after timeShockWave, starts the zoom-out, fades the music and shows the end-stage
 * object. vfxs needs at least three entries.
 */
using System.Collections.Generic;
using static MasterAudio;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndSpaceStage : MonoBehaviour
{
	private void Start()
	{
		this.vfxs[0].Play();
		this.vfxs[1].Play();
		// Invoke finds the method by name, so renaming CloseOut stops the sequence from closing.
		Invoke("CloseOut", this.timeShockWave);
		// Only a count of one or two is handled; with any other count no ship is frozen, though
		// movePlayers is still set.
		this.CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
		if (this.CurrentPlayers.Count == 1)
		{
			this.CurrentPlayers[0].GetComponent<PlayerShipMovement>().canMove = false;
			this.CurrentPlayers[0].GetComponent<PlayerShipMovement>().canShoot = false;
			this.CurrentPlayers[0].GetComponent<PlayerShipMovement>().enabled = false;
		}
		if (this.CurrentPlayers.Count == 2)
		{
			this.CurrentPlayers[0].GetComponent<PlayerShipMovement>().canMove = false;
			this.CurrentPlayers[0].GetComponent<PlayerShipMovement>().canShoot = false;
			this.CurrentPlayers[0].GetComponent<PlayerShipMovement>().enabled = false;
			this.CurrentPlayers[1].GetComponent<PlayerShipMovement>().canMove = false;
			this.CurrentPlayers[1].GetComponent<PlayerShipMovement>().canShoot = false;
			this.CurrentPlayers[1].GetComponent<PlayerShipMovement>().enabled = false;
		}
		this.movePlayers = true;
		this.warpSound.Play();
		Invoke("Fxs", this.timeFx);
		// Invoke delays and the deltaTime steps run on scaled time, so setting the scale back to 1
		// keeps the sequence at normal speed.
		Time.timeScale = 1f;
		if (SettingsGamemanagger.Instance.arcadeMode)
		{
			this.lockContinues.SetActive(true);
		}
	}

	private void Update()
	{
		if (this.movePlayers)
		{
			// The list is rebuilt each frame so the count matches the ships present now.
			this.CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
			if (this.CurrentPlayers.Count == 1)
			{
				// A lone ship goes to the slot for its playerId; player id 1 flies to player2Pos
				// even when alone.
				if (this.CurrentPlayers[0].GetComponent<PlayerShipMovement>().playerId == 0)
				{
					this.CurrentPlayers[0].transform.position = Vector3.MoveTowards(this.CurrentPlayers[0].transform.position, this.player1Pos, this.playersSpeed * Time.deltaTime);
				}
				if (this.CurrentPlayers[0].GetComponent<PlayerShipMovement>().playerId == 1)
				{
					this.CurrentPlayers[0].transform.position = Vector3.MoveTowards(this.CurrentPlayers[0].transform.position, this.player2Pos, this.playersSpeed * Time.deltaTime);
				}
			}
			if (this.CurrentPlayers.Count == 2)
			{
				// With two ships, the slots follow the order FindGameObjectsWithTag returns, not
				// playerId.
				this.CurrentPlayers[0].transform.position = Vector3.MoveTowards(this.CurrentPlayers[0].transform.position, this.player1Pos, this.playersSpeed * Time.deltaTime);
				this.CurrentPlayers[1].transform.position = Vector3.MoveTowards(this.CurrentPlayers[1].transform.position, this.player2Pos, this.playersSpeed * Time.deltaTime);
			}
		}
		this.bigHead.transform.position = Vector3.MoveTowards(this.bigHead.transform.position, this.bigHeadTargetPos.position, this.headSpeed * Time.deltaTime);
		// The test comes before the step, so the last frame can push the scale below zero; with
		// sizeSpeed 2 and a 0.02 s frame, each frame removes 0.04 per axis.
		if (this.bigHead.transform.localScale.x > 0f)
		{
			this.bigHead.transform.localScale -= new Vector3(this.sizeSpeed * Time.deltaTime, this.sizeSpeed * Time.deltaTime, this.sizeSpeed * Time.deltaTime);
		}
		// The field of view is also tested before each step and can pass minFov or maxFov by up to
		// one frame's change.
		if (this.zoomIn && this.mainCam.fieldOfView > this.minFov)
		{
			this.mainCam.fieldOfView -= this.speedInCam * Time.deltaTime;
		}
		if (this.zoomOut && this.mainCam.fieldOfView < this.maxFov)
		{
			this.mainCam.fieldOfView += this.speedOutCam * Time.deltaTime;
		}
	}

	private void CloseOut()
	{
		this.vfxs[2].Play();
		this.zoomOut = true;
		this.CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
		if (this.CurrentPlayers.Count == 1)
		{
			// In a solo run the fake ship for the absent player is shown, so both slots look
			// filled.
			if (this.CurrentPlayers[0].GetComponent<PlayerShipMovement>().playerId == 0)
			{
				this.player2Fake.SetActive(true);
			}
			if (this.CurrentPlayers[0].GetComponent<PlayerShipMovement>().playerId == 1)
			{
				this.player1Fake.SetActive(true);
			}
		}
		this.mainCam.gameObject.GetComponent<CamPlataforma>().fadeOutMusic = true;
		this.endStage.SetActive(true);
		this.warpCloseSound.Play();
		// This cancels the burn effect only if timeFx is shorter than timeShockWave; otherwise Fxs
		// turns it on afterwards.
		CameraPlay.Drunk_OFF();
	}

	private void Fxs()
	{
		CameraPlay.Drunk_ON(CameraPlay.Drunk_Preset.Drunk_Burn, 1f);
	}

	public CanvasGroup fadeScreen;

	public float fadeSpeed;

	public List<ParticleSystem> vfxs;

	public GameObject bigHead;

	public Transform bigHeadTargetPos;

	public Vector3 smallSize;

	public float sizeSpeed;

	public float headSpeed;

	public float timeShockWave;

	public Camera mainCam;

	public float minFov;

	public float maxFov;

	public float speedOutCam;

	public bool zoomOut;

	public bool zoomIn;

	public bool movePlayers;

	public float playersSpeed;

	public Vector3 player1Pos;

	public Vector3 player2Pos;

	public GameObject player1Fake;

	public GameObject player2Fake;

	public float speedInCam;

	public GameObject endStage;

	public AudioSource warpSound;

	public AudioSource warpCloseSound;

	public float timeFx;

	public GameObject lockContinues;

	public List<GameObject> CurrentPlayers = new List<GameObject>();
}
