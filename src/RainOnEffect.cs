/*
 * Every two seconds, starting two seconds in, checks this object's X: past startRainValue it
 * starts the rain particles once, and when stopRain is set and X passes stopRainValue it stops
 * them and the repeating check.
 */
using System.Collections.Generic;
using UnityEngine;

public class RainOnEffect : MonoBehaviour
{
    public float startRainValue;
    public bool stopRain;
    public float stopRainValue;
    public bool rainOn;
    bool playSounds;
    public ParticleSystem rainObj;

    public List<AudioClip> rainClips;
    public AudioSource rainSound;
    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating("RainCondition", 2, 2);
    }

    void RainCondition()
    {


        if (transform.position.x >= startRainValue && rainOn == false)
        {
            rainOn = true;
            rainObj.Play();
            playSounds = true;
        }


        if (stopRain && rainOn && transform.position.x >= stopRainValue)
        {
            rainObj.Stop();
            CancelInvoke("RainCondition");
            playSounds = false;
        }



        // While rain is on, each check plays one random clip from rainClips, which must not be
        // empty, at a pitch between 0.9 and 1.1, so a new sound starts every two seconds.
        if (playSounds)
        {
            int i = Random.Range(0,rainClips.Count);
            rainSound.clip = rainClips[i];
            float r = Random.Range(0.9f, 1.1f);
            rainSound.pitch = r;                                    //pitch a little up/down on each sound
            rainSound.Play();
        }
        
    }
}
