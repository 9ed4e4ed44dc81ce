/*
 * Runs a fly as a loop of flag-driven states. In Idle it circles rotationCenter and, once
 * canAttack is set, counts up to maxTimeIdle before FindTarget picks a player. preAttack moves it
 * to startPoint, then onAttack follows an upward arc from startPoint to the target over duration.
 * returning follows a downward-bending arc home, and preIdle settles on the home point and resets
 * the per-attack flags before Idle resumes. isDead overrides everything: the fly falls until a
 * raycast finds Floor, starts a fade two seconds later and deactivates ten seconds after death.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlyMovement : MonoBehaviour
{
    public List<GameObject> CurrentPlayers = new List<GameObject>();

    public Animator anim;
    public GameObject model;
    public GameObject MasterCoCoon;
    /// <summary>
    /// Offset added to the cocoon's y to give roofValue each living frame.
    /// </summary>
    public float Ydif;
    public float roofValue;
    /// <summary>
    /// When set, it ends the current attack. It is cleared only when the fly settles back home.
    /// </summary>
    public bool targetDead;
    Health hpScript;
    /// <summary>
    /// Idle time accumulates only while this is true. CocoonSensor sets it when the camera comes
    /// close.
    /// </summary>
    public bool canAttack;
    

    [Header("State Settings -----------")]
    public bool isDead;
    public bool Idle;
    public bool preAttack;
    public bool onAttack;
    public bool returning;
    public bool preIdle;
    

    [Header("Idle Settings -----------")]
    public Transform rotationCenter;
    public float rotationRadius;
    public float angularSpeed;
    float posx;
    float posY;
    /// <summary>
    /// Orbit angle in radians, fed to Cos and Sin. It grows by angularSpeed per second.
    /// </summary>
    float angle;
    float elapsedIdle;
    public float maxTimeIdle;
    public float rotSpeed;

    [Header("Attack Settings -----------")]
    public Transform target;
    Vector3 firstFramePos;
    float distanceToStartPosition;
    public BoxCollider attackBc;
    public BoxCollider bc;

    [Header("go Settings -----------")]
    public Transform startPoint;
    public Transform endPoint;
    public float maxHeight = 5f;
    public float duration = 2f;
    public float startTime;
    public float timeSinceStart;
    private bool takeOnce;
    float distanceToTarget;
    public float distanceTargetAttack;
    bool oneAttack;
    Vector3 endPos;
    /// <summary>
    /// Counts frames spent chasing a target above roofValue while checkear is set. Past 120, the
    /// attack is abandoned.
    /// </summary>
    public float framesOnSamePosition;
    public bool checkear;

    [Header("Back Settings -----------")]
    public Transform startPointb;
    public Transform endPointb;
    public float maxHeightb = 5f;
    public float durationb = 2f;
    private float startTimeb;
    private float timeSinceStartb;
    private bool takeOnceb;
    public float distanceTargetAttackb;
    public Quaternion lookRight;
    public Quaternion lookLeft;
    public float limitRightX;
    public float limitLeftX;

    [Header("Dead Settings -----------")]
    public float downSpeed;
    public bool OnFloor;
    bool invokeDestroy;
    float elapsedDead;

    [Header("Raycast Settings -----------")]
    public Transform RaycastOrigin;
    public float RayLength;
    public LayerMask GroundLayer;
    // Start is called before the first frame update
    void Start()
    {
        // Integer Random.Range gives 3, 4 or 5 seconds of idling before the first attack.
        maxTimeIdle = Random.Range(3, 6);
        duration = Random.Range(2.5f,4);
    }

    // Update is called once per frame
    void Update()
    {
        if (!isDead)
        {
            if (onAttack)
            {
                // A one-unit dead zone on each side stops the fly from flipping back and forth
                // when the target is nearly in line with it.
                if (target.transform.position.x < transform.position.x - 1)
                {
                    float step = rotSpeed * 100 * Time.deltaTime;
                    model.transform.rotation = Quaternion.RotateTowards(model.transform.rotation, lookLeft, step);
                }
                if (target.transform.position.x > transform.position.x + 1)
                {
                    float step = rotSpeed * 100 * Time.deltaTime;
                    model.transform.rotation = Quaternion.RotateTowards(model.transform.rotation, lookRight, step);
                }
            }
        }
        if (isDead)
        {
            Idle = false;
            preAttack = false;
            onAttack = false;
            returning = false;
            preIdle = false;
            bc.enabled = false;
            attackBc.enabled = false;
            elapsedDead += Time.deltaTime;
            if(!OnFloor)
            {
                transform.Translate(0, -downSpeed * Time.deltaTime, 0);
            }
            // The ground check runs after this frame's fall, so landing is detected on the new
            // position.
            RaycastCheckGround();
            if(OnFloor && !invokeDestroy)
            {
                anim.SetBool("onFloor", OnFloor);
                invokeDestroy = true;
                // invokeDestroy keeps Offf from being scheduled more than once.
                Invoke("Offf", 2f);
            }
            // Ten seconds after death, the object deactivates whether or not it landed.
            if(elapsedDead>10)
            {
                gameObject.SetActive(false);
            }

        }
        if (!isDead)
        {
            // roofValue tracks the cocoon so the above-roof test follows it if it moves.
            roofValue = MasterCoCoon.transform.position.y + Ydif;
        }
        if (Idle)
        {
            posx = rotationCenter.position.x + Mathf.Cos(angle) * rotationRadius;
            posY = rotationCenter.position.y + Mathf.Sin(angle) * rotationRadius;
            transform.position = new Vector3(posx, posY, transform.position.z);
            angle = angle + Time.deltaTime * angularSpeed;

            if (angle >= 360f) { angle = 0f; }
            if(canAttack)
            {
                elapsedIdle += Time.deltaTime;
            }
            
            // The modulo keeps the overshoot instead of zeroing it; for example, 4.02 with a
            // maximum of 4 leaves 0.02. FindTarget may find nobody, in which case Idle continues.
            if (elapsedIdle >= maxTimeIdle)
            {
                elapsedIdle %= maxTimeIdle;
                FindTarget();
            }
        }
        if(preAttack)
        {
            distanceToStartPosition = Vector3.Distance(transform.position, startPoint.position);
            transform.position = Vector3.MoveTowards(transform.position, startPoint.position, angularSpeed * Time.deltaTime);
            // The fly waits at startPoint for as long as the target is inactive.
            if (distanceToStartPosition <= 0.1f && target.gameObject.activeInHierarchy)
            {
                // The home point is the last orbit position, not where the fly stands now, with z
                // taken from the current position.
                firstFramePos = new Vector3(posx, posY, transform.position.z);
                preAttack = false;
                onAttack = true;
            }

        }
        if (onAttack)
        {
            // startTime is latched once per attack and cleared again in preIdle.
            if (!takeOnce)
            {
                startTime = Time.time; // Actualizamos "startTime"
                takeOnce = true;
            }
            // An inactive target counts as dead; a Health component overwrites it with its own
            // dead flag.
            if(!target.gameObject.activeInHierarchy)
            {
                targetDead = true;
            }
            if (hpScript != null)
            {
                targetDead = hpScript.dead;
            }
            if (takeOnce)
            {
                timeSinceStart = Time.time - startTime;
                // For example, with duration 3, 1.5 seconds in gives 0.5, the top of the arc.
                float percentageComplete = Mathf.Clamp01(timeSinceStart / duration);
                Vector3 start = startPoint.position;
                // Below roofValue the arc ends on the target itself, because endPoint is the
                // target's transform. Otherwise it ends at the target's x at the cocoon's height.
                if(target.transform.position.y<roofValue)
                {
                    endPos = endPoint.position;
                }
                else
                {
                    endPos = new Vector3(target.position.x, MasterCoCoon.transform.position.y, transform.position.z);
                    if(checkear)
                    {
                        framesOnSamePosition += 1;
                    }
                    print("buscando arriba");
                }
                //Llamamos el método para calcular la siguiente posición
                Vector3 currentPosition = CalculateParabolicPosition(start, endPos, percentageComplete, maxHeight);
                transform.position = currentPosition;
                distanceToTarget = Vector3.Distance(transform.position, target.position);
                
            }
            // The attack animation starts once per attack, when the fly comes within
            // distanceTargetAttack of the target.
            if(distanceToTarget<=distanceTargetAttack && !oneAttack)
            {
                oneAttack = true;
                anim.SetBool("Attack", true);
            }
            // The attack ends on reaching the target's position, on a long above-roof chase, on
            // target death, or on leaving the allowed x range.
            if (transform.position == endPoint.position || framesOnSamePosition>120 || targetDead || transform.position.x > limitRightX || transform.position.x < limitLeftX )
            {
                
                returning = true;
                onAttack = false;
                attackBc.enabled = false;
                
            }

        }
        if (returning)
        {
            // Run once per return: it stamps the start time, clears the attack animation and rolls
            // a new idle wait of 3 to 5 seconds.
            if (!takeOnceb)
            {
                startTimeb = Time.time; // Actualizamos "startTime"
                takeOnceb = true;
                anim.SetBool("Attack", false);
                maxTimeIdle = Random.Range(3, 6);
            }
            if (takeOnceb)
            {
                timeSinceStartb = Time.time - startTimeb;
                float percentageComplete2 = Mathf.Clamp01(timeSinceStartb / durationb);
                // The start is taken from the current position each frame, so each frame's
                // interpolation begins from wherever the fly now is.
                Vector3 start2 = transform.position;
                Vector3 end2 = firstFramePos;
                //Llamamos el método para calcular la siguiente posición
                Vector3 currentPosition2 = CalculateParabolicPositionb(start2, end2, percentageComplete2, maxHeightb);
                transform.position = currentPosition2;
                float step = rotSpeed * 100 * Time.deltaTime;
                model.transform.rotation = Quaternion.RotateTowards(model.transform.rotation, lookRight, step);

                distanceTargetAttackb = Vector3.Distance(transform.position, end2);
                // Within 2 units of home, control passes to preIdle to finish the approach.
                if(distanceTargetAttackb<2)
                {
                    preIdle = true;
                    returning = false;
                }
            }
        }

        if (preIdle)
        {
            float step =rotSpeed * 100 * Time.deltaTime;
            if(model.transform.rotation !=lookLeft)
            { 
                model.transform.rotation = Quaternion.RotateTowards(model.transform.rotation, lookLeft, step);
            }
            transform.position = Vector3.MoveTowards(transform.position, firstFramePos, angularSpeed * Time.deltaTime);
            // MoveTowards lands exactly on the point, so this equality is reached.
            if (transform.position == firstFramePos)
            {
                // Every per-attack flag and counter is cleared here, so the next FindTarget starts
                // a clean cycle.
                targetDead = false;
                duration = Random.Range(2.5f, 4);
                elapsedIdle = 0;
                preIdle = false;
                Idle = true;
                takeOnce = false;
                takeOnceb = false;
                oneAttack = false;
                framesOnSamePosition = 0;
                checkear = false;
            }

        }


    }

    /// <summary>
    /// Lerp gives the straight-line point, and sin(t·π) adds nothing at the ends and the full
    /// height at t = 0.5. For example, height 5 at t = 0.25 adds about 3.54.
    /// </summary>
    Vector3 CalculateParabolicPosition(Vector3 start, Vector3 end, float t, float height)
    {
        float parabola = Mathf.Sin(t * Mathf.PI);  // Esto da un valor de 0 a 1, pasa por 0.5 en la mitad del movimiento. 
        //Se puede utilizar algo asi para que pase por otro porcentaje diferente por ejemplo 0.25
        return Vector3.Lerp(start, end, t) + Vector3.up * parabola * height;  // Subimos o bajamos la parabola segun la altura que definamos.
    }
    /// <summary>
    /// Same curve as the upward version but bent downward by the height.
    /// </summary>
    Vector3 CalculateParabolicPositionb(Vector3 start, Vector3 end, float t, float height)
    {
        float parabola = Mathf.Sin(t * Mathf.PI);  // Esto da un valor de 0 a 1, pasa por 0.5 en la mitad del movimiento. 
                                                   //Se puede utilizar algo asi para que pase por otro porcentaje diferente por ejemplo 0.25
        return Vector3.Lerp(start, end, t) + -Vector3.up * parabola * height;  // Subimos o bajamos la parabola segun la altura que definamos.
    }


    void FindTarget()
    {
        // Rebuilt on each call. When there are more than two players, only the first two found can
        // be chosen.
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
            Idle = false;
            preAttack = true;
            // endPoint becomes the target's transform, so the arc's end moves with the player.
            endPoint = target;
            hpScript = target.GetComponent<Health>();
        }

        if (CurrentPlayers.Count == 1)
        {
            target = CurrentPlayers[0].transform;
            Idle = false;
            preAttack = true;
            endPoint = target;
            hpScript = target.GetComponent<Health>();
        }
        if (CurrentPlayers.Count < 1)
        {
            // With no players the fly stays in Idle and its timer starts over.
            target = null;
            elapsedIdle = 0;
            hpScript = null;
        }
    }
    void RaycastCheckGround()
    {

        Vector3 fwd1 = gameObject.transform.TransformDirection(-Vector3.up);
        Debug.DrawRay(RaycastOrigin.position, fwd1 * RayLength, Color.red);
        // Casts straight down in local space. Only a Floor-tagged hit in GroundLayer counts, and
        // OnFloor is never cleared.
        if (Physics.Raycast(RaycastOrigin.position, fwd1, out RaycastHit hit1, RayLength, GroundLayer) && hit1.transform.tag == "Floor")
        {
            OnFloor = true;
        }
    }
    void Offf()
    {
        // Starts the fade-out component two seconds after landing.
        GetComponent<EnemySoldierFadeOut>().enabled = true;
    }
}
