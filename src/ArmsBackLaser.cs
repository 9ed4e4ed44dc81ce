/*
 * Clears the animator's Shoot flag when an animation event calls ResetAttack.
 */
using UnityEngine;

public class ArmsBackLaser : MonoBehaviour
{
    public Animator anim;

    public void ResetAttack() // animation event
    {
        anim.SetBool("Shoot", false);
    }

}
