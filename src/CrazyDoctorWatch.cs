/*
 * Drives two animator states that exclude each other: Laugh only sets laugh while isAngry is
 * clear, and Angry only while isLaugh is clear. Each sound plays through its own method.
 */
using UnityEngine;

public class CrazyDoctorWatch : MonoBehaviour {

	public Animator anim;
	public AudioSource laughSound;
	public AudioSource angrySound;
	public bool isLaugh;
	public bool isAngry;

	public void Laugh()
	{
		if(!isAngry)
		{
			anim.SetBool("laugh",true);
			isLaugh = true;
		}
	}

	public void LaughOff()
	{
		anim.SetBool("laugh",false);
		isLaugh = false;
	}

	public void LaughPlay()
	{
		laughSound.Play ();
	}

	public void Angry()
	{
		if(!isLaugh)
		{
			anim.SetBool("angry",true);
			isAngry = true;
		}
	}

	public void AngryOff()
	{
		anim.SetBool("angry",false);
		isAngry = false;
	}

	public void AngryPlay()
	{
		angrySound.Play ();
	}
}
