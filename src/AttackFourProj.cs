/*
 * Relays animation events to the boss script. While shootEnergyBalls is set, each energy-ball
 * event fires one shot and counts it. Other events fire a sniper shot or clear the Shoot and taunt
 * flags.
 */
using UnityEngine;

public class AttackFourProj : MonoBehaviour
{
    public Stage2BossPartB bossScript;

    public int currentShots;
    public bool shootEnergyBalls;
    public bool shootSniper;

   

    public void ShootEnegyBall() // animation event
    {
        if (shootEnergyBalls)
        {
            currentShots++;
            bossScript.ShootEnegyBall();

            // Starting from 0, the third shot brings the count to 3, so three energy balls fire
            // before Shoot is cleared and further events are ignored.
            if(currentShots > 2)
            {
                bossScript.anim.SetBool("Shoot", false);
                shootEnergyBalls = false;
            }
        }

        
    }

    public void AttackOff()
    {
        bossScript.anim.SetBool("Shoot", false);
    }

    public void ShootSniper()
    {
        
        bossScript.ShootSniperShoot();
        print("SHOT SNIPER");
    }

    public void TauntOff() // animation event
    {
        bossScript.anim.SetBool("taunt", false);
    }
}
