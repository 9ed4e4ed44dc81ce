/*
 * Plays the boss's sounds on request from the boss controller. BackLaserSound is one source shared
 * by three clips, so each call swaps in its own clip and volume and restarts the source. A
 * coroutine started on Start plays four timed voice lines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Stage2BossSound : MonoBehaviour
{
    [Header("Boss Jet Settings --")]
    public AudioSource jetSound;
    [Header("BackAttack Laser Settings --")]
    public AudioClip blLaserclip;
    public AudioSource BackLaserSound;
    [Header("LaserWalls Settings --")]
    public AudioClip laserwallClip;
    public AudioClip laserPoints;
    [Header("LaserWalls attack Settings --")]
    public AudioSource laserAttackSound;
    [Header("Voices Settings --")]
    public List<AudioClip> voicesClips;
    public AudioSource voiceSound;
    public List<float> waitForNextVoice;
    public List<float> currentVoiceVol;

    // Start is called before the first frame update
    void Start()
    {
        // Starts the intro voice sequence as soon as the component starts.
        StartCoroutine("IntroVoiceCor", 1);
    }

    public void PlayBackLaserSound()
    {
        BackLaserSound.volume = 1;
        BackLaserSound.clip = blLaserclip;
        BackLaserSound.Play();
    }

    public void PlayWallLaserSound()
    {
        BackLaserSound.volume = 0.4f;
        BackLaserSound.clip = laserwallClip;
        BackLaserSound.Play();
    }

    public void PlayOpenWallPoints()
    {
        BackLaserSound.volume = 0.4f;
        BackLaserSound.clip = laserPoints;
        BackLaserSound.Play();
    }

    public void PlayJetSound()
    {
        jetSound.Play();
    }

    public void StopJetSound()
    {
        jetSound.Stop();
    }

    public void WallLaserAttack()
    {
        // The float overload of Random.Range includes both ends, so each wall-attack sound plays
        // at a pitch between 0.8 and 1.1.
        float randomPitch = Random.Range(0.8f, 1.1f);
        laserAttackSound.pitch = randomPitch;
        laserAttackSound.Play();
    }

    public void WallLaserAttackStop()
    {
        laserAttackSound.Stop();
    }

    /// <summary>
    /// clipNumber indexes voicesClips directly, so it must be in range.
    /// </summary>
    public void PlayBossVoice(int clipNumber, float vol)
    {
        voiceSound.clip = voicesClips[clipNumber];
        voiceSound.volume = vol;
        voiceSound.Play();
    }

    /// <summary>
    /// Voice line i plays after waiting waitForNextVoice[i] seconds, at volume currentVoiceVol[i],
    /// so both lists need four entries. The pitch is reset to 1 before the third line.
    /// </summary>
    IEnumerator IntroVoiceCor()
    {
        yield return new WaitForSeconds(waitForNextVoice[0]);
        PlayBossVoice(0, currentVoiceVol[0]);
        yield return new WaitForSeconds(waitForNextVoice[1]);
        PlayBossVoice(1, currentVoiceVol[1]);
        yield return new WaitForSeconds(waitForNextVoice[2]);
        voiceSound.pitch = 1;
        PlayBossVoice(2, currentVoiceVol[2]);
        yield return new WaitForSeconds(waitForNextVoice[3]);
        PlayBossVoice(3, currentVoiceVol[3]);
    }
}
