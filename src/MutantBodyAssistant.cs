/*
 * Animation event handlers that toggle the body's attack hitbox and play its attack sound.
 */
using UnityEngine;

public class MutantBodyAssistant : MonoBehaviour
{
    public MutantBodyMove moveScript;
    public GameObject hitbox;
    public AudioSource attackSound;
    public void HitboxOn()
    {
        hitbox.SetActive(true);
    }
    public void HitboxOff()
    {
        hitbox.SetActive(false);
    }
    public void AttackPlay()
    {
        attackSound.Play();
    }
}
