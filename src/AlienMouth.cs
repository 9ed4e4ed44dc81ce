/*
 * Drives an enemy mouth that swells, fires a reused spit object, then shrinks. With checkDistance
 * set, Update measures horizontal distance to the camera, and the first time it is 11 or less,
 * ExpandMouth starts repeating every timeShoots seconds. ExpandMouth sets expand only while
 * distance is within soundDistance. Growth past spitSize plays the spawn effect once, and reaching
 * maxXsize fires ShootLeft and starts shrinking back to normalXsize.
 */
using System.Collections.Generic;
using UnityEngine;

public class AlienMouth : MonoBehaviour
{
    public bool expand;
    public float expandSpeed;
    public float maxXsize;
    public float normalXsize;
    public Transform spawner;
    public bool shootLSpit;
    public ParticleSystem spawnFx;
    public AudioSource soundScript;
    public float spitSize;

    public List<GameObject> Lbullets;

    public int currentLshoot;
    public float timeShoots;
    public bool canShoot;

    public bool checkDistance;
    public GameObject mainCamera;
    public float distance,soundDistance;
    public bool startAttack;

    private void Update()
    {
        if (expand)
        {
            transform.localScale += new Vector3(expandSpeed * Time.deltaTime, expandSpeed * Time.deltaTime, expandSpeed * Time.deltaTime);
            if (transform.localScale.x >= spitSize && shootLSpit == false)
            {
                shootLSpit = true;
                spawnFx.Play();
                if (distance<soundDistance)
                {
                    soundScript.Play();
                }
            }
            if (transform.localScale.x >= maxXsize)
            {
                ShootLeft();
                expand = false;
            }
        }
        if (!expand)
        {
            if (transform.localScale.x > normalXsize)
            {
                transform.localScale -= new Vector3(expandSpeed * Time.deltaTime, expandSpeed * Time.deltaTime, expandSpeed * Time.deltaTime);
                // Clearing this while shrinking lets the spawn effect play again on the next
                // swell.
                shootLSpit = false;
            }
        }

        if (checkDistance)
        {
            distance = Mathf.Abs(mainCamera.transform.position.x - transform.position.x);

            if (distance <=11)
            {
                if (startAttack == false)
                {
                    startAttack = true;
                    // startAttack limits this scheduling to a single call, and the repeat is never
                    // cancelled here.
                    InvokeRepeating("ExpandMouth", 0f, timeShoots);
                }
            }
        }
    }

    void ShootLeft()
    {
        // Bullets cycle in list order and wrap: with three entries the index runs 0, 1, 2, 0.
        Lbullets[currentLshoot].transform.position = spawner.position;
        Lbullets[currentLshoot].SetActive(true);
        if (currentLshoot < Lbullets.Count)
        {
            currentLshoot += 1;
        }
        if (currentLshoot >= Lbullets.Count)
        {
            currentLshoot = 0;
        }
    }
    void ExpandMouth()
    {
        if (distance <= soundDistance)
        {
            expand = true;
        }
    }
}
