/*
 * Drives a floating head enemy through phases held in bool flags and checked every frame. The
 * phases are an intro flight to startPos, an idle patrol around circuitIdlePoints, a timed attack
 * loop around circuitPoints, and a fall to floorLevel once MutantDeath sets isDead. Reaching
 * startPos lowers the Health shield. Idle switches to the loop after timeAttack seconds, and the
 * last loop point returns the head to idle. DeathHead detaches both brain halves and slides them
 * apart for one second before hiding them.
 */
using UnityEngine;
using System.Collections.Generic;

public class MutantHeadMove : MonoBehaviour
{
    public GameObject childObj;
    public Animator anim;
    public GameObject leftBrain;
    public GameObject rightBrain;

    public ParticleSystem bloodFx;
    [Header("State Settings -----------")]
    public bool isDead;
    public bool intro;
    public bool OnLoop;
    public bool openHead;
    public bool idle;

    [Header("Intro Settings -----------")]
    public Transform startPos;
    public float speed;
    public float rotchildSpeed;
    public Quaternion headRot;

    [Header("Idle Settings -----------")]
    public List<Transform> circuitIdlePoints;
    public int currentIdlePoint;
    public float timeAttack;
    float elapsedAttack;

    [Header("loop Settings -----------")]
    public List<Transform> circuitPoints;
    public int currentPoint;
    public float loopSpeed;
    public float brainRotSpeed;
    public Quaternion normalRotBrain;
    public float rotReturnSpeed;

    [Header("dead Settings -----------")]
    public float floorLevel;
    public float fallSpeed;
    public AudioSource deadSound;
    // Use this for initialization
    void Start()
    {
        // The body collider is enabled here because MutantDeath disables it on death.
        GetComponent<BoxCollider>().enabled = true;
        normalRotBrain = Quaternion.Euler(new Vector3(90, 0, 270));
    }
    void Update()
    {
        if (intro)
        {
            transform.position = Vector3.MoveTowards(transform.position, startPos.position, speed * Time.deltaTime);
            // Scaled by 100: with rotchildSpeed 2, the head turns up to 200 degrees per second
            // toward headRot.
            float step = rotchildSpeed * 100 * Time.deltaTime;
            transform.rotation = Quaternion.RotateTowards(transform.rotation, headRot, step);
            // Exact equality is safe here because MoveTowards returns the target itself once it is
            // within one step.
            if (transform.position == startPos.position)
            {
                intro = false;
                idle = true;
                GetComponent<Health>().shieldOn = false;
            }
        }
        if (idle)
        {
            transform.position = Vector3.MoveTowards(transform.position, circuitIdlePoints[currentIdlePoint].position, speed * Time.deltaTime);
            if (transform.position == circuitIdlePoints[currentIdlePoint].position)
            {
                // With 4 points it cycles 0, 1, 2, 3, then back to 0.
                if (currentIdlePoint < circuitIdlePoints.Count - 1)
                {
                    currentIdlePoint += 1;
                }
                else if (currentIdlePoint >= circuitIdlePoints.Count - 1)
                {
                    currentIdlePoint = 0;
                }
            }
            // The timer grows only while idle. With timeAttack 5, the loop starts after five
            // seconds of idling and the timer restarts at 0.
            elapsedAttack += Time.deltaTime;
            if (elapsedAttack >= timeAttack)
            {
                int numRandom = UnityEngine.Random.Range(0, 100);
                if (numRandom < 50)
                {
                    // currentPoint is reset, so each attack loop starts from the first circuit
                    // point.
                    currentPoint = 0;
                    OnLoop = true;
                }
                if (numRandom >= 50)
                {
                    currentPoint = 0;
                    OnLoop = true;
                }
                elapsedAttack = 0;
                idle = false;
                // The attack animator flag stays true for the whole loop and is cleared when the
                // last point is reached.
                anim.SetBool("attack",true);
            }
        }
        if (OnLoop)
        {
            // The loop uses loopSpeed rather than speed, and spins the left brain about its local
            // x axis at brainRotSpeed degrees per second.
            transform.position = Vector3.MoveTowards(transform.position, circuitPoints[currentPoint].position, loopSpeed * Time.deltaTime);
            leftBrain.transform.Rotate(brainRotSpeed * Time.deltaTime, 0, 0);
          
            if (transform.position == circuitPoints[currentPoint].position)
            {
                if (currentPoint < circuitPoints.Count - 1) 
                {
                    currentPoint += 1;
                }
                // The loop ends on reaching the final circuit point.
                else if (currentPoint >= circuitPoints.Count - 1)
                {
                    // Restores the same rotation value that Start assigns.
                    normalRotBrain = Quaternion.Euler(new Vector3(90, 0, 270));
                    OnLoop = false;
                    anim.SetBool("attack", false);
                    idle = true;
                }
            }
        }

        if (isDead)
        {
            // Translate works in local space by default, so the head falls along its own up axis
            // until its world y reaches floorLevel. Then the floor animation flag is set.
            if(transform.position.y > floorLevel)
            {
                transform.Translate(0, -fallSpeed * Time.deltaTime, 0);
            }
            if (transform.position.y <= floorLevel)
            {
                anim.SetBool("floor", true);
            }
        }

        if (openHead)
        {

            // The left half slides toward its own minus x and down, and the right half toward plus
            // x and down, both at fallSpeed, until OffHead clears openHead.
            leftBrain.transform.Translate(-fallSpeed * Time.deltaTime, -fallSpeed * Time.deltaTime, 0);
            rightBrain.transform.Translate(fallSpeed * Time.deltaTime, -fallSpeed * Time.deltaTime, 0);
        }
    }

    public void DeathHead()
    {
        openHead = true;
        // Unparenting lets the halves move on their own instead of following the falling head.
        leftBrain.transform.parent = null;
        rightBrain.transform.parent = null;
        bloodFx.Play();
        deadSound.Play();
        // OffHead is invoked by name after one second, so it limits how long the halves keep
        // sliding.
        Invoke("OffHead", 1f);
    }
    void OffHead()
    {
        openHead = false;
        leftBrain.SetActive(false);
        rightBrain.SetActive(false);
    }
    public void HeadDestroyed()
    {
        // Deactivating the whole object also stops its Update.
        gameObject.SetActive(false);
    }
}
