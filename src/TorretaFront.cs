/*
 * Fixed turret that waits until a player comes within a horizontal range, then fires from one
 * spawner at a fixed interval while attack stays set. An InvokeRepeating poll refreshes the player
 * list every half second, and Update reads it. Once attack latches, the poll is cancelled. isDead,
 * set by TorretaDamage, stops both detection and firing.
 */
using UnityEngine;
using System.Collections.Generic;


public class TorretaFront : MonoBehaviour
{

    public Animator anim;

    public float distanceToAttack;
    public float player1Distance;
    public float player2Distance;
    public List<GameObject> CurrentPlayers = new List<GameObject>();


    public string bulletTag;


    public float nextShotTime;
    float elapsedLastShot;


    public bool attack;

    public Transform spawner;

    public ParticleSystem fireFx;

    public TorretaSounds soundScript;


    public bool isDead;
    public BoxCollider bc;
    // Use this for initialization


    void Start()
    {
        // The first poll runs after 0.5 s, so CurrentPlayers is empty for the first half second.
        // Difficulty 1 gives range 12, 0 gives 9, and any other value keeps the inspector setting.
        InvokeRepeating("CheckPlayers", 0.5f, 0.5f);

        if (SettingsGamemanagger.Instance.gameDifficulty == 1)
        {
            distanceToAttack = 12;


        }

        if (SettingsGamemanagger.Instance.gameDifficulty == 0)
        {
            distanceToAttack = 9;


        }




    }

    // Update is called once per frame
    void Update()
    {
        if (!attack && !isDead)
        {
            if (CurrentPlayers.Count > 0)
            {
                // Only the x distance counts: a player 5 units to the side and 20 above is within
                // a range of 9.
                player1Distance = Mathf.Abs(CurrentPlayers[0].transform.position.x - transform.position.x);

                if (player1Distance <= distanceToAttack)
                {
                    attack = true;

                    CancelInvoke("CheckPlayers");

                }
            }


            if (CurrentPlayers.Count > 1)
            {
                player2Distance = Mathf.Abs(CurrentPlayers[1].transform.position.x - transform.position.x);
                if (player2Distance <= distanceToAttack)
                {
                    attack = true;

                    CancelInvoke("CheckPlayers");
                }
            }





        }

        if (attack && !isDead)
        {
            elapsedLastShot += Time.deltaTime;

            if (elapsedLastShot >= nextShotTime)
            {
                // Modulo keeps the overshoot: nextShotTime 1.5 with 1.52 elapsed leaves 0.02, so
                // the average interval stays 1.5.
                elapsedLastShot %= nextShotTime;

                Shoot();
            }
        }
    }

    void CheckPlayers()
    {
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));

    }

    /// <summary>
    /// A null pool result or a dead turret fires nothing and plays no effect.
    /// </summary>
    void Shoot()
    {
        GameObject Bullet = ObjectPooler.SharedInstance.GetPooledObject(bulletTag);

        if (Bullet != null)
        {
            if (!isDead)
            {

                Bullet.transform.position = spawner.transform.position;
                Bullet.transform.rotation = spawner.transform.rotation;
                Bullet.SetActive(true);
                Bullet.GetComponent<BulletJetMovement>().hitboxOwner = gameObject;

                fireFx.Play();


                soundScript.AttackPlay();
            }
        }

    }


}
