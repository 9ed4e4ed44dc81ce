/*
 * OpenHitbox enables the roach's attack collider and sets the Reset animator bool; CloseHitbox
 * disables it, clears onAttack, and after delay seconds Reseting clears Reset and
 * moveScript.reset, letting RoachMovement look for players again.
 */
using UnityEngine;

public class RoachAttackAnim : MonoBehaviour
{
    public RoachMovement moveScript;
    public float delay;

    public void OpenHitbox()
    {
        moveScript.bcAttack.enabled = true;
        moveScript.anim.SetBool("Reset", true);
    }

    public void CloseHitbox()
    {
        moveScript.bcAttack.enabled = false;
        moveScript.onAttack = false;
        Invoke("Reseting", delay);
    }

    void Reseting()
    {
        moveScript.anim.SetBool("Reset", false);
        moveScript.reset = false;
    }
}
