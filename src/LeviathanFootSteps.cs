/*
 * Plays the boss's audio cues: each step also shakes the camera, and both screams share one
 * AudioSource, swapping in clip 0 for stun or clip 1 for death, so levScreams needs two clips.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeviathanFootSteps : MonoBehaviour
{

	public CamPlataforma camScript;
	public AudioSource stepSound;
	public AudioSource roarIntroSound;

	public List<AudioClip> levScreams;
	public AudioSource levScream;

	public void LeviathanStep()
	{
		camScript.camSmallShake();
		stepSound.Play();

	}

	public void IntroRoarSound()
	{
		roarIntroSound.Play();
		print("INTRO ROAR");
	}

	public void ScreamStun()
	{
		levScream.clip = levScreams[0];
		levScream.Play();
	}


	public void ScreamDead()
	{
		levScream.clip = levScreams[1];
		levScream.Play();
	}
}
