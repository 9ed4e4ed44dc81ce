/*
 * Gathers the turtle boss's audio sources. Each public method assigns a fixed clip by index and
 * plays it, so spitClips and HitGroundClips need at least two clips and ShakeClips at least three.
 * The intro sound plays once, introValue seconds after Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class TurtleSound : MonoBehaviour
{

    [Header("Acid Settings -----------")]
    public AudioSource spitSound;
    public AudioSource spitSound2;
    public List<AudioClip> spitClips;


    [Header("Hitground Settings -----------")]
    public AudioSource HitGroundSound;
    public AudioSource HitGroundSound2;
    public List<AudioClip> HitGroundClips;


    [Header("Shake Settings -----------")]
    public AudioSource ShakeSound;
    public AudioSource ShakeSound2;
    public AudioSource ShakeSound3;
    public List<AudioClip> ShakeClips;


    [Header("States Settings -----------")]
    public AudioSource angrySound;
    public AudioSource deathSound;

    public AudioSource introSound;
    public float introValue;

    void Start()
    {
        Invoke("StartingSound", introValue);
        
        
        
    }

    void StartingSound()
    {
        introSound.Play();
    }

    public void SpitPlay()
    {
        spitSound.clip = spitClips[0];
        spitSound.Play();
        spitSound2.clip = spitClips[1];
        spitSound2.Play();
    }
    
    /// <summary>
    /// Only the second spit source is stopped; the first plays its clip to the end.
    /// </summary>
    public void SpitStop()
    {
        spitSound2.Stop();
    }

    public void EggPlay()
    {
        // EggPlay and SplashLiquidPlay use separate sources, so a splash does not cut off the two
        // shake sounds.
        ShakeSound.clip = ShakeClips[0];
        ShakeSound.Play();
        ShakeSound2.clip = ShakeClips[1];
        ShakeSound2.Play();
    }

    public void AttackAB()
    {
        // AttackAB and AttackC play on different sources, so the two ground-hit clips can overlap.
        HitGroundSound.clip = HitGroundClips[0];
        HitGroundSound.Play();
    }

    public void AttackC()
    {
        HitGroundSound2.clip = HitGroundClips[1];
        HitGroundSound2.Play();
    }

    public void PlayAngry()
    {
        angrySound.Play();
    }

    public void PlayDeath()
    {
        deathSound.Play();
    }

    public void SplashLiquidPlay()
    {
        ShakeSound3.clip = ShakeClips[2];
        ShakeSound3.Play();
    }
}
