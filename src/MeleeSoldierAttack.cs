/*
 * Receives animation events from a melee soldier. It toggles the attack hitbox object and forwards
 * the ground attack to MeleeSoldierMovement.
 */
using UnityEngine;

public class MeleeSoldierAttack : MonoBehaviour
{
    public SoldierMovement moveScript;
    public GameObject theHitbox;

    public MeleeSoldierMovement movingScriptNew;

    public void hitBoxOn()
    {
       theHitbox.SetActive(true);
    }

    public void hitBoxOff()
    {
        theHitbox.SetActive(false);
    }

    public void ResetTaunt()
    {
    }

    public void AttackOnGround()
    {
        movingScriptNew.AttackGround();
    }
}
