/*
 * Drives a flying droid enemy that flies to an attack point, turns toward a randomly chosen player
 * and fires paired pooled bullets on a timer, then lifts away after a fixed stay. Update steps
 * through the approach, shoot, hit-recovery and escape phases using boolean flags. Animation
 * events call ShootBullet, AttackOff and the sound hooks. DroidOnHit and DroidDead are called from
 * outside to interrupt shooting or end the behaviour, and GoToGround then lets the wreck drift
 * down before switching it off. Touching a player damages it through Health and, unless
 * camHoleDeath is set, ends the droid too.
 */
using static MasterAudio;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class DroidRobot : MonoBehaviour
{
    public GameObject model3d;
    public Animator anim;
    public Transform attackPos;
    public float speed;
    public bool onPos;
    public BoxCollider bc;
    public AudioSource onPosSound;
    /// <summary>
    /// Horizontal z gap to attackPos, measured during the approach; once it is within
    /// distanceToLerp the droid also closes the height difference.
    /// </summary>
    public float distanceZ;
    public float distanceToLerp;
    public Transform target;
    public string bulletTag;
    public Transform spawner1;
    public Transform spawner2;
    /// <summary>
    /// Seconds between shots; Start overwrites the inspector value for difficulty 0 and 1.
    /// </summary>
    public float nextShootTime;
    /// <summary>
    /// Shot timer. It only advances while the droid is on position, not hit, and the target is
    /// alive. A hit and the end of hit recovery both clear it.
    /// </summary>
    public float elapsedNextShoot;

    public float attackRotSpeed;
    public bool onAttack;
    public AudioSource attackSound;

    public Health targetHpScript;
    public bool targetDead;
    bool targetDestroyed;

    [Header("Crash Settings -----------")]
    public float Damage;
    public string typeOfDamage;
    public string impactTag;
    public bool camHoleDeath;
    public GameObject hitboxOwner;
    public AudioSource deadSound;

    [Header("Dead Settings -----------")]
    public bool onHit;
    public float onhitTimeReset;
    public float elapsedHit;
    bool dead;
    public GameObject deadFx;
    public PSMeshRendererUpdater fxScript;
    public float deadSpeed;
    public float toGroundSpeed;
    public bool toGround;

    [Header("Escape Settings -----------")]
    public bool escape;
    public float escapeSpeed;
    /// <summary>
    /// Seconds spent on position, hit reactions included, before the droid escapes upward.
    /// </summary>
    public float startEscape;
    float elapsedEscape;
    /// <summary>
    /// Seconds of upward flight after the escape begins, before the object is deactivated.
    /// </summary>
    public float timeOff;
    float elapsedTimeOff;

    public bool rocketSound;
    public AudioSource rocketsounds;
    /// <summary>
    /// World x the droid must reach before the rocket sound plays; rocketSound keeps it to one
    /// play.
    /// </summary>
    public float rocketXtarget;

    [Header("Attack Settings -----------")]
    public List<GameObject> CurrentPlayers = new List<GameObject>();



    [Header("Hp Settings -----------")]
    public bool flyPos;

    // Start is called before the first frame update
    void Start()
    {
        FindTarget();

        // Difficulty 0 picks a 2.5 to 3.5 second gap and difficulty 1 picks 1.0 to 1.5 seconds;
        // any other value keeps the inspector setting.
        if (SettingsGamemanagger.Instance.gameDifficulty == 0)
        {
                nextShootTime = Random.Range(2.5f, 3.5f);
        }

        if (SettingsGamemanagger.Instance.gameDifficulty == 1)
        {
             
                nextShootTime = Random.Range(1.0f, 1.5f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (target != null)
        {
            // A target that has been switched off is dropped and a new one is picked. The frame
            // ends early so nothing below uses the stale transform.
            if (!target.gameObject.activeInHierarchy)
            {
                target = null;
                FindTarget();
                return;
            }
        }


        if (!dead)
        {
            if (transform.position.x >= rocketXtarget)
            {
                if (!rocketSound)
                {
                    PlayRocket();
                    rocketSound = true;
                }
            }

            if (!onPos)
            {
                // First phase: slide across to the x and z of attackPos while keeping the current
                // height. distanceZ is taken before this frame's step.
                if (transform.position.z != attackPos.position.z)
                {
                    distanceZ = Mathf.Abs(transform.position.z - attackPos.position.z);

                    Vector3 newPos = new Vector3(attackPos.position.x, transform.position.y, attackPos.position.z);
                    transform.position = Vector3.MoveTowards(transform.position, newPos, speed * Time.deltaTime);
                }

                // Once the z gap is small, the droid also moves straight at the full attackPos, so
                // height is corrected only near the end. Both steps can run in the same frame.
                if (distanceZ <= distanceToLerp)
                {
                    transform.position = Vector3.MoveTowards(transform.position, attackPos.position, speed * Time.deltaTime);
                }

                // Vector3 equality is approximate and MoveTowards lands exactly on its goal, so
                // this trips on the arrival frame. The arrival sound gets a random pitch between
                // 0.8 and 1.1.
                if (transform.position == attackPos.position)
                {
                    onPos = true;

                    float randValue = Random.Range(0.8f, 1.1f);
                    onPosSound.pitch = randValue;
                    onPosSound.Play();
                }
            }

            if (onPos && !escape) 
            {
                if (!onHit)
                {

                    if (target != null)
                    {
                        // The timer pauses while the target's Health reports dead.
                        if (!targetHpScript.dead)
                        {
                            elapsedNextShoot += Time.deltaTime;
                        }
                    }

                    // Modulo keeps the overshoot: with nextShootTime 1.2 and elapsed 1.25, the
                    // timer restarts at 0.05. The shoot flag is only set here; AttackOff, a hit or
                    // the escape clears it.
                    if (elapsedNextShoot >= nextShootTime)
                    {
                        if (target != null)
                        {
                            anim.SetBool("shoot", true);
                        }
                        elapsedNextShoot %= nextShootTime;
                    }
                }

                // The escape timer runs even during hit reactions, so the stay at attackPos lasts
                // startEscape seconds.
                elapsedEscape += Time.deltaTime;

                if (elapsedEscape >= startEscape)
                {
                    escape = true;
                    anim.SetBool("shoot", false);
                    onPosSound.Play();
                }
            }


            // Yaw only: y is zeroed so the body turns smoothly without tilting. Both spawners
            // LookAt the target directly, so they also pitch to aim the bullets.
            if (target != null && !escape && !targetHpScript.dead)
            {
                Vector3 targetDir = target.position - transform.position;
                targetDir.y = 0;
                Quaternion targetRotation = Quaternion.LookRotation(targetDir);
                transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * attackRotSpeed);
                spawner1.transform.LookAt(target);
                spawner2.transform.LookAt(target);
            }


            anim.SetBool("hit", onHit);

            if (onHit)
            {
                elapsedHit += Time.deltaTime;


                // After onhitTimeReset seconds the droid recovers. Zeroing the shot timer makes it
                // wait a full nextShootTime before firing again.
                if (elapsedHit > onhitTimeReset)
                {
                    onHit = false;
                    elapsedHit = 0;
                    elapsedNextShoot = 0;
                }
            }
        }



        // The escape climbs along the droid's own up axis, and the object is switched off after
        // timeOff seconds. Setting dead stops this as well as the main block.
        if (escape && !dead)
        {
            transform.Translate(0, escapeSpeed * Time.deltaTime, 0);

            elapsedTimeOff += Time.deltaTime;

            if (elapsedTimeOff >= timeOff)
            {
                gameObject.SetActive(false);
            }
        }

        // Falling wreck after GoToGround: it keeps moving along its local forward axis and sinks
        // along its local down axis while its world y is above 0.
        if (toGround)
        {
            transform.Translate(0, 0, deadSpeed * Time.deltaTime);
            
            if(transform.position.y > 0)
            {
                transform.Translate(0, -toGroundSpeed * Time.deltaTime, 0);
            }
        }
    }

    void PlayRocket()
    {
        rocketsounds.Play();
    }

    /// <summary>
    /// Interrupts shooting. numDamage gets 0, 1 or 2, because integer Random.Range excludes the
    /// maximum, to choose a hit animation; onHit starts the recovery timer in Update.
    /// </summary>
    public void DroidOnHit()
    {
        anim.SetBool("shoot", false);
        int randValue = Random.Range(0, 3);
        anim.SetInteger("numDamage",  randValue);

        onHit = true;
        elapsedNextShoot = 0;
        onAttack = false;
    }

    /// <summary>
    /// Setting dead skips all of Update except the toGround fall. The box collider is disabled so
    /// no further trigger contact happens.
    /// </summary>
    public void DroidDead()
    {
        anim.SetBool("shoot", false);
        int randValue = Random.Range(0, 3);
        anim.SetInteger("numDamage", randValue);

        dead = true;
        anim.SetBool("dead", true);
        elapsedNextShoot = 0;
        deadFx.SetActive(true);
        fxScript.UpdateMeshEffect();
        deadSound.Play();
        bc.enabled = false;

 
    }

    private void OnTriggerEnter(Collider other)
    {
        // Ramming a player: the impact effect and sound only play when the pool has a free object,
        // but damage is applied either way.
        if (other.tag == "Player")
        {
            print("Robot crash");

            GameObject newGo = ObjectPooler.SharedInstance.GetPooledObject(impactTag);
            if (newGo != null)
            {
                newGo.transform.position = transform.position;
                newGo.SetActive(true);
                
                MasterAudio.AudioResources.PlayBigExplotionImpact();
            }

            Health healthScript = other.GetComponent<Health>();


            if (healthScript != null)
            {
                healthScript.ReceiveDamage(typeOfDamage, Damage, hitboxOwner);
            }

            // Unless camHoleDeath is set, the droid plays death animation 2, loses its collider
            // and is deactivated two seconds later through Offf.
            if (!camHoleDeath)
            {
                bc.enabled = false;

                anim.SetInteger("numDamage", 2);
                anim.SetBool("dead", true);
                Invoke("Offf", 2f);

                deadSound.Play();
            }
        }

      
    }

    void Offf()
    {
        gameObject.SetActive(false);
    }

    public void AttackOff()
    {
        anim.SetBool("shoot", false);
    }

    /// <summary>
    /// Called from the shoot animation. It takes one pooled bullet per spawner and copies that
    /// spawner's pose. The random-pitch shot sound plays only with the first bullet, and nothing is
    /// fired while dead or escaping.
    /// </summary>
    public void ShootBullet()
    {
        GameObject bullet = ObjectPooler.SharedInstance.GetPooledObject(bulletTag);

        if (bullet != null && !dead && !escape)
        {
            
            bullet.transform.position = spawner1.transform.position;
            bullet.transform.rotation = spawner1.transform.rotation;
            bullet.SetActive(true);

            float randValue = Random.Range(0.8f, 1.1f);
            attackSound.pitch = randValue;
            attackSound.Play();
        }

        GameObject bullet2 = ObjectPooler.SharedInstance.GetPooledObject(bulletTag);

        if (bullet2 != null && !dead && !escape)
        {
            bullet2.transform.position = spawner2.transform.position;
            bullet2.transform.rotation = spawner2.transform.rotation;
            bullet2.SetActive(true); 
        }
    }

    public void DroidExplodeAnimCallSound()
    {
       MasterAudio.AudioResources.PlaySmallBombExplotion();

    }

    public void DroidHitGround()
    {
        MasterAudio.AudioResources.PlayNormalMetalImpact();
    }


    void FindTarget()
    {
        // FindGameObjectsWithTag returns only active objects, so inactive players are never
        // chosen.
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));


        // With two or more players, one of the first two is picked with even odds: Random.Range(0,
        // 100) below 50 takes index 0.
        if (CurrentPlayers.Count > 1)
        {
            //randomTarget
            if (Random.Range(0, 100) < 50)
            {
                //Player1 Target
                target = CurrentPlayers[0].transform;
                targetHpScript = target.GetComponent<Health>();
            }

            else
            {
                //Player2 Target
                target = CurrentPlayers[1].transform;
                targetHpScript = target.GetComponent<Health>();
            }
        }

        if (CurrentPlayers.Count == 1)
        {
            target = CurrentPlayers[0].transform;
            targetHpScript = target.GetComponent<Health>();
        }

        // With no players, the target stays null and the search retries every half second until
        // one appears.
        if (CurrentPlayers.Count < 1)
        {
            target = null;
            targetHpScript = null;
            Invoke("FindTarget", 0.5f);
        }
    }

    /// <summary>
    /// Starts the fall handled in Update and deactivates the droid seven seconds later, whether or
    /// not it has reached the ground.
    /// </summary>
    public void GoToGround()
    {
        toGround = true;
        Invoke("Offf", 7);
    }
}
