/*
 * Holds one AudioSource per ship sound and plays it on request. Normal bullet and laser sounds get
 * a random pitch between 0.85 and 1.1 on each call, so repeated shots vary.
 */
using UnityEngine;

public class PlayerShipSound : MonoBehaviour
{
    public AudioSource normalBulletSound;
    public AudioSource laserSound;
    public AudioSource bombSound;
    public AudioSource deadSound;
    public AudioSource smallExplotionSound;
    public void PlayBullet()
    {
        // The pitch stays on the source until the next call sets a new one.
        float storingRandomPitch = Random.Range(.85f, 1.1f);
        normalBulletSound.pitch = storingRandomPitch;
        normalBulletSound.Play();
    }
    public void PlayLaserBullet()
    {
        float storingRandomPitch = Random.Range(.85f, 1.1f);
        laserSound.pitch = storingRandomPitch;
        laserSound.Play();
    }
    public void PlayBombBullet()
    {
        bombSound.Play();
    }
    public void PlayDead()
    {
        deadSound.Play();
    }
    public void PlaySmallCrash()
    {
        smallExplotionSound.Play();
    }
}
