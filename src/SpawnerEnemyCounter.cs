/*
 * Polls the wave's enemies once a second, starting after 3 seconds, and counts those that are
 * active with HP above 0. Once none remain, it releases the camera by clearing StaticWave and
 * underControl and destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnerEnemyCounter : MonoBehaviour
{     
    public CamPlataforma camScript;
    public List<GameObject> waveEnemies;
    public int activeEnemies;
    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating("CountEnemies", 3, 1);
    }

    void CountEnemies()
    {
        activeEnemies = 0;
        for (int i = 0; i < waveEnemies.Count; i++)
        {
            if (waveEnemies[i].activeInHierarchy && waveEnemies[i].GetComponent<Health>().CurrentHp > 0)
            {
                activeEnemies++;
            }
        }

        if (activeEnemies < 1)
        {
            CancelInvoke("CountEnemies");
            camScript.StaticWave = false;
            camScript.underControl = false;
            Destroy(gameObject);
        }
    }
   
}
