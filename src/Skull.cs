/*
 * Plays its single AudioSource whenever PlaySkullBiteSound is called.
 */
using UnityEngine;

public class Skull : MonoBehaviour
{
    public AudioSource skullSound;
    public void PlaySkullBiteSound()
    {
        skullSound.Play();
    }
}
