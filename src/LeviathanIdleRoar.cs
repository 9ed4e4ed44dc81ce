/*
 * Plays roar and ground-hit effects; the final hit also starts the music fade-out and shows the
 * stage-clear canvas.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeviathanIdleRoar : MonoBehaviour
{

	public List<AudioClip> roars;
	public AudioSource roarSound;

	public AudioClip hitGrounClip;
	public AudioSource hitGroundSound;
	public ParticleSystem dust;

	public CamPlataforma camScript;

	public GameObject canvasStageClear;

	public void PlayRoar()
	{
		// Integer Random.Range excludes the max, so any clip index can come up; pitch varies
		// within 0.9 to 1.1.
		int randomRoar = Random.Range(0, roars.Count);
		roarSound.clip = roars[randomRoar];
		float randomPitch = Random.Range(.9f, 1.1f);
		roarSound.pitch = randomPitch;
		roarSound.Play();
	}

	public void HitGroundSoundPlay()
	{
		hitGroundSound.Play();
	}

	public void LastHitGround()
	{
		hitGroundSound.Play();
		dust.Play();

		camScript.fadeOutMusic = true;

		canvasStageClear.SetActive(true);

	}

}
