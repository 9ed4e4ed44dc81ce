/*
 * Starts a low mutant's attack when a Player-tagged collider stays in this trigger, after the
 * intro and while canAttack holds. It stops pacing, picks a hand or bite animation at even odds,
 * schedules ResetAttack, and deactivates this sensor until then.
 */
using UnityEngine;

public class MutantLowSensor : MonoBehaviour
{
    public MutantLowMovement moveScript;
    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            if (moveScript.canAttack)
            {
                if (!moveScript.OnIntro)
                {
                    moveScript.canAttack = false;
                    moveScript.onfight = false;
                    // Range(0, 100) returns 0 to 99, so below 50 and 50 or above each cover 50
                    // values.
                    int randomInt = UnityEngine.Random.Range(0, 100);
                    if (randomInt < 50)
                    {
                        moveScript.anim.SetBool("attack", true);
                    }
                    if (randomInt >= 50)
                    {
                        moveScript.anim.SetBool("bait", true);
                    }
                    moveScript.Invoke("ResetAttack", moveScript.timeResetAttack);
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
