/*
 * Sends enemies into the fight one at a time. Start releases the first, and each frame Update
 * waits for the current enemy's Health to reach 0 before removing it from the list and releasing
 * the next. The component disables itself when the list runs out, or earlier through BossCheck
 * once the named boss is beaten.
 */
using System.Collections.Generic;
using UnityEngine;

public class DropOneByOne : MonoBehaviour
{
    public List<GameObject> enemiesDropByOne;
    public Health hpScript;
    bool enemyFighting;

    [Header("Boss Settings -----------")]
    public GameObject boss;
    public string bossName;
    public ShootingMassiveController jetPatrolScript;
    public Health bossHp;
    public Health boss2hp;

    void Start()
    {
        DropEnemy();

        
    }
    private void Update()
    {
        BossCheck();

        // enemyFighting is cleared before calling DropEnemy, because DropEnemy only releases an
        // enemy while no other is fighting.
        if(enemyFighting && hpScript.CurrentHp <= 0f)
        {
            enemyFighting = false;
            enemiesDropByOne.Remove(enemiesDropByOne[0]);
            DropEnemy();
        }
    }
    public void DropEnemy()
    {
        if (enemiesDropByOne.Count > 0 && !enemyFighting)
        {
            enemiesDropByOne[0].transform.parent = null;
            // Keeps the released enemy's Health so Update can tell when this particular enemy is
            // dead.
            hpScript = enemiesDropByOne[0].GetComponent<Health>();
            enemiesDropByOne[0].SetActive(true);
            enemyFighting = true;
        }
        // Checked after the release attempt, so once the last enemy is removed the same call
        // disables the component.
        if (enemiesDropByOne.Count < 1)
        {
            this.enabled = false;
        }
        
    }

    void BossCheck()
    {
        if(bossName == "JetPatrol")
        {
            if(jetPatrolScript.activeShips < 1)
            {
                this.enabled = false;
            }
        }
        if(bossName == "TankLvl1")
        {
            // On difficulty 1 both tank bosses must reach 0 HP; on difficulty 0 only the first
            // tank's HP counts.
            if (SettingsGamemanagger.Instance.gameDifficulty == 1 && bossHp.CurrentHp <= 0f && boss2hp.CurrentHp <= 0f)
            {
                this.enabled = false;
            }
            if (SettingsGamemanagger.Instance.gameDifficulty == 0 && bossHp.CurrentHp <= 0f)
            {
                this.enabled = false;
            }
        }
    }
}
