/*
 * Spawns pooled asteroid objects one at a time on a repeating random timer. ShootFromLow waits
 * currentTime seconds. It places the next object from AsteroidsObj at a random x inside the
 * current lane's minX/maxX range, with a z that depends on the lane, and gives its
 * AsteroidMovement a lane-dependent horizontal speed before activating it. It then draws a new
 * delay, advances the lane and object indices with wraparound, and starts itself again. Once
 * stopFight is true, the next run ends the chain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AsteroidsMaster : MonoBehaviour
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
    public int currentProjectile;
    public List<GameObject> AsteroidsObj;
    /// <summary>
    /// Enabling starts the chain, and the first wait uses whatever currentTime already holds.
    /// </summary>
    private void OnEnable()
    {
        StartCoroutine("ShootFromLow");
    }
    IEnumerator ShootFromLow()
    {
        // When stopFight is true the coroutine exits without restarting itself, which ends the
        // spawning loop.
        if (!stopFight)
        {
            yield return new WaitForSeconds(currentTime);
            //set the random data
            currentX = Random.Range(minX[currentBullet], maxX[currentBullet]);
            // Only lanes 0, 1 and 2 set z; any other lane keeps the z left by the previous
            // asteroid.
            if (currentBullet == 0)
            {
                currentZ = .35f;
            }
            if (currentBullet == 1)
            {
                currentZ = 0f;
            }
            if (currentBullet == 2)
            {
                currentZ = .35f;
            }
            //transform the cell
            Vector3 newPosCell = new Vector3(currentX, currentY, currentZ);
            AsteroidsObj[currentProjectile].transform.position = newPosCell;
            // Lane 0 drifts right (0 to 1.5), lane 1 either way (-1.5 to 1.5) and lane 2 left
            // (-1.5 to 0).
            if (currentBullet == 0)
            {
                AsteroidsObj[currentProjectile].GetComponent<AsteroidMovement>().currentSpeedX = Random.Range(0f, 1.5f);
            }
            if (currentBullet == 1)
            {
                AsteroidsObj[currentProjectile].GetComponent<AsteroidMovement>().currentSpeedX = Random.Range(-1.5f, 1.5f);
            }
            if (currentBullet == 2)
            {
                AsteroidsObj[currentProjectile].GetComponent<AsteroidMovement>().currentSpeedX = Random.Range(-1.5f, 0f);
            }
            AsteroidsObj[currentProjectile].SetActive(true);
            //setting the next bullet in List
            currentTime = Random.Range(minTime, maxTime);
            // The index is incremented and then wrapped: with three lanes it goes 0, 1, 2, then 3
            // is reset to 0.
            if (currentBullet < minX.Count)
            {
                currentBullet += 1;
            }
            if (currentBullet >= minX.Count)
            {
                currentBullet = 0;
            }
            // The pool index wraps the same way, so objects are reused in order and an object
            // still active is repositioned when its turn comes again.
            if (currentProjectile < AsteroidsObj.Count)
            {
                currentProjectile += 1;
            }
            if (currentProjectile >= AsteroidsObj.Count)
            {
                currentProjectile = 0;
            }
            // Each asteroid starts a new coroutine instead of looping inside this one; the string
            // name matches the one used in OnEnable.
            StartCoroutine("ShootFromLow");
        }
    }
}
