/*
 * When HitFloor is called, calls camScript's camMinShake and plays hitGroundSound.
 */
using UnityEngine;

public class BlueDeath : MonoBehaviour
{
    public CamPlataforma camScript;
    public AudioSource hitGroundSound;

    public void HitFloor()
    {
        camScript.camMinShake();
        hitGroundSound.Play();
    }
}
