/*
 * Plays one of two death clips on request, skipping the call while that clip is still playing so
 * repeated calls don't restart it.
 */
using UnityEngine;

public class Aracnid3dDeathSound : MonoBehaviour
{
    public AudioSource deadSound;
    public AudioSource deadSoundEye;

    public void DeadPlay()
    {
        if (deadSound.isPlaying == false)
        {
            deadSound.Play();
        }
    }

    public void DeadPlayEye()
    {
        if (deadSoundEye.isPlaying == false)
        {
            deadSoundEye.Play();
        }
    }
}
