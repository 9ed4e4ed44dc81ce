/*
 * The first CellDeath call passes the death type to moveScript.DestroyBall and disables hpScript;
 * the dead flag makes later calls do nothing.
 */
using UnityEngine;

public class FleshHeadHurtbox : MonoBehaviour
{
    public FleshHeadFIght moveScript;
    public Health hpScript;
    public bool dead;

    public void CellDeath(string typeOfDeath)
    {
        if (!dead)
        {
            dead = true;
            moveScript.DestroyBall(typeOfDeath);
            hpScript.enabled = false;
        }
    }
}
