/*
 * Runs the boss death sequence only once. It resets the boss for the last battle, passes the fight
 * model's z position to the end manager's stage2end, and then activates it.
 */
using UnityEngine;

public class SheBotDead : MonoBehaviour
{
    public GameObject bossModelFight;
    public Stage2BossPartB bossScript;

    public GameObject endManagger;

    bool dead;

    public void BossDead()
    {
        if (!dead)
        {
            bossScript.ResetAllForLastBattle();

            endManagger.GetComponent<stage2end>().bossStartPos = new Vector3(0, 0, bossModelFight.transform.position.z);
            endManagger.SetActive(true);
            dead = true;
        }
        
    }
}
