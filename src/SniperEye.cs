/*
 * Runs an eye enemy that, after StartEnemy, turns toward a player and every timeShoot seconds
 * fires the next bullet of a fixed list at an aim point near that player, cycling round the list.
 * Each shot clears the target, and a new one is searched every timeFind seconds while none is
 * held. Death hides the model and trandrils, plays effects and sound, and deactivates the object
 * two seconds later.
 */
using System.Collections.Generic;
using UnityEngine;

public class SniperEye : MonoBehaviour
{
    public float speed;
    public Transform target;
    public GameObject eyeModel;
    public Material blackMat;
    bool dead;
    public Transform spawner;
    public Transform guide3d;
    public Vector3 bulletTarget;
    public float Zdistance;
    public float Ydistance;
    public List<GameObject> myBullets;
    int currentBullet;
    public float timeShoot;
    float elapsedShoot;
    public float timeFind;
    float elapsedFind;
    public ParticleSystem deadFx;
    public AudioSource attackSound;

    public GameObject trandrils;
    public List<GameObject> CurrentPlayers = new List<GameObject>(); // Players
    public bool canAttack;

    public bool autoKill;
    public AudioSource deadSound;
    public Aracnid3dDeathSound autodScript;

    void Update()
    {
        if(target != null)
        {
            if(!dead && canAttack)
            {
                // Rotate to specific angle
                Quaternion targetRot = Quaternion.LookRotation(new Vector3(target.position.x, transform.position.y, target.position.z) - transform.position);
                transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRot, speed * Time.deltaTime);

                //mientras el target tenga altura menor a 2 seguir siguiendo al player
                if (target.transform.position.y < 2f)
                {
                    // Zdistance is subtracted from X: a target at x 4, y 1 with Zdistance 1 and
                    // Ydistance 0.5 gives the aim point (3, 1.5, target z).
                    bulletTarget = new Vector3(target.position.x - Zdistance, target.transform.position.y + Ydistance, target.transform.position.z);
                }
                //si el Target sube de 2f mantenerse en altura 1.35f
                if (target.transform.position.y >= 2f)
                {
                    bulletTarget = new Vector3(target.position.x - Zdistance, 1.35f, target.transform.position.z);
                }
                guide3d.transform.position = bulletTarget;

                elapsedShoot += Time.deltaTime;
                if (elapsedShoot >= timeShoot)
                {
                    elapsedShoot = elapsedShoot % timeShoot;
                    Shoot();
                    // Clearing target here also drops the target Shoot just picked, so the next
                    // one comes from the timeFind search below.
                    target = null;
                    elapsedFind = 0;
                }
            }
        }

        if(target == null)
        {
            elapsedFind += Time.deltaTime;
            // Holding elapsedShoot at 0 without a target makes each new target wait the full
            // timeShoot before a shot.
            elapsedShoot = 0;

            if(elapsedFind > timeFind)
            {
                FindTarget();
                elapsedFind = 0;
            }
        }
    }

    public void StartEnemy()
    {
        FindTarget();
        GetComponent<Health>().shieldOn = false;
        canAttack = true;
    }

    void FindTarget()
    {
        CurrentPlayers.Clear();
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
        if(CurrentPlayers.Count > 1)
        {
            // Random.Range(0,100) gives 0 to 99, so each of the first two players has even odds;
            // with no players the target is left as it was.
            if(Random.Range(0,100) < 50)
            {
                target = CurrentPlayers[0].transform;
            }
            else
            {
                target = CurrentPlayers[1].transform;
            }
        }
        if(CurrentPlayers.Count == 1)
        {
            target = CurrentPlayers[0].transform;
        }

        elapsedShoot = 0;
    }

    public void Death(string typeDeath)
    {
        if (!dead)
        {
            target = null;
            eyeModel.GetComponent<SkinnedMeshRenderer>().material = blackMat;
            trandrils.SetActive(false);
            eyeModel.SetActive(false);
            Invoke("Offf", 2);
            deadFx.Play();
            // autoKill chooses between the local deadSound and the Aracnid3dDeathSound script.
            if (!autoKill)
            {
                deadSound.Play();
            }

            if(autoKill)
            {
                autodScript.DeadPlayEye();
            }
            
            dead = true;
        }

    }

    void Offf()
    {
        trandrils.SetActive(false);
        this.gameObject.SetActive(false);
    }

    void Shoot()
    {
        myBullets[currentBullet].transform.position = spawner.position;
        myBullets[currentBullet].GetComponent<SniperEyeBullet>().targetPos = bulletTarget;
        // The second point lies 10 units further along negative X with Z doubled: an aim point of
        // (3, 1.5, 2) gives (-7, 1.5, 4).
        myBullets[currentBullet].GetComponent<SniperEyeBullet>().targetPos2 = new Vector3(bulletTarget.x - 10, bulletTarget.y, bulletTarget.z * 2);
        myBullets[currentBullet].SetActive(true);
        attackSound.Play();
        if (currentBullet < myBullets.Count)
        {
            currentBullet++;
        }
        // Wraps the index so bullets are reused in order; with three bullets the order is 0, 1, 2,
        // 0.
        if (currentBullet >= myBullets.Count)
        {
            currentBullet = 0;
        }
        FindTarget();
    }

    public void AutoKillOnlySound()
    {
    }
}
