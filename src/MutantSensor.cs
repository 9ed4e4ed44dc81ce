/*
 * Trigger that starts the fat mutant's attack while a Player-tagged collider stays inside, outside
 * the intro, and only when canAttack is set.
 */
using UnityEngine;

public class MutantSensor : MonoBehaviour
{
    public MutantFatMovement moveScript;
    private void OnTriggerStay(Collider other)
    {
        if(other.tag == "Player" && moveScript.canAttack && !moveScript.OnIntro)
        {
            // canAttack is cleared first, so later physics steps ignore the overlap until
            // ResetAttack runs after timeResetAttack seconds; HitboxOff in MutantAssistant clears
            // the attack bool.
            moveScript.canAttack = false;
            moveScript.anim.SetBool("attack", true);
            moveScript.Invoke("ResetAttack", moveScript.timeResetAttack);
        }
    }
}
