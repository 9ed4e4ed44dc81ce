/*
 * Sequences a three-stage sub-boss fight. Five seconds after start it releases the first striker.
 * During the bomb jet phase, each striker that reaches 0 HP is removed and the next one released.
 * Once the bomb jet is at 0 HP, a timer waits transitionTimeToTorret before the turret is switched
 * on. In the turret phase a second timer waits transitionTimeToWall after the turret dies, then
 * enables the TorretaSubBoss component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class SubBossOneOne : MonoBehaviour
{
    [Header("Bombjet Settings -----------")]
    public bool bombJetFight;
    public Health bombjetHealth;
    public List<GameObject> enemiesDropByOne;
    public Health StrikerhpScript;
    bool enemyFighting;
    public float transitionTimeToTorret;
    private float elapsedtransitionTorret;
    bool noMoreStrikers;
    [Header("Torreta Settings -----------")]
    public bool torretaFight;
    public GameObject Torreta;
    public Health torretaHealth;
    public float transitionTimeToWall;
    private float elapsedtransitionWall;
    [Header("Sub boss Settings -----------")]
    public TorretaSubBoss subBoss;
    public bool subbossFight;
    // Start is called before the first frame update
    void Start()
    {
        Invoke("DropEnemy", 5f);
    }

    // Update is called once per frame
    void Update()
    {
        if (bombJetFight)
        {
            if (bombjetHealth.CurrentHp <= 0f)
            {
                // The timer advances only while the jet is dead. For example, with a 3-second
                // transition it accumulates frame times until it reaches 3, then changes phase.
                elapsedtransitionTorret += Time.deltaTime;

                if (elapsedtransitionTorret >= transitionTimeToTorret)
                {
                    Torreta.GetComponent<TorretaAim>().towerOn = true;
                    bombJetFight = false;
                    torretaFight = true;
                }
            }

            // Strikers are replaced only during the bomb jet phase; after torretaFight begins, a
            // striker's death no longer releases the next.
            if (enemyFighting && StrikerhpScript.CurrentHp <= 0f)
            {
                enemyFighting = false;
                enemiesDropByOne.Remove(enemiesDropByOne[0]);
                DropEnemy();
            }
        }
        if (torretaFight)
        {
            if (torretaHealth.CurrentHp <= 0f)
            {
                elapsedtransitionWall += Time.deltaTime;

                if (elapsedtransitionWall >= transitionTimeToWall)
                {
                    subBoss.enabled = true;
                    torretaFight = false;
                }
            }
        }
        
        
    }

    public void DropEnemy()
    {
        if(!noMoreStrikers)
        {
            if (enemiesDropByOne.Count > 0 && !enemyFighting)
            {
                enemiesDropByOne[0].transform.parent = null;
                StrikerhpScript = enemiesDropByOne[0].GetComponent<Health>();
                enemiesDropByOne[0].SetActive(true);
                enemyFighting = true;
            }
            // Once the list is empty, noMoreStrikers makes any later DropEnemy call do nothing.
            if (enemiesDropByOne.Count <= 0)
            {
                noMoreStrikers = true;
            }
        }
       
    }

}
