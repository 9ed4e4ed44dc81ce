/*
 * Runs a flying attacker as a set of flag-driven phases inside Update. First the model grows until
 * its x scale passes Xsize. Then FindTarget picks a player and the bat flies toward a point one
 * unit above them, turning to face its direction of travel and playing a single attack animation
 * when close. On arrival it switches to returning, flies to a point 3 left and 15 up, and
 * deactivates there. If isDead is set, every phase is cleared and the bat falls until a downward
 * raycast hits Floor, then deactivates two seconds later.
 */
using System.Collections.Generic;
using UnityEngine;

public class BatMovement : MonoBehaviour
{
    public Animator anim;
    public GameObject model;
    public Vector3 target;
    public float speed;

    public Vector3 normalScale;
    public bool increaseSize;
    public float sizeUpSpeed;
    public float Xsize;

    /// <summary>
    /// Set when growth finishes. It drives the approach toward target.
    /// </summary>
    bool go;
    /// <summary>
    /// Distance from the position at the start of the frame to target, measured before that frame's
    /// move in both the approach and the return.
    /// </summary>
    float distanceTarget;
    bool returning;
    /// <summary>
    /// True when FindTarget found no Player. The bat then heads for a fixed point, skips turning
    /// and never triggers the attack, and player stays unassigned.
    /// </summary>
    bool targetMyself;
    public List<GameObject> CurrentPlayers = new List<GameObject>();
    /// <summary>
    /// Limits the attack animation to one trigger per flight. Nothing in this class clears it
    /// again.
    /// </summary>
    bool oneAttack;
    /// <summary>
    /// Latches the first frame inside 4 units, so the target is refreshed there only once.
    /// </summary>
    bool updatePos;

    GameObject player;
    public bool isDead;
    public BoxCollider bc;
    public BoxCollider attackBc;

    public Quaternion lookLeft;
    public Quaternion lookRight;
    public float rotationSpeed;

    [Header("Raycast Settings -----------")]
    public Transform RaycastOrigin;
    public float RayLength;
    public LayerMask GroundLayer;
    public bool floor;
    bool oneDeath;

    private void Update()
    {
        // The death branch does not return early. Clearing increaseSize, go and returning is what
        // keeps the later branches from running.
        if(isDead)
        {
            RaycastCheckGround();
            bc.enabled = false;
            attackBc.enabled = false;
            increaseSize = false;
            go = false;
            returning = false;
            if(!floor)
            {
                // Falls at half the flight speed; for example, speed 6 gives 3 units per second
                // downward.
                transform.Translate(0, -speed / 2 * Time.deltaTime, 0);
            }
            // oneDeath makes sure Death is scheduled only once after landing.
            if(floor && !oneDeath)
            {
                oneDeath = true;
                Invoke("Death", 2f);
            }
        }
        
        if (increaseSize)
        {
            // Grows uniformly on all three axes. With sizeUpSpeed 2 the scale rises by 2 per
            // second.
            model.transform.localScale += new Vector3(sizeUpSpeed * Time.deltaTime, sizeUpSpeed * Time.deltaTime, sizeUpSpeed * Time.deltaTime);
            if (model.transform.localScale.x > Xsize)
            {
                bc.enabled = true;
                increaseSize = false;
                // FindTarget must run before go is set, because the approach reads player every
                // frame.
                FindTarget();
                go = true;
            }
        }
        if (go)
        {
            if (!targetMyself)
            {
                // When target.x equals the bat's x, neither rotation branch runs, so the model
                // keeps its current facing.
                if (target.x < transform.position.x)
                {
                    float step = rotationSpeed * 100 * Time.deltaTime;
                    model.transform.rotation = Quaternion.RotateTowards(model.transform.rotation, lookLeft, step);
                }
                if (target.x > transform.position.x)
                {
                    float step = rotationSpeed * 100 * Time.deltaTime;
                    model.transform.rotation = Quaternion.RotateTowards(model.transform.rotation, lookRight, step);
                }
            }
            Vector3 thePos = transform.position; 
            distanceTarget = Vector3.Distance(target, thePos);
            // Farther than 4 units, the target keeps tracking the player's current position one
            // unit above the pivot. Inside 4 units it stops following, so the bat commits to a
            // fixed point.
            if (!targetMyself && distanceTarget > 4)
            {
                target = new Vector3(player.transform.position.x, player.transform.position.y + 1, player.transform.position.z);
                
            }
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            // One last refresh of the aim on first entering 4 units. After it, the dive point no
            // longer moves with the player.
            if(distanceTarget < 4 && !updatePos)
            {
                updatePos = true;
                if (!targetMyself)
                {
                    target = new Vector3(player.transform.position.x, player.transform.position.y + 1, player.transform.position.z);
                }
            }
            // Within 3 units the attack animation starts once, and AttackOff clears the Attack
            // bool half a second later.
            if (distanceTarget < 3 && !targetMyself && !oneAttack)
            {
                anim.SetBool("Attack", true);
                oneAttack = true;
                Invoke("AttackOff", 0.5f);
            }
            // Arrival is judged on the pre-move distance, so the bat can be up to one step past
            // the 0.2 threshold before it turns back.
            if (distanceTarget < 0.2f)
            {
                go = false;
                returning = true;
                // The exit point is 3 units left and 15 up from where the dive ended.
                target = new Vector3(transform.position.x-3, transform.position.y + 15, transform.position.z);
            }
        }
        if (returning)
        {
            if (target.x < transform.position.x)
            {
                float step = rotationSpeed * 100 * Time.deltaTime;
                model.transform.rotation = Quaternion.RotateTowards(model.transform.rotation, lookLeft, step);
            }
            if (target.x > transform.position.x)
            {
                float step = rotationSpeed * 100 * Time.deltaTime;
                model.transform.rotation = Quaternion.RotateTowards(model.transform.rotation, lookRight, step);
            }
            // Re-disabled every frame of the retreat, so nothing the attack turned on stays active
            // on the way out.
            attackBc.enabled = false;
            Vector3 thePos = transform.position;
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            distanceTarget = Vector3.Distance(target, thePos);
            if (distanceTarget < 0.2f)
            {
                
                // Reaching the exit point only deactivates the object; none of the phase flags are
                // reset here.
                gameObject.SetActive(false);
            }
        }
    }

