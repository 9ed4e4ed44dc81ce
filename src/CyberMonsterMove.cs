/*
 * Drives a boss that walks in to an intro point and then repeats a timed cycle: it picks the
 * nearest player the assistant's sensor reports, plays a sword or shoot animation depending on
 * distance, turns toward that player, and walks across the arena. Update does the per-frame motion
 * and rotation of the child model. The ChoseAttack coroutine only flips the flags Update reads
 * (onfight, walkBack, rotateLeft, rotateRight). The body walks only while model3d's rotation
 * exactly equals childRotRight or childRotLeft, so a turn must finish before walking resumes. The
 * cycle restarts itself about every 7 seconds until isDead is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CyberMonsterMove : MonoBehaviour
{
    [Header("General Settings -----------")]
    public bool isDead;
    public float speed;
    public Transform leftMinPos, rightMaxPos;
    public bool OnIntro;
    public Transform introPos;
    public bool introRotLeft, rotateLeft, rotateRight, onfight;
    bool moveR, moveL;
    public float distanceRotIntro;
    public Health hpScript;
    public CyberMonsterAssistant assistantScript;
    /// <summary>
    /// Filled once in Start from the objects tagged Player, and its count decides the health boost.
    /// </summary>
    public List<GameObject> CurrentPlayers = new List<GameObject>();

    [Header("Child Settings -----------")]
    public Animator anim;
    public GameObject model3d;
    /// <summary>
    /// Target rotations for model3d; Update compares against them exactly, so they also mark which
    /// way the boss faces.
    /// </summary>
    public Quaternion childRotRight, childRotLeft;
    public float rotchildSpeed;

    [Header("Attack Settings -----------")]       
    public bool walkBack;
    public float timeResetAttack;    
    public BoxCollider triggerSensorFront;
    public GameObject bcAttack;
    public bool detectedPlayer;
    /// <summary>
    /// closestPlayerDistance is copied from the assistant's distp1 or distp2 in ChoseAttack and
    /// compared with swordAttackDistance to choose melee or ranged.
    /// </summary>
    public float swordAttackDistance, closestPlayerDistance;
    public GameObject target;
    void Start()
    {
        // With two or more tagged players, the current health is scaled by 1.5, so 200 becomes
        // 300; this runs only once, so later player changes don't alter it.
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
        if (CurrentPlayers.Count > 1)
        {
            hpScript.CurrentHp = hpScript.CurrentHp * 1.5f;
        }
        
    }

    void Update()
    {
        if (OnIntro)
        {
            // The intro approach runs at double speed; the exact equality test below works because
            // MoveTowards lands exactly on the target once it is within one step.
            transform.position = Vector3.MoveTowards(transform.position, introPos.position, (speed * 2) * Time.deltaTime);
            if (transform.position == introPos.position)
            {
                OnIntro = false;
                onfight = true;
                hpScript.shieldOn = false;
                // The first attack cycle starts 3 seconds after arrival; onfight is already true,
                // so Update can walk in the meantime if the model faces exactly left or right.
                Invoke("StartMovement", 3f);
            }
            // Inside distanceRotIntro on z, the model begins turning to the side chosen by
            // introRotLeft, so it can face sideways before it arrives.
            if (Mathf.Abs(transform.position.z - introPos.position.z) < distanceRotIntro)
            {
                if (!introRotLeft)
                {
                    rotateRight = true;
                    moveR = true;
                }
                if (introRotLeft)
                {
                    rotateLeft = true;
                    moveL = true;
                }
                
            }                      
        }

        if (onfight)
        {            
            // Translate works along the root's own axes, not the child's rotation, so only the
            // sign of the step sets the direction.
            if(model3d.transform.rotation == childRotRight)
            {
                if (walkBack)
                {
                    transform.Translate(-speed * Time.deltaTime, 0, 0);
                    // The x limits of -7 and 7 stop the walk by clearing onfight; reaching 7 going
                    // forward also starts a left turn so the next leg heads back.
                    if (transform.position.x < -7)
                    {
                        anim.SetBool("walkBack", false);
                        onfight = false;
                    }
                }

                if (!walkBack)
                {
                    transform.Translate(speed * Time.deltaTime, 0, 0);
                    if (transform.position.x > 7)
                    {
                        anim.SetBool("walk", false);
                        rotateLeft = true;
                        onfight = false;
                    }
                }
                
            }
            // Mirror of the right-facing case: backward is +x and forward is -x, and reaching -7
            // going forward starts a right turn.
            if (model3d.transform.rotation == childRotLeft)
            {
                if (walkBack)
                {
                    transform.Translate(speed * Time.deltaTime, 0, 0);
                    if (transform.position.x > 7)
                    {
                        anim.SetBool("walkBack", false);
                        onfight = false;
                    }
                }

                if (!walkBack)
                {
                    transform.Translate(-speed * Time.deltaTime, 0, 0);
                    if (transform.position.x < -7)
                    {
                        anim.SetBool("walk", false);
                        rotateRight = true;
                        onfight = false;
                    }
                }
                
            }
        }

        // The step is rotchildSpeed*100 degrees per second, so 2 gives 200°/s; the flags stay set
        // after arrival, which holds the model on the target until ChoseAttack clears them.
        if (rotateRight)
        {
            float step = (rotchildSpeed * 100) * Time.deltaTime;
            model3d.transform.rotation = Quaternion.RotateTowards(model3d.transform.rotation, childRotRight, step);
        }
        if (rotateLeft)
        {
            float step = (rotchildSpeed * 100) * Time.deltaTime;
            model3d.transform.rotation = Quaternion.RotateTowards(model3d.transform.rotation, childRotLeft, step);
        }
    }

    void StartMovement()
    {
        StartCoroutine("ChoseAttack");
    }

    /// <summary>
    /// One cycle: reset the flags, pick a target, wait 1 s, start the attack animation, hold 0.5 s,
    /// wait 2 s, turn and walk, then wait 3.5 s and repeat, about 7 s per loop.
    /// </summary>
    IEnumerator ChoseAttack()
    {
        onfight = false;
        detectedPlayer = false;
        anim.SetBool("walk", false);
        anim.SetBool("walkBack", false);
        rotateLeft = false;
        rotateRight = false;
        // Enabling the sensor lets the assistant fill playersOnSensor, but the list is read in
        // this same frame, so only contacts already recorded count.
        triggerSensorFront.enabled = true;
        if (assistantScript.playersOnSensor.Count > 0)
        {
            detectedPlayer = true;
        }        
        if (detectedPlayer)
        {
            // With one player on the sensor, distp1 and index 0 are used.
            if (assistantScript.playersOnSensor.Count == 1)
            {
                closestPlayerDistance = assistantScript.distp1; target = assistantScript.playersOnSensor[0];
            }
            if (assistantScript.playersOnSensor.Count > 1)
            {
                // With two, the smaller distance wins; the three checks run in order, so on a tie
                // the last one overrides and index 1 is chosen, e.g. distp1=3 and distp2=3 target
                // playersOnSensor[1].
                if (assistantScript.distp1 > assistantScript.distp2)
                {
                    closestPlayerDistance = assistantScript.distp2; target = assistantScript.playersOnSensor[1];
                }
                if (assistantScript.distp1 <= assistantScript.distp2)
                {
                    closestPlayerDistance = assistantScript.distp1; target = assistantScript.playersOnSensor[0];
                }
                if (assistantScript.distp1 == assistantScript.distp2)
                {
                    closestPlayerDistance = assistantScript.distp2; target = assistantScript.playersOnSensor[1];
                }
            }                
        }
        yield return new WaitForSeconds(1f);
        //Atacar
        if (detectedPlayer)
        {
            // At or under swordAttackDistance the melee bool is set, otherwise shoot; with
            // swordAttackDistance 4, a distance of 4 gives melee.
            if (closestPlayerDistance <= swordAttackDistance)
            {
                anim.SetBool("attack", true);
            }
            if (closestPlayerDistance > swordAttackDistance)
            {
                anim.SetBool("shoot", true);
            }
        }
        yield return new WaitForSeconds(0.5f);
        anim.SetBool("shoot", false);
        anim.SetBool("attack", false);
        yield return new WaitForSeconds(2f);
        //Orienta
        if (target != null)
        {
            if (target.transform.position.x < transform.position.x)
            {
                rotateLeft = true;
            }
            if (target.transform.position.x > transform.position.x)
            {
                rotateRight = true;
            }
        }
        
        //Anda de novo
        walkBack = !walkBack;
        // walkBack was just toggled, so the cycles alternate between walking backward and forward,
        // each with its matching animation bool.
        if (walkBack)
        {
            anim.SetBool("walkBack", true);
        }
        if (!walkBack)
        {
            anim.SetBool("walk", true);
        }
        onfight = true;

        yield return new WaitForSeconds(3.5f);
        // The next cycle starts only if isDead is still false after the 3.5 s walk.
        if (!isDead)
        {
            StartCoroutine("ChoseAttack");
        }       
    }
}
