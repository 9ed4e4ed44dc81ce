/*
 * A camera-sensor trigger for the bike stage with two modes. Normally it activates and detaches
 * the base enemies. It adds the two-player list when more than one object tagged Player is found,
 * adds the hard list on difficulty 1, and then disables itself. With sensorForTextMines set, it
 * only asks MinesCounter to show its on-screen text and then disables itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class BikeStageSpawnWave : MonoBehaviour
{
    public List<GameObject> enemiesForSpawn;
    /// <summary>
    /// Replaced with a fresh scene search on each trigger, so whatever the inspector held is
    /// discarded.
    /// </summary>
    public List<GameObject> CurrentPlayers = new List<GameObject>();
    public List<GameObject> enemiesHard;
    public List<GameObject> enemies2p;
    public bool sensorForTextMines;
    public MinesCounter minesCounterScript;
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "SensorCam")
        {
            if (!sensorForTextMines)
            {
                if (enemiesForSpawn.Count > 0) //check enemies
                {
                    foreach (GameObject enemy in enemiesForSpawn)
                    {
                        enemy.SetActive(true);
                        enemy.transform.parent = null;
                    }
                }
                CurrentPlayers = new List<GameObject>();
                // FindGameObjectsWithTag returns only active objects, so a player whose object is
                // inactive at this moment is not counted.
                CurrentPlayers.AddRange(GameObject.FindGameObjectsWithTag("Player"));
                if (CurrentPlayers.Count > 1)
                {
                    if (enemies2p.Count > 0)
                    {
                        foreach (GameObject enemy in enemies2p)
                        {
                            enemy.SetActive(true);
                            enemy.transform.parent = null;
                        }
                    }
                }
                if (SettingsGamemanagger.Instance.gameDifficulty == 1)
                {
                    if (enemiesHard.Count > 0)
                    {
                        foreach (GameObject enemyHard in enemiesHard)
                        {
                            enemyHard.SetActive(true);
                            enemyHard.transform.parent = null;
                        }
                    }
                }
                this.gameObject.SetActive(false);
            }

            // sensorForTextMines does not change between the two checks, so only one branch runs,
            // and either way the trigger fires once.
            if (sensorForTextMines)
            {
                minesCounterScript.TextOnScreen();
                this.gameObject.SetActive(false);
            }
        }
        
       
    }
}
