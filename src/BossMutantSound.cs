/*
 * Holds clip lists and paired audio sources for four attack groups and has no behaviour of its
 * own; BlueMutantAttacks sets a source's clip from a list by index before playing it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossMutantSound : MonoBehaviour
{
    [Header("Special Move Settings -----------")]
    public List<AudioClip> specialClips;
    public AudioSource specialSound;
    public AudioSource specialSound2;

    [Header("Drop Bombs Settings -----------")]
    public List<AudioClip> BombsClips;
    public AudioSource bombsSound;
    public AudioSource bombsSound2;

    [Header("Path Settings -----------")]
    public List<AudioClip> PathClips;
    public AudioSource PathSound;
    public AudioSource PathSound2;

    [Header("Bullets Settings -----------")]
    public List<AudioClip> BulletsClips;
    public AudioSource bulletSound;
    public AudioSource bulletSound2;
}
