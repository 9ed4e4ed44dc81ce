/*
 * Runs the watcher's special shot as a reusable object: the master bullet travels to masterPos,
 * where Explode plays the burst and sound, hides the master and releases three bullets from that
 * point toward their final positions. Four seconds later the object deactivates itself, and
 * OnDisable hides the bullets and returns the master to this object's position with moveMaster
 * set, so the next activation starts the shot over.
 */
using System.Collections.Generic;
using UnityEngine;

//Script for the special projectile of the WatcherEnemy.
//In this script we manage the Master Bullet, the explotion and the 3 Poison Bullets.
public class WatcherProjectile : MonoBehaviour
{
    public Transform spawnerPos;

    public GameObject masterModel;
    public Transform masterPos;
    public float masterSpeed;
    public bool moveMaster;
    public ParticleSystem explodeFx;

    public List<GameObject> tripleBullets;
    public List<Transform> tripleFinalPos;
    public float tripleSpeed;
    public bool goBullets;

    public AudioSource explodeSound;

    private void Update()
    {
        if (moveMaster)
        {
            masterModel.transform.position = Vector3.MoveTowards(masterModel.transform.position, masterPos.position, masterSpeed * Time.deltaTime);

            // MoveTowards reaches the target exactly, and clearing moveMaster first makes Explode
            // run only once per shot.
            if (masterModel.transform.position == masterPos.position)
            {
                moveMaster = false;
                Explode();
            }
        }

        if (goBullets)
        {
            // Indices 0 to 2 are moved, so both lists need at least three entries.
            tripleBullets[0].transform.position = Vector3.MoveTowards(tripleBullets[0].transform.position, tripleFinalPos[0].position, tripleSpeed * Time.deltaTime);
            tripleBullets[1].transform.position = Vector3.MoveTowards(tripleBullets[1].transform.position, tripleFinalPos[1].position, tripleSpeed * Time.deltaTime);
            tripleBullets[2].transform.position = Vector3.MoveTowards(tripleBullets[2].transform.position, tripleFinalPos[2].position, tripleSpeed * Time.deltaTime);
        }
    }

    private void Explode()
    {
        explodeFx.gameObject.transform.position = masterPos.position;
        explodeFx.Play();
        explodeSound.Play();
        masterModel.SetActive(false);

        foreach(GameObject st in tripleBullets)
        {
            st.transform.position = masterPos.position;
            st.SetActive(true);
        }

        goBullets = true;

        // The triple bullets fly for four seconds before the whole object is deactivated.
        Invoke("Offf", 4f);
    }

    private void Offf()
    {
        this.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        foreach (GameObject st in tripleBullets)
        {
            st.SetActive(false);
            // Hidden bullets are parked at masterPos so the next explosion starts them from a
            // known point.
            st.transform.position = masterPos.position;
        }

        masterModel.SetActive(true);
        masterModel.transform.position = this.transform.position;
        moveMaster = true;
        goBullets = false;
    }
}
