/*
 * Plays a soldier's voice and attack sounds: a death scream chosen by the cause of death, a taunt,
 * and a shot. Every voice line gets a random pitch between 0.85 and 1.1.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoldierSounds : MonoBehaviour
{
    public string TypeOfEnemy;
    public AudioSource voiceSound;
    public List<AudioClip> voiceClips;
    public List<AudioClip> specialScreams;
    public AudioSource attackSound;
    public List<AudioClip> attackClips;
    private int chanceOfBigScream;
    public AudioClip tauntVoice;

    void Start()
    {
        // Integer range 30 to 69, fixed for each instance; e.g. 40 means rolls of 41 to 99 (59 of
        // 100) pick a special scream.
        chanceOfBigScream = Random.Range(30, 70);
    }

    /// <summary>
    /// Only a Soldier screams, and death types in neither list play nothing.
    /// </summary>
    public void DeathScream(string typeOfDeath)
    {
        if(TypeOfEnemy == "Soldier")
        {
            if(typeOfDeath == "Fire" || typeOfDeath == "SmallLaser" || typeOfDeath == "BigLaser" || typeOfDeath == "Poison")
            {
                if(Random.Range(0, 100) > chanceOfBigScream)
                {
                    UseSpecialScream();
                }
                else
                {
                    UseNormalScream();
                }
            }

            if (typeOfDeath == "Normal" || typeOfDeath == "SmallExplotion" || typeOfDeath == "PlasmaExplotion")
            {
                UseNormalScream();
            }
        }
    }

    private void UseSpecialScream()
    {
        // The list must not be empty; the excluded maximum keeps the index within range.
        int index = Random.Range(0, specialScreams.Count);

        float newPitch = Random.Range(0.85f, 1.1f);
        voiceSound.pitch = newPitch;

        voiceSound.clip = specialScreams[index];
        voiceSound.Play();
    }

    private void UseNormalScream()
    {
        int index = Random.Range(0, voiceClips.Count);

        float newPitch = Random.Range(0.85f, 1.1f);
        voiceSound.pitch = newPitch;

        voiceSound.clip = voiceClips[index];
        voiceSound.Play();
    }

    public void TauntVoiceSound()
    {
        voiceSound.clip = tauntVoice;
        float newPitch = Random.Range(0.85f, 1.1f);
        voiceSound.pitch = newPitch;
        voiceSound.Play();
    }

    public void ShotSoundPlay()
    {
        // Always the first attack clip; any other clips in the list are never chosen here.
        attackSound.clip = attackClips[0];
        attackSound.Play();
    }
}
