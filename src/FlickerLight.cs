/*
 * Makes theLight flicker without end: one second after Start it turns off, and LightOff and
 * LightOn then each schedule the other after a random delay between their min and max times.
 */
using UnityEngine;

public class FlickerLight : MonoBehaviour
{
    public GameObject theLight;
    public float minTimeOff = 0.06f;
    public float maxTimeOff = 0.3f;
    public float minTimeOn = 0.06f;
    public float maxTimeOn = 0.3f;
    // Start is called before the first frame update
    void Start()
    {
        Invoke("LightOff", 1f);
    }

    void LightOff()
    {
        theLight.SetActive(false);
        float timerOff = Random.Range(minTimeOff, maxTimeOff);
        Invoke("LightOn", timerOff);
    }
    
    void LightOn()
    {
        theLight.SetActive(true);
        float timerOn = Random.Range(minTimeOn, maxTimeOn);
        Invoke("LightOff", timerOn);
    }
}