    void FindTarget()
    {
        // Rebuilt on every call. When there are more than two players, only the first two found
        // can be chosen.
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));

        if (CurrentPlayers.Count > 1)
        {
            // Integer Random.Range(0, 100) returns 0 to 99, so 0 to 49 picks the first player: a
            // 50% chance.
            if (Random.Range(0, 100) < 50)
            {
                target = new Vector3(CurrentPlayers[0].transform.position.x, CurrentPlayers[0].transform.position.y + 1, CurrentPlayers[0].transform.position.z);
                player = CurrentPlayers[0];
            }
            else
            {
                target = new Vector3(CurrentPlayers[1].transform.position.x, CurrentPlayers[1].transform.position.y + 1, CurrentPlayers[1].transform.position.z);
                player = CurrentPlayers[1];
            }
        }

        if (CurrentPlayers.Count == 1)
        {
            target = new Vector3(CurrentPlayers[0].transform.position.x, CurrentPlayers[0].transform.position.y + 1, CurrentPlayers[0].transform.position.z);
            player = CurrentPlayers[0];
        }
        if (CurrentPlayers.Count < 1)
        {
            // With no players, the bat heads for a point 5 left and 5 up and never reaches an
            // attack.
            target = new Vector3(transform.position.x-5, transform.position.y+5, transform.position.z);
            targetMyself = true;
        }
    }

    void AttackOff()
    {
        anim.SetBool("Attack", false);
    }

    void RaycastCheckGround()
    {
        // Casts straight down in the object's local frame. Only a hit on a Floor-tagged collider
        // in GroundLayer counts, and floor is never cleared once set.
        Vector3 fwd1 = gameObject.transform.TransformDirection(-Vector3.up);
        Debug.DrawRay(RaycastOrigin.position, fwd1 * RayLength, Color.red);
        if (Physics.Raycast(RaycastOrigin.position, fwd1, out RaycastHit hit1, RayLength, GroundLayer) && hit1.transform.tag == "Floor")
        {
            floor = true;
            anim.SetBool("Floor", true);
        }
    }

    void Death()
    {
        gameObject.SetActive(false);
    }
}
