/*
 * Plays the clip only when it isn't already playing, printing a message each time it starts.
 */
using UnityEngine;

public class TestingSoundOverlap : MonoBehaviour
{
    public AudioSource sound;

    public void SoundPlaying()
    {
        if (sound.isPlaying == false)
        {
            sound.Play();
            print("called sound");
        }
    }
}
