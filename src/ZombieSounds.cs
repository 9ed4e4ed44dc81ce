using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Zombie death voice. ZombieDamageSystem picks the clip from DeadVoices (0 and 1 normal deaths, 2
/// burnt or lasered) into deadSound and calls DeadVoicePlay; a zombie whose head is off has no voice
/// left, so it plays nothing.
/// </summary>
public class ZombieSounds : MonoBehaviour
{
    public AudioSource deadSound;
    public List<AudioClip> DeadVoices;
    public bool headOff;

    public void DeadVoicePlay()
    {
        if (headOff)
        {
            return;
        }

        // The pitch varies between 0.85 and 1.1 so repeated deaths sound less alike.
        deadSound.pitch = Random.Range(0.85f, 1.1f);
        deadSound.Play();
    }
}
