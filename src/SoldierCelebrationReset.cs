/*
 * Exposes public methods that pass calls on to a SoldierMovement and a SoldierSounds. ResetCel
 * ends a celebration unless the movement type is "Bazooka", in which case it calls BazookaFixed
 * instead.
 */
using UnityEngine;

public class SoldierCelebrationReset : MonoBehaviour
{
    public SoldierMovement moveScript;
    public SoldierSounds soundScript;

    public void ResetCel()
    {

        if(moveScript.typeOfMovement != "Bazooka")
        {
            moveScript.onCelebration = false;
            moveScript.anim.SetBool("Taunt", false);
            // Sets celebrationTime to 1 when the celebration ends.
            moveScript.celebrationTime = 1;
        }

        if (moveScript.typeOfMovement == "Bazooka")
        {
            moveScript.BazookaFixed();
        }


    }

    public void LaughSoldier()
    {
        soundScript.TauntVoiceSound();
    }

    public void GrenadeThrow()
    {
        moveScript.SpawnGrenade();
    }

    public void GrenadeEscape()
    {
        moveScript.GrenadeReset();
    }


}
