/*
 * Plays weapon sounds through one AudioSource. BulletPlay picks a clip from bulletsClips by weapon
 * number and sets a per-weapon volume. For weapon 1 it starts LaserSound, which plays a start clip
 * and then loops bulletsClips[8] until StopLoop cancels it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FpsControllerSound : MonoBehaviour
{
    public List<AudioClip> bulletsClips;
    public AudioSource bulletSound;

    public void BulletPlay(int wpnNumber)
    {
        bulletSound.clip = bulletsClips[wpnNumber];
        if (wpnNumber == 0)
        {
            bulletSound.volume = 0.45f;
        }
        // StartCoroutine runs LaserSound up to its first wait right away, so its Play and the Play
        // at the end of this method both happen in this call.
        if (wpnNumber == 1)
        {
            StartCoroutine("LaserSound");
        }
        if (wpnNumber == 2)
        {
            bulletSound.volume = 1;
        }
        if (wpnNumber == 3)
        {
            bulletSound.volume = 1;
            bulletSound.loop = true;
        }
        if (wpnNumber == 4)
        {
            bulletSound.volume = 0.3f;
        }
        if (wpnNumber == 5)
        {
            bulletSound.volume = 0.5f;
        }
        if (wpnNumber == 6)
        {
            bulletSound.volume = 1f;
        }
        if (wpnNumber == 7)
        {
            bulletSound.volume = 0.7f;
        }
        bulletSound.Play();
    }
    public void StopLoop()
    {
        StopCoroutine("LaserSound");
        bulletSound.loop = false;
        bulletSound.Stop();
    }
    public IEnumerator LaserSound()
    {
        bulletSound.volume = 1;
        // The random pitch is never reset here, so later weapon sounds keep it.
        float pitodinamic = Random.Range(0.95f, 1.05f);
        bulletSound.pitch = pitodinamic;
        bulletSound.Play();
        // After 0.5 s the sound switches to the looping clip.
        yield return new WaitForSeconds(0.5f);
        bulletSound.clip = bulletsClips[8];

        float pitodinamic2 = Random.Range(0.95f, 1.05f);
        bulletSound.pitch = pitodinamic2;

        bulletSound.Play();
        bulletSound.loop = true;
    }


}
