/*
 * Boss body that walks in to introPos, then pauses to detach its head and hand it to
 * MutantHeadMove. After that it patrols between x = -7 and 7, turning at each end. Update does the
 * per-frame movement and child rotation. HeadOff runs once after the intro. Public StartAttack
 * runs Attacking only while onfight; Attacking stops the walk, plays the attack and reactivates
 * triggerSensorFront after 2 s. Setting isDead stops all coroutines and disables the script.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MutantBodyMove : MonoBehaviour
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
    public MutantBodyAssistant assistantScript;
    public List<GameObject> CurrentPlayers = new List<GameObject>();

    [Header("Head Settings -----------")]
    public GameObject headObj;

    [Header("Child Settings -----------")]
    public Animator anim;
    public GameObject model3d;
    public Quaternion childRotRight, childRotLeft;
    public float rotchildSpeed;

    [Header("Attack Settings -----------")]    
    public bool walkBack;
    public float timeResetAttack;
    public GameObject triggerSensorFront;
    public GameObject bcAttack;
    public bool detectedPlayer;
    public float swordAttackDistance, closestPlayerDistance;
    public GameObject target;
    [Header("Body Settings -----------")]
    public AudioSource brainOffSound;
    public ParticleSystem bloodFx;
    void Start()
    {
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
        if (CurrentPlayers.Count > 1)
        {
            hpScript.CurrentHp = hpScript.CurrentHp * 1.5f;
        }

    }

    void Update()
    {
        if (isDead)
        {
            // Stopping the coroutines keeps HeadOff or Attacking from turning walking and onfight
            // back on; disabling the component ends Update from the next frame.
            StopAllCoroutines();
            enabled = false;
        }
        if (OnIntro)
        {
            transform.position = Vector3.MoveTowards(transform.position, introPos.position, (speed * 2) * Time.deltaTime);
            if (transform.position == introPos.position)
            {
                OnIntro = false;
                onfight = true;
                hpScript.shieldOn = false;
                // Starts only once, because OnIntro is cleared in the same step.
                StartCoroutine("HeadOff");
            }
            if (Mathf.Abs(transform.position.z - introPos.position.z) < distanceRotIntro)
            {
                if (!introRotLeft)
                {
                    rotateRight = true;
                }
                if (introRotLeft)
                {
                    rotateLeft = true;
                }
            }
        }

        if (onfight)
        {
            // Walking happens only while the model faces exactly one side, so at ±7 the body
            // stands still until the turn finishes, then walks the other way.
            if (model3d.transform.rotation == childRotRight)
            {
                transform.Translate(speed * Time.deltaTime, 0, 0);
                if (transform.position.x > 7)
                {
                    rotateLeft = true;
                    rotateRight = false;
                }
            }
            if (model3d.transform.rotation == childRotLeft)
            {
                transform.Translate(-speed * Time.deltaTime, 0, 0);
                if (transform.position.x < -7)
                {
                    rotateRight = true;
                    rotateLeft = false;
                }
            }
        }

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

    /// <summary>
    /// After 1.5 s it stops walking; 2 s later the blood effect and sound play; 2.5 s later the
    /// head is unparented and its MutantHeadMove enabled; 3 s later walking resumes and the sensor
    /// returns 1 s after that.
    /// </summary>
    IEnumerator HeadOff()
    {
        yield return new WaitForSeconds(1.5f);
        onfight = false;
        anim.SetBool("walk", false);
        yield return new WaitForSeconds(2f);
        bloodFx.Play();
        brainOffSound.Play();
        yield return new WaitForSeconds(2.5f);        
        // Unparenting leaves the head at its world position instead of following the body.
        headObj.transform.parent = null;
        headObj.GetComponent<MutantHeadMove>().enabled = true;
        yield return new WaitForSeconds(3f);
        anim.SetBool("walk", true);
        onfight = true;
        hpScript.shieldOn = false;
        yield return new WaitForSeconds(1f);
        triggerSensorFront.SetActive(true);
    }

    public void StartAttack()
    {
        // Both HeadOff and Attacking clear onfight, so this guard blocks a second attack while one
        // is running or during the head pause.
        if (onfight)
        {
            StartCoroutine("Attacking");            
        }
    }

    IEnumerator Attacking()
    {
        onfight = false;
        anim.SetBool("walk", false);

        yield return new WaitForSeconds(1f);
        anim.SetBool("attack", true);
        // The attack bool is held for timeResetAttack seconds before walking resumes.
        yield return new WaitForSeconds(timeResetAttack);
        anim.SetBool("attack", false);
        anim.SetBool("walk", true);
        onfight = true;
        yield return new WaitForSeconds(2f);
        triggerSensorFront.SetActive(true);
    }
}
