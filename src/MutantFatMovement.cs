/*
 * Fat mutant that walks slowly to introPos, then patrols between leftMinPos and rightMaxPos,
 * turning its child model at each end. Its direction comes from moveR and moveL, which the intro
 * sets from introRotLeft. Unlike the other movers, it keeps translating while the model is still
 * turning. MutantSensor triggers attacks through canAttack, and ResetAttack re-enables them after
 * timeResetAttack.
 */
using System.Collections.Generic;
using UnityEngine;

public class MutantFatMovement : MonoBehaviour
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
    public List<GameObject> CurrentPlayers = new List<GameObject>();

    [Header("Child Settings -----------")]
    public Animator anim;
    public GameObject model3d;    
    public Quaternion childRotRight, childRotLeft;
    public float rotchildSpeed;

    [Header("Attack Settings -----------")]
    public bool canAttack;
    public float timeResetAttack;
    public BoxCollider triggerSensorFront;
    public GameObject bcAttack;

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
        if (OnIntro)
        {
            // The intro runs at half speed, so a speed of 4 moves 2 units per second.
            transform.position = Vector3.MoveTowards(transform.position, introPos.position, (speed/2) * Time.deltaTime);
            if (transform.position == introPos.position)
            {
                OnIntro = false;
                onfight = true;                
                triggerSensorFront.enabled = true;
                hpScript.shieldOn = false;
            }
            // Any positive distanceRotIntro sets the patrol direction at the latest on the arrival
            // frame, since the z gap is then 0.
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
            if (moveR)
            {
                transform.Translate(speed * Time.deltaTime, 0, 0);
                // With rightMaxPos.x at 6, crossing 6 switches to moving left and starts the left
                // turn; the left bound works the same way.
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
    /// Called by name through Invoke from MutantSensor.
    /// </summary>
    public void ResetAttack()
    {
        canAttack = true;
    }
}
