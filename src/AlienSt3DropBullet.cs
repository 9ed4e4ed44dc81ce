/*
 * Spawns pre-placed bullet GameObjects at one spawner point in timed waves for several boss
 * phases. Three pools (FpsBullets, roof1Bullets, PunishBullets) each have a cursor that only moves
 * forward, so each call uses fresh entries and each list must hold enough entries for every call
 * in the fight. The loop pool instead switches between two fixed halves using firstWave. Bullets
 * are unparented before use, so they keep their world position when this object moves. The wave
 * methods are coroutines and must be started with StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AlienSt3DropBullet : MonoBehaviour
{
    [Header("General Settings -----------")]
    public Transform spawnerPoint;

    [Header("Fps1 Settings -----------")]
    public List<GameObject> FpsBullets;
    /// <summary>
    /// Index of the next FpsBullets entry. DropFps1Bullet adds one per call and this class never
    /// resets it.
    /// </summary>
    public int currentFpsBullet;


    [Header("Roof1 Settings -----------")]
    public List<GameObject> roof1Bullets;
    /// <summary>
    /// Cursor shared by Drop2dBullets, which takes six entries, and Drop2dBulletsLast, which takes
    /// five. For example, one run of each starting from 0 leaves it at 11.
    /// </summary>
    public int currentRoof1Bullet;

    [Header("Punish Settings -----------")]
    public List<GameObject> PunishBullets;
    /// <summary>
    /// Next PunishBullets entry. Each DropPunishBullets run takes six.
    /// </summary>
    public int currentPunishBullet;

    [Header("Final Loop Settings -----------")]
    public List<GameObject> loopBullets;
    /// <summary>
    /// Picks which half of loopBullets the next Drop2dBulletsLoop uses: true uses indices 0 to 5,
    /// false uses 6 to 11.
    /// </summary>
    public bool firstWave;


    /// <summary>
    /// Loop bullets are detached once here because Drop2dBulletsLoop, unlike the other waves, does
    /// no unparenting of its own.
    /// </summary>
    private void Start()
    {
        foreach (GameObject b in loopBullets)
        {
            b.transform.parent = null;
        }
    }

    public void DropFps1Bullet()
    {
        // Detaching first means the position set next is a world placement that stays put when
        // this object later moves.
        FpsBullets[currentFpsBullet].transform.parent = null;
        FpsBullets[currentFpsBullet].transform.position = spawnerPoint.position;
        FpsBullets[currentFpsBullet].SetActive(true);
        currentFpsBullet++;
    }

    /// <summary>
    /// Six bullets: the pool is detached, then after 0.1 s the first bullet is placed, then one
    /// more every 0.3 s. The last bullet therefore appears 0.1 + 5 × 0.3 = 1.6 s after the start.
    /// </summary>
    public IEnumerator Drop2dBullets()
    {
        // Entries used by earlier waves are unparented again as well. Objects that are already
        // detached simply stay detached.
        foreach (GameObject b in roof1Bullets)
        {
            b.transform.parent = null;
        }

        yield return new WaitForSeconds(0.1f);

        roof1Bullets[currentRoof1Bullet].transform.position = spawnerPoint.position;
        roof1Bullets[currentRoof1Bullet].SetActive(true);
        currentRoof1Bullet++;

        yield return new WaitForSeconds(0.3f);

        roof1Bullets[currentRoof1Bullet].transform.position = spawnerPoint.position;
        roof1Bullets[currentRoof1Bullet].SetActive(true);
        currentRoof1Bullet++;

        yield return new WaitForSeconds(0.3f);

        roof1Bullets[currentRoof1Bullet].transform.position = spawnerPoint.position;
        roof1Bullets[currentRoof1Bullet].SetActive(true);
        currentRoof1Bullet++;

        yield return new WaitForSeconds(0.3f);

        roof1Bullets[currentRoof1Bullet].transform.position = spawnerPoint.position;
        roof1Bullets[currentRoof1Bullet].SetActive(true);
        currentRoof1Bullet++;

        yield return new WaitForSeconds(0.3f);

        roof1Bullets[currentRoof1Bullet].transform.position = spawnerPoint.position;
        roof1Bullets[currentRoof1Bullet].SetActive(true);
        currentRoof1Bullet++;

        yield return new WaitForSeconds(0.3f);

        roof1Bullets[currentRoof1Bullet].transform.position = spawnerPoint.position;
        roof1Bullets[currentRoof1Bullet].SetActive(true);
        currentRoof1Bullet++;
    }

    /// <summary>
    /// Same timing as Drop2dBullets: six bullets, the first after 0.1 s and the rest 0.3 s apart.
    /// The bullets come from PunishBullets and use its own cursor.
    /// </summary>
    public IEnumerator DropPunishBullets()
    {
        foreach (GameObject b in PunishBullets)
        {
            b.transform.parent = null;
        }

        yield return new WaitForSeconds(0.1f);

        PunishBullets[currentPunishBullet].transform.position = spawnerPoint.position;
        PunishBullets[currentPunishBullet].SetActive(true);
        currentPunishBullet++;

        yield return new WaitForSeconds(0.3f);

        PunishBullets[currentPunishBullet].transform.position = spawnerPoint.position;
        PunishBullets[currentPunishBullet].SetActive(true);
        currentPunishBullet++;

        yield return new WaitForSeconds(0.3f);

        PunishBullets[currentPunishBullet].transform.position = spawnerPoint.position;
        PunishBullets[currentPunishBullet].SetActive(true);
        currentPunishBullet++;

        yield return new WaitForSeconds(0.3f);

        PunishBullets[currentPunishBullet].transform.position = spawnerPoint.position;
        PunishBullets[currentPunishBullet].SetActive(true);
        currentPunishBullet++;

        yield return new WaitForSeconds(0.3f);

        PunishBullets[currentPunishBullet].transform.position = spawnerPoint.position;
        PunishBullets[currentPunishBullet].SetActive(true);
        currentPunishBullet++;

        yield return new WaitForSeconds(0.3f);

        PunishBullets[currentPunishBullet].transform.position = spawnerPoint.position;
        PunishBullets[currentPunishBullet].SetActive(true);
        currentPunishBullet++;
    }

    /// <summary>
    /// Five-bullet variant that shares roof1Bullets and currentRoof1Bullet with Drop2dBullets, so
    /// it carries on from where earlier waves stopped. For example, after one Drop2dBullets run it
    /// uses indices 6 to 10.
    /// </summary>
    public IEnumerator Drop2dBulletsLast()
    {
        foreach (GameObject b in roof1Bullets)
        {
            b.transform.parent = null;
        }

        yield return new WaitForSeconds(0.1f);

        roof1Bullets[currentRoof1Bullet].transform.position = spawnerPoint.position;
        roof1Bullets[currentRoof1Bullet].SetActive(true);
        currentRoof1Bullet++;

        yield return new WaitForSeconds(0.3f);

        roof1Bullets[currentRoof1Bullet].transform.position = spawnerPoint.position;
        roof1Bullets[currentRoof1Bullet].SetActive(true);
        currentRoof1Bullet++;

        yield return new WaitForSeconds(0.3f);

        roof1Bullets[currentRoof1Bullet].transform.position = spawnerPoint.position;
        roof1Bullets[currentRoof1Bullet].SetActive(true);
        currentRoof1Bullet++;

        yield return new WaitForSeconds(0.3f);

        roof1Bullets[currentRoof1Bullet].transform.position = spawnerPoint.position;
        roof1Bullets[currentRoof1Bullet].SetActive(true);
        currentRoof1Bullet++;

        yield return new WaitForSeconds(0.3f);

        roof1Bullets[currentRoof1Bullet].transform.position = spawnerPoint.position;
        roof1Bullets[currentRoof1Bullet].SetActive(true);
        currentRoof1Bullet++;
    }

    /// <summary>
    /// Uses fixed indices instead of a cursor, so it can repeat without running out of list
    /// entries. A bullet that is still active from two calls earlier is just moved back to the
    /// spawner and stays active.
    /// </summary>
    public IEnumerator Drop2dBulletsLoop()
    {
        // This coroutine does not change firstWave until its last line, so within one run only one
        // of the two blocks executes.
        if (firstWave)
        {
            yield return new WaitForSeconds(0.1f);

            loopBullets[0].transform.position = spawnerPoint.position;
            loopBullets[0].SetActive(true);


            yield return new WaitForSeconds(0.3f);

            loopBullets[1].transform.position = spawnerPoint.position;
            loopBullets[1].SetActive(true);

            yield return new WaitForSeconds(0.3f);

            loopBullets[2].transform.position = spawnerPoint.position;
            loopBullets[2].SetActive(true);

            yield return new WaitForSeconds(0.3f);

            loopBullets[3].transform.position = spawnerPoint.position;
            loopBullets[3].SetActive(true);

            yield return new WaitForSeconds(0.3f);

            loopBullets[4].transform.position = spawnerPoint.position;
            loopBullets[4].SetActive(true);

            yield return new WaitForSeconds(0.3f);

            loopBullets[5].transform.position = spawnerPoint.position;
            loopBullets[5].SetActive(true);
        }

        if (!firstWave)
        {
            yield return new WaitForSeconds(0.1f);

            loopBullets[6].transform.position = spawnerPoint.position;
            loopBullets[6].SetActive(true);


            yield return new WaitForSeconds(0.3f);

            loopBullets[7].transform.position = spawnerPoint.position;
            loopBullets[7].SetActive(true);

            yield return new WaitForSeconds(0.3f);

            loopBullets[8].transform.position = spawnerPoint.position;
            loopBullets[8].SetActive(true);

            yield return new WaitForSeconds(0.3f);

            loopBullets[9].transform.position = spawnerPoint.position;
            loopBullets[9].SetActive(true);

            yield return new WaitForSeconds(0.3f);

            loopBullets[10].transform.position = spawnerPoint.position;
            loopBullets[10].SetActive(true);

            yield return new WaitForSeconds(0.3f);

            loopBullets[11].transform.position = spawnerPoint.position;
            loopBullets[11].SetActive(true);
        }
        // Flipping the flag at the end makes consecutive calls alternate: indices 0 to 5, then 6
        // to 11, then 0 to 5 again.
        firstWave = !firstWave;
    }
}
