/*
 * Plays a two-clip music sequence and fades either of two sources when other code sets a flag.
 * StartTHeMusic needs at least two entries in musicClips. Each fade lowers the volume by 0.4 per
 * second and clears its flag at zero, so fading from full volume 1 takes 2.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeartMusic : MonoBehaviour
{
    public List<AudioClip> musicClips;
    public AudioSource musicSound;
    public float timeChangeClip;
    public AudioSource bigHeadMusic;
    public bool fadeOutHeart;
    public bool fadeOutBigHead;

    public void StartTHeMusic()
    {
        StartCoroutine("MusicPlay");
    }

    private void Update()
    {
        if (fadeOutHeart == true)
        {
            musicSound.volume -= 0.4f * Time.deltaTime;

            if (musicSound.volume <= 0)
            {
                fadeOutHeart = false;
            }
        }


        if (fadeOutBigHead == true)
        {
            bigHeadMusic.volume -= 0.4f * Time.deltaTime;

            if (bigHeadMusic.volume <= 0)
            {
                fadeOutBigHead = false;
            }
        }

    }

    IEnumerator MusicPlay()
    {
        musicSound.clip = musicClips[0];
        musicSound.Play();
        // After the wait the second clip replaces the first on the same source, even if the first
        // is still playing.
        yield return new WaitForSeconds(timeChangeClip);
        musicSound.clip = musicClips[1];
        musicSound.Play();

    }

    public void PlayBigHeartMusic()
    {
        bigHeadMusic.Play();
    }


}
