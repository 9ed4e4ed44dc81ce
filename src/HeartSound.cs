/*
 * Plays the heartbeat clip only while the linked Health reports hp above zero and ready is set.
 */
using UnityEngine;

public class HeartSound : MonoBehaviour
{
    public AudioSource heartBeatSound;
    public bool ready;
    public Health hpScript;

    public void CallSound()
    {
        if (hpScript.CurrentHp > 0f && ready == true)
        {
            heartBeatSound.Play();
        }
    }
}
