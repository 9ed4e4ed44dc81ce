/*
 * Animation event handlers that switch the fat mutant's damage hitbox and attack sound on and off.
 */
using UnityEngine;

public class MutantAssistant : MonoBehaviour
{
    public MutantFatMovement moveScript;
    public Animator anim;
    public GameObject hitboxDmg;
    public AudioSource attackSound;
    public void HitboxOn()
    {
        // A dead mutant's attack animation arms nothing and stays silent.
        if (!moveScript.isDead)
        {
            hitboxDmg.SetActive(true);
            attackSound.Play();
        }        
    }
    public void HitboxOff()
    {
        // Clearing attack ends the attack state that MutantSensor started.
        anim.SetBool("attack", false);
        hitboxDmg.SetActive(false);
    }
}
