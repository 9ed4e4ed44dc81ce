/*
 * Animation-event relay: a footstep plays footSound and reports to tm, and a shot event asks
 * moveScript to fire.
 */
using UnityEngine;

public class FootTerminator : MonoBehaviour
{
    public AudioSource footSound;
    public TerminatorMove tm;
    public TerminatorMove moveScript;

    public void PlayFootSound()
    {
        footSound.Play();
        tm.FootStepAdd();
    }

    public void Shooting()
    {
        moveScript.ShootBullet();
    }
}
