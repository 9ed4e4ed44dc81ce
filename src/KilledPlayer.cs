/*
 * Makes a soldier celebrate when Celebrate is set. Non-melee soldiers play a random taunt
 * animation and halt their SoldierMovement for celebrationSeconds. Melee soldiers only get the
 * celebrating flag set on their MeleeSoldierMovement.
 */
using UnityEngine;

public class KilledPlayer : MonoBehaviour
{
    public bool Celebrate;
    public Animator anim;
    public int numCelebrateAnimations;
    public float celebrationSeconds;
    public string typeChar;
    public void SoldierCelebrate()
    {
        if (Celebrate)
        {
            if (typeChar != "Melee")
            {
                // The int overload of Random.Range excludes its maximum, so numCelebrateAnimations
                // = 3 gives a TauntNumber of 0, 1 or 2.
                int randomCel = UnityEngine.Random.Range(0, numCelebrateAnimations);
                anim.SetInteger("TauntNumber", randomCel);
                anim.SetBool("Taunt", true);
                SoldierMovement movementScript = GetComponent<SoldierMovement>();
                // The soldier may have no SoldierMovement, so the null check lets the taunt play
                // without the movement changes.
                if (movementScript != null)
                {
                    movementScript.moveSpeed = 0;
                    movementScript.onCelebration = true;
                    movementScript.celebrationTime = celebrationSeconds;
                    if (movementScript.typeOfMovement != "Bazooka")
                    {
                        movementScript.ignorePlayer = true;
                    }
                }
            }
            if(typeChar == "Melee")
            {
                // This GetComponent has no null check, so a Melee soldier needs a
                // MeleeSoldierMovement on the same object.
                GetComponent<MeleeSoldierMovement>().celebrating = true;
            }
        }
    }
}
