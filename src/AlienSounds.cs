/*
 * Plays a randomly chosen attack or death clip at a random pitch between 0.8 and 1.1, using one
 * AudioSource for attacks and a second one shared by both kinds of death sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class AlienSounds : MonoBehaviour
{
    public List<AudioClip> attackSounds;
    public List<AudioClip> deadSounds;
    public List<AudioClip> deadSoundsFireLaser;
    public AudioSource attackSource;
    public AudioSource deadSource;

    public void PlayAttack()
    {
        // Integer Random.Range excludes its upper bound, so the index stays inside the list; an
        // empty list makes the indexing throw.
        int numSound = Random.Range(0, attackSounds.Count);
        attackSource.clip = attackSounds[numSound];
        attackSource.pitch = Random.Range(0.8f, 1.1f);
        attackSource.Play();
    }

    public void DeadPlay()
    {
        int numSound = Random.Range(0, deadSounds.Count);
        float valuepitch = Random.Range(0.8f, 1.1f);
        deadSource.clip = deadSounds[numSound];
        deadSource.pitch = valuepitch;
        deadSource.Play();
    }

    public void DeadPlayFireLaser()
    {
        int numSound = Random.Range(0, deadSoundsFireLaser.Count);
        float valuepitch = Random.Range(0.8f, 1.1f);
        deadSource.clip = deadSoundsFireLaser[numSound];
        deadSource.pitch = valuepitch;
        deadSource.Play();
    }
}
