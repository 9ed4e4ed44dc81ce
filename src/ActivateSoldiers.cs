/*
 * A level trigger that releases preplaced enemies when an object tagged "SensorCam" enters it. In
 * scrolling mode, OnTriggerEnter detaches and activates the base list, then the hard-mode list and
 * the co-op list when they apply, and then switches this trigger off. In static-camera mode it
 * sends the camera to camTargetPos and registers itself as that SensorCam's spawnerInfoReceiver.
 * It also shows the enemy counter and can start the train. SetEnemies is public and does the same
 * spawning plus the drop holder and named special actions, then disables this trigger.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ActivateSoldiers : MonoBehaviour
{
    [Header("General Settings -----------")]
    public CamPlataforma cameraScript;
    public List<GameObject> enemies;
    public List<GameObject> enemiesTwoPlayers;
    public List<GameObject> enemiesHardMode;
    public bool enableHardMode;
    public bool enableCoopMode;
    [Header("Static Cam Settings -----------")]
    public bool staticCam;
    public Transform camTargetPos;
    public float speedForCam;
    public string specialAction;
    public List<GameObject> specialEnemy;
    public GameObject enemyCounterAssist;
    [Header("Strikers Settings -----------")]
    public bool dropOneByOne;
    public GameObject dropScripsHolder;
    public bool dropOnSinglePlayer;
    [Header("Train st7 Settings -----------")]
    public bool spawnTrain;
    public TrainSubway trainScript;


    private void OnTriggerEnter(Collider other)
    {
        if(staticCam == false)
        {
            if (other.tag == "SensorCam")
            {
                foreach (GameObject enemie in enemies)
                {
                    // Unparenting first keeps the enemy from being switched off or carried along
                    // when this trigger deactivates its own object below.
                    enemie.transform.parent = null;
                    enemie.SetActive(true);
                }
                // Hard-mode extras spawn only when difficulty is exactly 1 and the flag is set;
                // any other difficulty value skips them.
                if (SettingsGamemanagger.Instance.gameDifficulty == 1 && enableHardMode == true)
                {
                    foreach (GameObject enemie in enemiesHardMode)
                    {
                        enemie.transform.parent = null;
                        enemie.SetActive(true);
                    }
                }

                if (enableCoopMode) //saber si el modo coop esta activado, directamente el gameobject or si esta encendido el script
                {
                    // Two or more entries in the camera's CurrentPlayers counts as co-op; with a
                    // single player no extra enemies appear.
                    if (cameraScript.CurrentPlayers.Count > 1) //si hay dos jugadores
                    {
                        foreach (GameObject enemie in enemiesTwoPlayers)
                        {
                            enemie.transform.parent = null;
                            enemie.SetActive(true);
                        }
                    }
                }
                // Deactivating the trigger object makes this spawn happen only once.
                this.gameObject.SetActive(false);

            }
        }
        // The scrolling branch never changes staticCam, so only one of the two branches can run
        // for a given contact.
        if(staticCam)
        {
            if (other.tag == "SensorCam")
            {
                // Hands the camera its destination and speed; registering this spawner on the
                // sensor lets that sensor reach back to it.
                other.GetComponent<SensorCam>().MoveCamera(camTargetPos, speedForCam);
                other.GetComponent<SensorCam>().spawnerInfoReceiver = this;

                enemyCounterAssist.transform.parent = null;
                enemyCounterAssist.SetActive(true);
                
                if(spawnTrain)
                {
                    trainScript.gameObject.SetActive(true);
                    trainScript.StartCoroutine("StartTrain");
                }        
                return;      
            }
            
        }
    }

    /// <summary>
    /// Spawns everything this trigger owns in one call: base enemies, hard-mode and co-op extras,
    /// the drop holder, and the action named by specialAction. It ends by deactivating the trigger.
    /// </summary>
    public void SetEnemies()
    {
        if(enemies.Count > 0)
        {
            foreach (GameObject enemie in enemies)
            {
                enemie.transform.parent = null;
                enemie.SetActive(true);

            }
        }
        

        if (SettingsGamemanagger.Instance.gameDifficulty == 1 && enableHardMode == true)
        {
            foreach (GameObject enemie in enemiesHardMode)
            {
                enemie.transform.parent = null;
                enemie.SetActive(true);
            }
        }

        if (enableCoopMode) //saber si el modo coop esta activado, directamente el gameobject or si esta encendido el script
        {
            if (cameraScript.CurrentPlayers.Count > 1) //si hay dos jugadores
            {
                foreach (GameObject enemie in enemiesTwoPlayers)
                {
                    enemie.transform.parent = null;
                    enemie.SetActive(true);
                }
            }
        }
        
        if(dropOneByOne)
        {
            // The drop holder runs with two or more players, any difficulty above 0, or
            // dropOnSinglePlayer. For example, one player on difficulty 0 with the flag false gets
            // no drops.
            if(cameraScript.CurrentPlayers.Count > 1 || SettingsGamemanagger.Instance.gameDifficulty >0 || dropOnSinglePlayer)
            {
                dropScripsHolder.transform.parent = null;
                dropScripsHolder.SetActive(true);
            }
        }

        // TankLevel1 touches only specialEnemy[0], so the list needs at least one entry: that tank
        // is detached, its shield turned off and its shooting enabled.
        if(specialAction == "TankLevel1")
        {
            specialEnemy[0].transform.parent = null;
            specialEnemy[0].GetComponent<Health>().shieldOn = false;
            specialEnemy[0].GetComponent<StaticTankShoot>().attack = true;
        }

        if(specialAction == "FireOn")
        {
            for (int i = 0; i < specialEnemy.Count; i++)
            {
                // Entries without a ParticleSystem are skipped instead of throwing.
                ParticleSystem particss = specialEnemy[i].GetComponent<ParticleSystem>();

                if(particss != null)
                {
                    particss.Play();
                }
            }
        }

        // ClearCamera destroys each listed object outright rather than just deactivating it.
        if(specialAction == "ClearCamera")
        {
            foreach (GameObject enemy in specialEnemy)
            {
                Destroy(enemy);
            }
        }

        this.gameObject.SetActive(false);
    }

}
