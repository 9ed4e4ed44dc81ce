/*
 * Drives a subway train that travels to goal, jumps back to restartPos and reruns through
 * StartTrain until currentRuns reaches maxRuns; nothing in this class starts the first run. In
 * each run, the next wave list is activated when the train's X passes 40, and the fifth list
 * schedules Finish, which turns on polling of allEnemies. When that list empties, the camera is
 * released and this object is deactivated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TrainSubway : MonoBehaviour
{
    [Header("Train Settings -----------")]
    public float speed;
    public bool go;
    public Vector3 goal;
    public AudioSource trainSound;
    public float startMoveTime;
    public CamPlataforma camScript;
    public float timeShake;
    public Vector3 restartPos;
    public bool endedFight;
    public int currentRuns;
    public int maxRuns;
    public float LoopTime;
   
    [Header("Enemies Settings -----------")]
    public List<GameObject> waveEnemies;
    public List<GameObject> waveEnemies2;
    public List<GameObject> waveEnemies3;
    public List<GameObject> waveEnemies4;
    public List<GameObject> waveEnemies5;
    public int currentWave;
    public int currentEnemiesAlive;

    //Start Train start Faster
    private bool startCheck;

    //Train spawner
    private bool spawnedWave;
    public bool checkEnemiesStats;

    public List<GameObject> allEnemies;

    private void Update()
    {
        if (go)
        {
            //Train speed
            transform.position = Vector3.MoveTowards(transform.position, goal, speed * Time.deltaTime);
            //When train ended
            if(transform.position == goal)
            {
                trainSound.Stop();
                transform.position = restartPos;
                go = false;
                currentRuns++;
                // Example: with maxRuns 3, the train restarts after the first and second runs and
                // stops after the third.
                if(currentRuns < maxRuns)
                {
                    StartCoroutine("StartTrain", LoopTime);
                }
            }
            // spawnedWave limits spawning to one wave per run.
            if (transform.position.x > 40 && !spawnedWave)
            {
                spawnedWave = true;
                SpawnEnemies(currentWave);
            }

        }
        
        if (checkEnemiesStats)
        {
            EnemyManagger();
        }
        
    }

    public IEnumerator StartTrain()
    {
        if (!startCheck)
        {
            startCheck = true;
        }
        trainSound.Play();
        yield return new WaitForSeconds(startMoveTime);
        go = true;
        // Clearing spawnedWave together with go allows exactly one wave to spawn in the coming
        // run.
        spawnedWave = false;
        yield return new WaitForSeconds(timeShake);
        camScript.camBigShake();
    }

    private void SpawnEnemies(int waveNum)
    {
        if (waveNum == 0)
        {  
            foreach (GameObject o in waveEnemies)
            {
                o.SetActive(true);
            }
            currentWave++;
             
        }
        if (waveNum == 1)
        {
            foreach (GameObject a in waveEnemies2)
            {
                a.SetActive(true);
            }
            currentWave++;
            
        }
        if (waveNum == 2)
        {
            foreach (GameObject b in waveEnemies3)
            {
                b.SetActive(true);
            }
            currentWave++;
            
        }
        if (waveNum == 3)
        {
            foreach (GameObject c in waveEnemies4)
            {
                c.SetActive(true);
            }
            currentWave++;
            
        }
        // Wave 4 does not advance currentWave, so any later run that crosses X 40 activates this
        // list again and schedules another Finish.
        if (waveNum == 4)
        {
            foreach (GameObject c in waveEnemies5)
            {
                c.SetActive(true);
            } 
            Invoke("Finish", 2);
        }
    }

    void EnemyManagger()
    {
        // If allEnemies is empty on entry, the loop body does not run, so the release only happens
        // in the frame an entry is removed and the list becomes empty.
        for (int i = 0; i < allEnemies.Count; i++)
        {
            if (!allEnemies[i].activeInHierarchy)
            {
                allEnemies.Remove(allEnemies[i]);
               
            }
            if (allEnemies.Count == 0)
            {
                camScript.StaticWave = false;
                camScript.underControl = false;
                // Deactivating this object stops Update, and with it this polling.
                gameObject.SetActive(false);
            }
        }
    }

    void Finish()
    {

        checkEnemiesStats = true;
    }
}
