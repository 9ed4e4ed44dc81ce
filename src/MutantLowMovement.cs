/*
 * Drives a low mutant. It walks in to introPos, then paces along its x axis between leftMinPos and
 * rightMaxPos while onfight is set, turning its model to face the way it walks. MutantLowSensor
 * pauses pacing to attack, MutantLowAssistant resumes it, and ResetAttack re-arms the sensor after
 * timeResetAttack. With more than one Player-tagged object at start, its health rises by half.
 */
using UnityEngine;
using System.Collections.Generic;

public class MutantLowMovement : MonoBehaviour
{
    [Header("General Settings -----------")]
    public bool isDead;
    public float speed;
    public Transform leftMinPos;
    public Transform rightMaxPos;
    public bool OnIntro;
    public Transform introPos;
    public bool introRotLeft;
    public bool rotateLeft;
    public bool rotateRight;
    public bool onfight;
    /// <summary>
    /// The private walking direction. Neither flag is set until the intro reaches distanceRotIntro,
    /// and each turn point sets exactly one of them.
    /// </summary>
    bool moveR;
    bool moveL;
    public float distanceRotIntro;
    public Health hpScript;

    [Header("Child Settings -----------")]
    public Animator anim;
    public GameObject model3d;
    public Quaternion childRotRight;
    public Quaternion childRotLeft;
    public float rotchildSpeed;

    [Header("Attack Settings -----------")]
    public bool canAttack;
    public float timeResetAttack;
    public GameObject triggerSensorFront;
    public GameObject bcAttack;

    public List<GameObject> CurrentPlayers = new List<GameObject>();
    // Use this for initialization
    void Start()
    {
        // Players are counted once at start. With two of them, a CurrentHp of 100 becomes 150.
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
        if(CurrentPlayers.Count > 1)
        {
            hpScript.CurrentHp = hpScript.CurrentHp * 1.5f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (OnIntro)
        {
            // The intro walk moves at half speed.
            transform.position = Vector3.MoveTowards(transform.position, introPos.position, speed / 2 * Time.deltaTime);
            if(transform.position == introPos.position)
            {
                OnIntro = false;
                onfight = true;
                triggerSensorFront.SetActive(true);
                hpScript.shieldOn = false;
            }
            // Once the z distance to introPos drops below distanceRotIntro, introRotLeft picks the
            // first turn and walking direction, so pacing can begin as soon as onfight is set on
            // arrival.
            if (Mathf.Abs(transform.position.z - (introPos.position.z)) < distanceRotIntro)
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
        if (onfight && !isDead)
        {
            if (moveR)
            {
                // Translate moves along local x, while the bound checks use world x, so the
                // mutant's root rotation decides which way reaches rightMaxPos.
                transform.Translate(speed * Time.deltaTime, 0, 0);
                if (transform.position.x >= rightMaxPos.position.x)
                {
                    rotateRight = false;
                    rotateLeft = true;
                    moveR = false;
                    moveL = true;
                }
            }
            if (moveL)
            {
                transform.Translate(-speed * Time.deltaTime, 0, 0);
                if (transform.position.x <= leftMinPos.position.x)
                {
                    rotateRight = true;
                    rotateLeft = false;
                    moveL = false;
                    moveR = true;
                }
            }
        }
        // Turning does not depend on onfight, so the model keeps finishing its turn during an
        // attack.
        if (rotateRight && !isDead)
        {
            float step = rotchildSpeed * 100 * Time.deltaTime;
            model3d.transform.rotation = Quaternion.RotateTowards(model3d.transform.rotation, childRotRight, step);
        }
        if (rotateLeft && !isDead)
        {
            float step = rotchildSpeed * 100 * Time.deltaTime;
            model3d.transform.rotation = Quaternion.RotateTowards(model3d.transform.rotation, childRotLeft, step);
        }
    }

    /// <summary>
    /// Run by MutantLowSensor through Invoke after timeResetAttack. It reactivates the sensor
    /// object, which switched itself off.
    /// </summary>
    public void ResetAttack()
    {
        canAttack = true;
        triggerSensorFront.SetActive(true);
    }
}
