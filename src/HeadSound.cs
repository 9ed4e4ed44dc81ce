/*
 * Gives the boss named methods that each play one audio source, so callers do not touch clips or
 * sources directly.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeadSound : MonoBehaviour
{
    public List<AudioClip> eyesClips;
    public AudioSource eyesSound;
    public AudioSource tornadosSound;
    public AudioSource warpSound;
    public AudioSource succionSound;
    public AudioSource endWarpSound;
    public AudioSource introAudio;
    public AudioSource awakeSound;
    public AudioSource chessSound;

    public void EyesTornadoPlay()
    {
        // Both eye sounds share eyesSound and swap its clip, so starting one cuts off the other;
        // eyesClips needs at least two entries.
        eyesSound.clip = eyesClips[0];
        eyesSound.Play();
    }
    public void EyesPreWarpPlay()
    {
        eyesSound.clip = eyesClips[1];
        eyesSound.Play();
    }
    public void TornadoSound()
    {
        tornadosSound.Play();
    }
    public void WarpPlay()
    {
        warpSound.Play();
    }
    public void SucPlay()
    {
        succionSound.Play();
    }
    public void EndWarpPlay()
    {
        endWarpSound.Play();
    }
    public void PlayIntro()
    {
        introAudio.Play();
    }
    public void PlayAwake()
    {
        awakeSound.Play();
    }
    public void Playchess()
    {
        chessSound.Play();
    }
}
