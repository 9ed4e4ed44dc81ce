/*
 * Polls every timeCheck seconds until every boss in the list is inactive, recording each one once
 * in defeatedBosses. When the counts match, it stops polling and after timeToResetCam releases the
 * camera from manual control and static-wave mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class CheckEnemiesStaticCams : MonoBehaviour
{
    public CamPlataforma camScript;
    public List<GameObject> bosses;
    public int bossesCount;
    public List<GameObject> defeatedBosses;
    public float timeToResetCam;
    public float timeCheck;

    private void Start()
    {
        InvokeRepeating("CheckStats", timeCheck, timeCheck);
    }

    void CheckStats()
    {
        for (int i = 0; i < bosses.Count; i++)
        {
            // The Contains check keeps a boss from being added twice, so the count comparison
            // below stays exact.
            if (bosses[i].activeInHierarchy == false && defeatedBosses.Contains(bosses[i]) == false)
            {
                defeatedBosses.Add(bosses[i]);
            }
        }

        // If both lists are empty this matches on the first check and the camera reset is
        // scheduled at once.
        if (defeatedBosses.Count == bosses.Count)
        {
            Invoke("ResetCamValues", timeToResetCam);
            CancelInvoke("CheckStats");
        }
        print("checking stats");
    }

    void ResetCamValues()
    {
        camScript.underControl = false;
        camScript.StaticWave = false;
    }
}
