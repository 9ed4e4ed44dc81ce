/*
 * Plays the boss's energy-ball and sniper sounds. Each sniper shot is followed by one of two voice
 * lines, picked at random.
 */
using System.Collections.Generic;
using UnityEngine;

public class Stage2BossSoundB : MonoBehaviour
{
    public AudioSource energyBallsSound;
    public AudioSource sniperShotSound;
    public List<AudioClip> voicesClips;
    public AudioSource voiceSound;
    int numCall;

    public void PlayEnergyBallSound()
    {
        energyBallsSound.Play();
    }

    public void PlaySniperShot()
    {
        // The integer Random.Range excludes 100, so 0 to 49 picks voice 0 and 50 to 99 picks voice
        // 1, giving even odds.
        int randomCall = Random.Range(0, 100);
        if (randomCall < 50)
        {
            numCall = 0;
        }
        if (randomCall >= 50)
        {
            numCall = 1;
        }
        sniperShotSound.Play();
        PlayVoiceSound(numCall);
    }

    public void PlayVoiceSound(int voiceNumber)
    {
        voiceSound.clip = voicesClips[voiceNumber];
        voiceSound.Play();
    }
}
