/*
 * Plays the scream, ground-hit or whoosh sound on demand, one public method per assigned
 * AudioSource.
 */
using UnityEngine;

public class BigHeadFakeAssistant : MonoBehaviour 
{
    public AudioSource screamSound;
    public AudioSource hitgroundSound;
    public AudioSource wooshSound;

    public void ScreamPlay()
    {
        screamSound.Play();
    }
    public void HitGroundPlay()
    {
        hitgroundSound.Play();
    }

    public void WooshPlay()
    {
        wooshSound.Play();
    }
}
