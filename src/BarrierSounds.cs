/*
 * Plays a barrier sound and switches on matching sign objects, with callers choosing which signs
 * appear through boolean flags. SignsTimer writes the same timerOff value to every sign's
 * deactivation script.
 */
using System.Collections.Generic;
using UnityEngine;

public class BarrierSounds : MonoBehaviour
{
    public List<AudioClip> barrierClips;
    public AudioSource barrierSound;


    public List <GameObject> signs;
    public List <SelfDeactivate> signsScript;

    /// <summary>
    /// Uses clip 0 and signs 0 to 2; each true flag shows one sign, and a sign that is already
    /// active stays on.
    /// </summary>
    public void PlayLowBarrier (bool one,bool two, bool three)
    {
        barrierSound.clip = barrierClips[0];
        barrierSound.Play();
        if (one)
        {
            signs[0].SetActive(true);
        }
        if (two)
        {
            signs[1].SetActive(true);
        }
        if (three)
        {
            signs[2].SetActive(true);
        }
    }

    /// <summary>
    /// Uses clip 1 and signs 3 and 4, so the sign list needs at least five entries.
    /// </summary>
    public void PlayBigBarrier(bool one, bool two)
    {
        barrierSound.clip = barrierClips[1];
        barrierSound.Play();
        if (one)
        {
            signs[3].SetActive(true);
        }
        if (two)
        {
            signs[4].SetActive(true);
        }
    }

    public void SignsTimer(float duration)
    {
        foreach (SelfDeactivate sign in signsScript)
        {
            sign.timerOff = duration;
        }
    }
}
