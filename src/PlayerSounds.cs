/*
 * Plays weapon and death sounds on two AudioSources: bulletSound is shared by every weapon, and
 * VoiceSound is used for death screams. Each one-shot weapon method sets a volume, picks a random
 * clip from its list and a small random pitch, then plays it. The flame and laser coroutines play
 * an intro clip, wait timerFix seconds, then loop a second clip until their matching End method
 * runs. Death screams choose a clip by a weighted roll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerSounds : MonoBehaviour
{
    /// <summary>
    /// Every weapon method calls Play on this one source, so each new shot replaces whatever it was
    /// playing, including a looping flame or laser clip.
    /// </summary>
    public AudioSource bulletSound;
    public AudioSource VoiceSound;

    public List<AudioClip> BaseMachineGunSounds;
    public List<AudioClip> LaserGunSounds;
    public List<AudioClip> EnemyChaserSounds;
    public List<AudioClip> FlameShotSounds;
    public List<AudioClip> SpreadSounds;
    public List<AudioClip> ShotgunSounds;
    public List<AudioClip> RocketLauncherSounds;
    public List<AudioClip> SuperMachineGunSounds;

    /// <summary>
    /// Seconds the flame and laser coroutines wait between their intro clip and their looping clip.
    /// </summary>
    public float timerFix;

    public List<AudioClip> normalDeathClips;
    public List<AudioClip> FireDeathClips;
    public List<AudioClip> LightningDeathClips;
    public void BaseMachineGunShot(int WpnLevel)
    {
        bulletSound.volume = 0.45f;
        // Integer Random.Range excludes its maximum, so x runs from 0 to Count-1. An empty list
        // still yields 0, and indexing it then throws.
        int x = Random.Range(0, BaseMachineGunSounds.Count);
        float pitch = Random.Range(0.95f, 1.05f);
        bulletSound.clip = BaseMachineGunSounds[x];
        bulletSound.pitch = pitch;
        bulletSound.Play();
    }

    public void EnemyChaserShot(int WpnLevel)
    {
        bulletSound.volume = 1f;
        int x = Random.Range(0, EnemyChaserSounds.Count);
        float pitch = Random.Range(1f, 1.4f);
        bulletSound.clip = EnemyChaserSounds[x];
        bulletSound.pitch = pitch;
        bulletSound.Play();
    }
    /// <summary>
    /// Must be started with StartCoroutine. Clip 0 plays as a deep intro at pitch 0.45–0.55, and
    /// clip 1 then loops at normal pitch.
    /// </summary>
    public IEnumerator FlameshotSound()
    {
        bulletSound.volume = 1f;
        float pitch = Random.Range(0.45f, 0.55f);
        bulletSound.clip = FlameShotSounds[0];
        bulletSound.pitch = pitch;
        bulletSound.Play();

        yield return new WaitForSeconds(timerFix);
        bulletSound.clip = FlameShotSounds[1];
        float pitch2 = Random.Range(0.95f, 1.05f);
        bulletSound.pitch = pitch2;
        bulletSound.Play();
        bulletSound.loop = true;
    }
    public void FlameshotSoundEnd()
    {
        // Does nothing if the source is silent. Otherwise it needs a third clip at index 2 for the
        // tail.
        if (bulletSound.isPlaying)
        {
            bulletSound.Stop();
            // Loop is cleared before the tail plays so that the tail plays only once. The one-shot
            // methods never reset loop, so leaving it true would make the next shot repeat.
            bulletSound.loop = false;
            bulletSound.clip = FlameShotSounds[2];
            bulletSound.Play();
        }

    }
    public void SpreadShot(int WpnLevel)
    {
        bulletSound.volume = 0.3f;
        int x = Random.Range(0, SpreadSounds.Count);
        float pitch = Random.Range(0.95f, 1.05f);
        bulletSound.clip = SpreadSounds[x];
        bulletSound.pitch = pitch;
        bulletSound.Play();
    }

    public void ShotGunShot(int WpnLevel)
    {
        bulletSound.volume = 0.45f;
        int x = Random.Range(0, ShotgunSounds.Count);
        float pitch = Random.Range(0.95f, 1.05f);
        bulletSound.clip = ShotgunSounds[x];
        bulletSound.pitch = pitch;
        bulletSound.Play();
    }
    public void RocketLauncherShot(int WpnLevel)
    {
        bulletSound.volume = 1f;
        int x = Random.Range(0, RocketLauncherSounds.Count);
        float pitch = Random.Range(0.95f, 1.05f);
        bulletSound.clip = RocketLauncherSounds[x];
        bulletSound.pitch = pitch;
        bulletSound.Play();
    }
    public void SuperMachineGunShot(int WpnLevel)
    {
        bulletSound.volume = 0.7f;
        int x = Random.Range(0, SuperMachineGunSounds.Count);
        float pitch = Random.Range(0.95f, 1.05f);
        bulletSound.clip = SuperMachineGunSounds[x];
        bulletSound.pitch = pitch;
        bulletSound.Play();
    }
    public IEnumerator LaserSound()
    {
        bulletSound.volume = 1f;
        float pitch = Random.Range(0.95f, 1.05f);
        bulletSound.clip = LaserGunSounds[0];
        bulletSound.pitch = pitch;
        bulletSound.Play();

        yield return new WaitForSeconds(timerFix);
        bulletSound.clip = LaserGunSounds[1];
        float pitch2 = Random.Range(0.95f, 1.05f);
        bulletSound.pitch = pitch2;
        bulletSound.Play();
        bulletSound.loop = true;
    }
    /// <summary>
    /// Stops the sound and clears loop, then loads clip 0 without playing it. If this runs before
    /// LaserSound's wait ends, the coroutine still resumes and starts the loop unless the caller
    /// stopped it.
    /// </summary>
    public void LaserSoundEnd()
    {
        bulletSound.Stop();
        bulletSound.loop = false;
        bulletSound.clip = LaserGunSounds[0];

    }

    public void NormalDeathScream()
    {
        // chance is 0–99. Values 0–69 pick clip 0 (70 in 100), and 70–99 pick clip 1 (30 in 100);
        // for example, 72 plays clip 1.
        int chance = Random.Range(0, 100);

        if (chance < 70)
        {
            VoiceSound.clip = normalDeathClips[0];
        }
        if (chance >= 70)
        {
            VoiceSound.clip = normalDeathClips[1];
        }
        VoiceSound.Play();
    }

    public void FireDeathScream()
    {
        int chance = Random.Range(0, 100);

        // Even split: 0–49 picks clip 0 and 50–99 picks clip 1.
        if (chance < 50)
        {
            VoiceSound.clip = FireDeathClips[0];
        }
        if (chance >= 50)
        {
            VoiceSound.clip = FireDeathClips[1];
        }
        VoiceSound.Play();
    }

    public void LightningDeathScream()
    {
        VoiceSound.clip = LightningDeathClips[0];
        VoiceSound.Play();
    }
}
