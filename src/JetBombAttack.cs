/*
 * Drives a flying bomber through three state flags that Update checks in order each frame. In
 * patrol, the jet descends to a random height above the camera, then picks a target chase or a
 * full-screen sweep at even odds. In targetAttack, it chases a Player-tagged object and drops
 * three-bomb volleys through DropBombs; after two volleys it switches to fullScreenAttack. In
 * fullScreenAttack, it sweeps between the camera's air limits dropping five-bomb runs, and goes
 * back to chasing after five turns. Bombs come from ObjectPooler by bombTag, and smoke starts once
 * HP falls to half.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JetBombAttack : MonoBehaviour
{
    [Header("General Settings -----------")]
    public Transform leftCamLimit;
    public Transform rightCamLimit;
    private CamPlataforma camScript;
    /// <summary>
    /// Rebuilt by each FindTarget call from the objects tagged Player.
    /// </summary>
    public List<GameObject> CurrentPlayers = new List<GameObject>();
    /// <summary>
    /// While null, targetAttack patrols back and forth between the limits instead of chasing.
    /// </summary>
    public Transform target;
    public bool autoMoveLeft;
    public Transform spawnerPos;
    public string bombTag;
    public GameObject jetCabinet;
    public float rotSpeed;
    /// <summary>
    /// Cabinet rotations for facing right and left; a turn counts as finished only when the
    /// rotation equals one of them.
    /// </summary>
    public Quaternion rotRight, rotLeft;
    /// <summary>
    /// When true, Update clears every state, stops the coroutines and disables this component.
    /// </summary>
    public bool dead;
    public ParticleSystem halfDamageSmoke;
    public ParticleSystem halfDamageSmokeb;
    private bool playOnce;
    /// <summary>
    /// Half of CurrentHp as read in Start; e.g. 200 HP at start gives smoke at 100 or below.
    /// </summary>
    private float SmokeHalfHp;
    public Health hpScript;

    [Header("State Settings -----------")]
    public bool patrol;
    public bool fullScreenAttack;
    public bool targetAttack;

    [Header("Patrol Settings -----------")]
    public float speedIdle;
    /// <summary>
    /// Patrol and sweep altitude: camera y plus a random 1.8 to 2.5, set in Start.
    /// </summary>
    public float YtargetPos;

    [Header("Target Attack Settings -----------")]
    public float speedToTarget;
    public float dropBombsTimer;
    public float elapsedbombTimer;
    /// <summary>
    /// Chooses the limit the jet heads for with no target: true for the left limit, false for the
    /// right. Start sets it when the jet begins right of the camera.
    /// </summary>
    public bool patrolNoPlayersLeft;
    public float yPosDropBombs;
    public float distanceToTarget;
    public float betweenBombsAttack;
    public float resetAttackTimer;
    /// <summary>
    /// True from the start of a DropBombs volley until the volley clears it, so the chase never
    /// starts two volleys at once.
    /// </summary>
    private bool attacking;
    /// <summary>
    /// Volleys finished since the last switch into targetAttack; reaching two starts the sweep.
    /// </summary>
    private int loops;

    [Header("FullScreen Attack Settings -----------")]
    public float speedBombing;
    public float dropBombsTimerFullscreen;
    public float elapsedbombTimerFullScreen;
    /// <summary>
    /// Horizontal gap to the current goal, shared by both attack modes; the sweep's bombing check
    /// reads the value left from the previous frame.
    /// </summary>
    public float DistanceToTargetLimit;
    public bool goLeft;
    /// <summary>
    /// Turns made at the sweep ends; five ends the sweep, and DropBombs resets it to 0 before the
    /// next one.
    /// </summary>
    public int wallLimit;
    /// <summary>
    /// Allows one DropBombsFullScreen per pass; it is cleared when the jet finishes a turn at a
    /// limit.
    /// </summary>
    private bool AttackNow;
    public float betweenBombsAttackFullScreen;

    void Start()
    {
        // Needs a MainCamera-tagged object carrying CamPlataforma, and hpScript must be assigned
        // because Start reads it.
        camScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CamPlataforma>();

        leftCamLimit = camScript.airLimitLeft;
        rightCamLimit = camScript.airRightLimit;

        float yposToTarget = Random.Range(1.8f, 2.5f);
        YtargetPos = camScript.gameObject.transform.position.y + yposToTarget;

        if(camScript.gameObject.transform.position.x < transform.position.x)
        {
            patrolNoPlayersLeft = true;
        }

        SmokeHalfHp = hpScript.CurrentHp / 2f;
    }

    void Update()
    {
        // Disabling stops later Update calls, but the rest of this frame still runs; with every
        // flag cleared, only the smoke check can act.
        if (dead)
        {
            patrol = false;
            targetAttack = false;
            fullScreenAttack = false;
            StopAllCoroutines();
            enabled = false;
        }

        if (patrol)
        {

            // Patrol only descends; a jet already at or below YtargetPos goes straight to the
            // choice below.
            if (transform.position.y > YtargetPos)
            {
                Vector3 targetPos = new Vector3(transform.position.x, YtargetPos, transform.position.z);
                transform.position = Vector3.MoveTowards(transform.position, targetPos, speedIdle * Time.deltaTime);
            }

            // The choice is made the frame the jet arrives, and the chosen mode's block further
            // down runs in this same frame.
            if (transform.position.y <= YtargetPos)
            {
                if (Random.Range(0f, 100f) < 50f)
                {
                    FindTarget();
                    targetAttack = true;
                }
                else
                {
                    FindTarget();
                    fullScreenAttack = true;
                }
                patrol = false;
            }
        }

        if (targetAttack)
        {
            // With no target, the jet flies at speedIdle to one limit and turns within 1 unit of
            // it. The flag flips only once the cabinet's rotation matches exactly, and on the next
            // frame the jet heads for the other limit.
            if (target == null)
            {
                if (patrolNoPlayersLeft)
                {
                    // The distance is measured before the move, so the turn starts the frame after
                    // the jet comes within 1 unit.
                    DistanceToTargetLimit = Mathf.Abs(leftCamLimit.transform.position.x - transform.position.x);
                    Vector3 targetPos = new Vector3(leftCamLimit.position.x, YtargetPos, leftCamLimit.position.z);
                    transform.position = Vector3.MoveTowards(transform.position, targetPos, speedIdle * Time.deltaTime);
                    
                    if (DistanceToTargetLimit <= 1f)
                    {
                        float step = rotSpeed * 100f * Time.deltaTime;
                        jetCabinet.transform.rotation = Quaternion.RotateTowards(jetCabinet.transform.rotation, rotRight, step);
                        if (jetCabinet.transform.rotation == rotRight)
                        {
                            patrolNoPlayersLeft = false;
                        }
                    }
                }
                // This is a separate if, so a flip made by the left branch this frame also runs
                // the right branch in the same frame.
                if (!patrolNoPlayersLeft)
                {
                    DistanceToTargetLimit = Mathf.Abs(rightCamLimit.transform.position.x - transform.position.x);
                    Vector3 targetPos = new Vector3(rightCamLimit.position.x, YtargetPos, rightCamLimit.position.z);
                    transform.position = Vector3.MoveTowards(transform.position, targetPos, speedIdle * Time.deltaTime);

                    if (DistanceToTargetLimit <= 1f)
                    {
                        float step = rotSpeed * 100f * Time.deltaTime;
                        jetCabinet.transform.rotation = Quaternion.RotateTowards(jetCabinet.transform.rotation, rotLeft, step);
                        if (jetCabinet.transform.rotation == rotLeft)
                        {
                            patrolNoPlayersLeft = true;
                        }
                    }
                }
            }

            if (target != null)
            {
                // An inactive player is dropped for a fresh search; with none found the jet waits
                // for the next frame's patrol.
                if (!target.gameObject.activeInHierarchy)
                {
                    target = null;
                    FindTarget();
                    if (target == null)
                    {
                        return;
                    }
                }

                // The chase height follows the camera, 2.3 above it, rather than YtargetPos.
                yPosDropBombs = camScript.gameObject.transform.position.y + 2.3f;

                Vector3 targetPos = new Vector3(target.position.x, yPosDropBombs, target.position.z);
                transform.position = Vector3.MoveTowards(transform.position, targetPos, speedToTarget * Time.deltaTime);

                DistanceToTargetLimit = Mathf.Abs(target.transform.position.x - transform.position.x);
                // A volley starts once the jet is within 0.5 horizontally; the jet keeps following
                // the target while the volley runs.
                if (DistanceToTargetLimit < 0.5f && !attacking)
                {
                    attacking = true;
                    StartCoroutine("DropBombs");
                }

                // The cabinet turns toward the target's side; equal x counts as left.
                if (target.transform.position.x > transform.position.x)
                {
                    float step = rotSpeed * 100f * Time.deltaTime;
                    jetCabinet.transform.rotation = Quaternion.RotateTowards(jetCabinet.transform.rotation, rotRight, step);
                }

                if (target.transform.position.x <= transform.position.x)
                {
                    float step = rotSpeed * 100f * Time.deltaTime;
                    jetCabinet.transform.rotation = Quaternion.RotateTowards(jetCabinet.transform.rotation, rotLeft, step);
                }
            }
        }

        if (fullScreenAttack)
        {
            // Bombing starts when last frame's distance to the current limit was between 9 and 10.
            // At speedBombing 5 and 60 fps a step is about 0.083, so the jet stays in that window
            // for several frames, but AttackNow allows only one run per pass.
            if (!AttackNow && DistanceToTargetLimit < 10f && DistanceToTargetLimit > 9f)
            {
                AttackNow = true;
                StartCoroutine("DropBombsFullScreen");
            }

            if (goLeft)
            {
                DistanceToTargetLimit = Mathf.Abs(leftCamLimit.transform.position.x - transform.position.x);
                Vector3 targetPos = new Vector3(leftCamLimit.position.x, YtargetPos, leftCamLimit.position.z);
                transform.position = Vector3.MoveTowards(transform.position, targetPos, speedBombing * Time.deltaTime);

                // Away from the limit, the cabinet faces the way it travels. Within 1 unit it
                // turns back, and goLeft flips only once that turn is complete.
                if (DistanceToTargetLimit > 1f)
                {
                    float step = rotSpeed * 100f * Time.deltaTime;
                    jetCabinet.transform.rotation = Quaternion.RotateTowards(jetCabinet.transform.rotation, rotLeft, step);
                }

                if (DistanceToTargetLimit <= 1f)
                {
                    float step = rotSpeed * 100f * Time.deltaTime;
                    jetCabinet.transform.rotation = Quaternion.RotateTowards(jetCabinet.transform.rotation, rotRight, step);
                    if (jetCabinet.transform.rotation == rotRight)
                    {
                        patrolNoPlayersLeft = false;
                        wallLimit++;
                        goLeft = false;
                        AttackNow = false;
                    }
                }
            }
            if (!goLeft)
            {
                DistanceToTargetLimit = Mathf.Abs(rightCamLimit.transform.position.x - transform.position.x);
                Vector3 targetPos = new Vector3(rightCamLimit.position.x, YtargetPos, rightCamLimit.position.z);
                transform.position = Vector3.MoveTowards(transform.position, targetPos, speedBombing * Time.deltaTime);

                if (DistanceToTargetLimit > 1f)
                {
                    float step = rotSpeed * 100f * Time.deltaTime;
                    jetCabinet.transform.rotation = Quaternion.RotateTowards(jetCabinet.transform.rotation, rotRight, step);
                }

                if (DistanceToTargetLimit <= 1f)
                {
                    float step = rotSpeed * 100f * Time.deltaTime;
                    jetCabinet.transform.rotation = Quaternion.RotateTowards(jetCabinet.transform.rotation, rotLeft, step);
                    if (jetCabinet.transform.rotation == rotLeft)
                    {
                        patrolNoPlayersLeft = true;
                        wallLimit++;
                        goLeft = true;
                        AttackNow = false;
                    }
                }
            }
            // After five turns the jet goes back to chasing. loops is cleared so two more volleys
            // happen, and attacking is cleared so the next volley can start.
            if(wallLimit >= 5)
            {
                FindTarget();
                loops = 0;
                targetAttack = true;
                fullScreenAttack = false;
                attacking = false;
            }
        }

        // playOnce keeps both smoke effects from restarting on later frames.
        if(hpScript.CurrentHp <= SmokeHalfHp && !playOnce)
        {
            playOnce = true;
            halfDamageSmoke.Play();
            halfDamageSmokeb.Play();
        }
    }

    /// <summary>
    /// With two or more players, one of the first two in the returned array is taken at even odds,
    /// and with exactly one it is taken. With none, target is cleared and the search is repeated
    /// every 0.5 seconds through Invoke until a player appears.
    /// </summary>
    private void FindTarget()
    {
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
        if (CurrentPlayers.Count > 1)
        {
            if (Random.Range(0, 100) < 50)
            {
                target = CurrentPlayers[0].transform;
            }
            else
            {
                target = CurrentPlayers[1].transform;
            }
        }
        if (CurrentPlayers.Count == 1)
        {
            target = CurrentPlayers[0].transform;
        }

        if (CurrentPlayers.Count < 1)
        {
            target = null;
            Invoke("FindTarget", 0.5f);
        }
    }

    /// <summary>
    /// Spawns three bombs at spawnerPos, betweenBombsAttack seconds apart, each with this jet as
    /// hitboxOwner; an empty pool skips that bomb. It then picks a new target, waits
    /// resetAttackTimer and counts the volley. E.g. 0.3 between bombs and a 1 second reset makes
    /// attacking clear 1.6 seconds after the volley starts.
    /// </summary>
    IEnumerator DropBombs()
    {
        GameObject bomb = ObjectPooler.SharedInstance.GetPooledObject(bombTag);
        if (bomb != null)
        {
            bomb.transform.position = spawnerPos.position;
            bomb.transform.rotation = spawnerPos.rotation;
            bomb.GetComponent<BaseMgBullet>().hitboxOwner = this.gameObject;
            bomb.SetActive(true);
        }

        yield return new WaitForSeconds(betweenBombsAttack);

        GameObject bombb = ObjectPooler.SharedInstance.GetPooledObject(bombTag);
        if (bombb != null)
        {
            bombb.transform.position = spawnerPos.position;
            bombb.transform.rotation = spawnerPos.rotation;
            bombb.GetComponent<BaseMgBullet>().hitboxOwner = this.gameObject;
            bombb.SetActive(true);
        }

        yield return new WaitForSeconds(betweenBombsAttack);

        GameObject bombc = ObjectPooler.SharedInstance.GetPooledObject(bombTag);
        if (bombc != null)
        {
            bombc.transform.position = spawnerPos.position;
            bombc.transform.rotation = spawnerPos.rotation;
            bombc.GetComponent<BaseMgBullet>().hitboxOwner = this.gameObject;
            bombc.SetActive(true);
        }

        FindTarget();
        yield return new WaitForSeconds(resetAttackTimer);
        loops++;
        if (loops < 2)
        {
            attacking = false;
        }
        // After the second volley, the sweep first heads for the limit on the side the jet is on
        // relative to the camera.
        if (loops >= 2)
        {
            wallLimit = 0;
            if(transform.position.x < camScript.gameObject.transform.position.x)
            {
                goLeft = true;
            }
            else
            {
                goLeft = false;
            }
            targetAttack = false;
            fullScreenAttack = true;
        }
    }

    /// <summary>
    /// A sweep run of five bombs, betweenBombsAttackFullScreen seconds apart; the next run needs
    /// AttackNow to be cleared by a turn at a limit.
    /// </summary>
    IEnumerator DropBombsFullScreen()
    {
        GameObject bomb = ObjectPooler.SharedInstance.GetPooledObject(bombTag);
        if (bomb != null)
        {
            bomb.transform.position = spawnerPos.position;
            bomb.transform.rotation = spawnerPos.rotation;
            bomb.GetComponent<BaseMgBullet>().hitboxOwner = this.gameObject;
            bomb.SetActive(true);
        }

        yield return new WaitForSeconds(betweenBombsAttackFullScreen);

        GameObject bombb = ObjectPooler.SharedInstance.GetPooledObject(bombTag);
        if (bombb != null)
        {
            bombb.transform.position = spawnerPos.position;
            bombb.transform.rotation = spawnerPos.rotation;
            bombb.GetComponent<BaseMgBullet>().hitboxOwner = this.gameObject;
            bombb.SetActive(true);
        }

        yield return new WaitForSeconds(betweenBombsAttackFullScreen);

        GameObject bombc = ObjectPooler.SharedInstance.GetPooledObject(bombTag);
        if (bombc != null)
        {
            bombc.transform.position = spawnerPos.position;
            bombc.transform.rotation = spawnerPos.rotation;
            bombc.GetComponent<BaseMgBullet>().hitboxOwner = this.gameObject;
            bombc.SetActive(true);
        }

        yield return new WaitForSeconds(betweenBombsAttackFullScreen);

        GameObject bombd = ObjectPooler.SharedInstance.GetPooledObject(bombTag);
        if (bombd != null)
        {
            bombd.transform.position = spawnerPos.position;
            bombd.transform.rotation = spawnerPos.rotation;
            bombd.GetComponent<BaseMgBullet>().hitboxOwner = this.gameObject;
            bombd.SetActive(true);
        }

        yield return new WaitForSeconds(betweenBombsAttackFullScreen);

        GameObject bombe = ObjectPooler.SharedInstance.GetPooledObject(bombTag);
        if (bombe != null)
        {
            bombe.transform.position = spawnerPos.position;
            bombe.transform.rotation = spawnerPos.rotation;
            bombe.GetComponent<BaseMgBullet>().hitboxOwner = this.gameObject;
            bombe.SetActive(true);
        }
    }   
}
