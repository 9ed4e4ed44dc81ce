/*
 * Gives one public method per AudioSource so other scripts, such as AlienCallAssistance, can play
 * the roar, hurt, long scream and death sounds.
 */
using UnityEngine;

public class Alienst3Sound : MonoBehaviour
{
    public AudioSource roarSound;
    public AudioSource hurtSound;
    public AudioSource bigLongScream;
    public AudioSource aliendeadScream;

    public void RoarScream()
    {
        roarSound.Play();
    }

    public void HurtPlay()
    {
        hurtSound.Play();
    }

    public void LongScreamPlay()
    {
        bigLongScream.Play();
    }

    public void PlayAliendead()
    {
        aliendeadScream.Play();
    }
}
