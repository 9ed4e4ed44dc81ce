/*
 * Spawns pooled flesh heads in an endless cycle of rounds. Each round waits currentTime, then
 * places a pooled object at a random x within the current lane's minX–maxX range at fixed y and z.
 * It gives the object a sideways drift that depends on the lane, rerolls the wait and moves on to
 * the next lane, wrapping back to 0. Setting stopFight ends the chain when the next round starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CellFleshMaster : MonoBehaviour
{
    public List<float> minX;
    public List<float> maxX;
    public int currentBullet;

    public float currentX;
    public float currentY;
    public float currentZ;
    public string cellTag;

    public float minTime;
    public float maxTime;
    public float currentTime;
    public bool stopFight;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("ShootFromLow");
    }

    IEnumerator ShootFromLow()
    {
        if(!stopFight)
        {
            yield return new WaitForSeconds(currentTime);
            // minX and maxX are parallel lists, and currentBullet indexes both.
            currentX = Random.Range(minX[currentBullet], maxX[currentBullet]);
            GameObject shot = ObjectPooler.SharedInstance.GetPooledObject(cellTag);
            if (shot != null)
            {
                Vector3 pos = new Vector3(currentX, currentY, currentZ);
                shot.transform.position = pos;
                // Lane 0 drifts right by 0 to 1.5, lane 1 drifts either way, and lane 2 drifts
                // left. Any other lane keeps the drift the object already had.
                if (currentBullet == 0)
                {
                    shot.GetComponent<FleshHeadFIght>().currentSpeedX = Random.Range(0, 1.5f);
                }
                if (currentBullet == 1)
                {
                    shot.GetComponent<FleshHeadFIght>().currentSpeedX = Random.Range(-1.5f, 1.5f);
                }
                if (currentBullet == 2)
                {
                    shot.GetComponent<FleshHeadFIght>().currentSpeedX = Random.Range(-1.5f, 0f);
                }


                shot.SetActive(true);
            }
            currentTime = Random.Range(minTime, maxTime);
            // With three lanes the index runs 0, 1, 2, 0. The first check increments it, and the
            // second wraps it once it reaches the count.
            if (currentBullet < minX.Count)
            {
                currentBullet += 1;
            }
            if (currentBullet >= minX.Count)
            {
                currentBullet = 0;
            }
            // Each round starts a fresh coroutine instead of looping. stopFight is checked before
            // the wait, so a round already waiting still fires.
            StartCoroutine("ShootFromLow");
        }
    }
}
