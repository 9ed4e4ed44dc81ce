/*
 * Animation event handlers for the detached head: toggle the attack hitbox, play the hit sound and
 * report destruction to MutantHeadMove.
 */
using UnityEngine;

public class MutantHeadAssistant : MonoBehaviour
{
    public MutantHeadMove moveScript;
    public GameObject attackHitbox;
    public AudioSource hitSound;
    public void HitboxOn()
    {
        attackHitbox.SetActive(true);
    }
    public void HitboxOff()
    {
        attackHitbox.SetActive(false);
    }
    public void HitPlay()
    {
        hitSound.Play();
    }
    public void DestroyHead()
    {
        moveScript.HeadDestroyed();
    }
}
