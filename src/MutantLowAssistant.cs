/*
 * Relays attack events to MutantLowMovement. AttackHand and AttackBite show a hitbox, and the
 * matching Off method hides it, clears that attack's animator flag, sets walk and restores onfight
 * so pacing resumes.
 */
using UnityEngine;

public class MutantLowAssistant : MonoBehaviour
{
    public MutantLowMovement moveScript;
    public GameObject hitboxHand;
    public GameObject hitboxBite;
    public AudioSource attackSound;
    /// <summary>
    /// Each of these must be followed by its Off method, or the hitbox stays active.
    /// </summary>
    public void AttackHand()
    {
        hitboxHand.SetActive(true);
    }
    public void AttackHandOff()
    {
       hitboxHand.SetActive(false);
        moveScript.anim.SetBool("attack", false);
        moveScript.anim.SetBool("walk", true);
        moveScript.onfight = true;
    }
    public void AttackBite()
    {
        hitboxBite.SetActive(true);
    }
    public void AttackBiteOff()
    {
        hitboxBite.SetActive(false);
        moveScript.anim.SetBool("bait", false);
        moveScript.anim.SetBool("walk", true);
        moveScript.onfight = true;
    }
    public void AttackSfx()
    {
        attackSound.Play();
    }
}
