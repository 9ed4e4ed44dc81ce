/*
 * Moves a roach enemy with a CharacterController. Start reads the camera's left and right edge
 * transforms to choose a facing and a signed horizontal speed; Update applies gravity, jumps once
 * when it leaves ground while on camera, and starts an attack when a player is within
 * attackDistance on X. Ground comes from a downward raycast that only counts hits tagged Floor.
 * When AlienDeath sets isDead, the collider is disabled and EnemySoldierFadeOut is enabled 1.5
 * seconds later, and RoachAttackAnim clears onAttack and reset after each attack.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoachMovement : MonoBehaviour
{
    public CharacterController controller;
    public GameObject model;
    public Animator anim;

    Vector3 velocity;
    public float moveSpeed;
    public float runSpeed;
    public float jumpSpeed;
    public float gravity;

    private bool jumpOnce;
    Transform myPosToShootLeft;
    Transform myPosToShootRight;

    bool onJump;
    public bool onCamera;
    public bool reset;
    public bool isDead;
    bool callOnce;

    public bool automaticRun;
    public bool runLeft;

    [Header("Raycast Settings -----------")]
    public Transform RaycastOrigin;
    public float RayLength;
    public LayerMask GroundLayer;
    public bool ControllerGrounded;

    [Header("Attack Settings -----------")]
    public bool onAttack;
    public float attackDistance;
    public float currentDistance;
    public float currentDistancep2;
    public BoxCollider bcAttack;
    public List<GameObject> CurrentPlayers = new List<GameObject>(); // Players

    void Start()
    {
        myPosToShootLeft = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CamPlataforma>().leftPos;
        myPosToShootRight = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CamPlataforma>().rightPos;

        if (automaticRun)
        {
            // With runLeft, only a roach spawned right of the right edge turns to 270 degrees and
            // moves at -runSpeed; otherwise its inspector moveSpeed stays.
            if (runLeft)
            {
                if (this.transform.position.x > myPosToShootRight.position.x)
                {
                    model.transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
                    moveSpeed = -runSpeed;
                }
            }
            else
            {
                model.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
                moveSpeed = runSpeed;
            }
        }

        // Without automaticRun the spawn side decides: left of the left edge runs right at
        // runSpeed, right of the right edge runs left, and between the edges moveSpeed is kept.
        if(!automaticRun)
        {
            if (this.transform.position.x < myPosToShootLeft.position.x)
            {
                model.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
                moveSpeed = runSpeed;
            }

            if (this.transform.position.x > myPosToShootRight.position.x)
            {
                model.transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
                moveSpeed = -runSpeed;
            }
        }
        
    }
    private Vector3 moveDirection = Vector3.zero;
    void Update()
    {
        if (isDead)
        {
            if(!callOnce)
            {
                callOnce = true;
                GetComponent<BoxCollider>().enabled = false;
                Invoke("Deactivate", 1.5f);
            }
            // Horizontal speed is zeroed only once the raycast reports ground, so a roach killed
            // in the air keeps drifting as it falls.
            if (ControllerGrounded)
            {
                moveSpeed = 0;
            }
        }
        

        if (!onAttack && !reset && !isDead)
        {
            // Players are searched every frame; only the first two are measured, on X only, and
            // either one can start the attack.
            CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
            if (CurrentPlayers.Count > 0)
            {
                currentDistance = Mathf.Abs(CurrentPlayers[0].transform.position.x - transform.position.x);
                if (currentDistance < attackDistance)
                {
                    onAttack = true;
                    reset = true;
                }
            }
            if (CurrentPlayers.Count > 1)
            {
                currentDistancep2 = Mathf.Abs(CurrentPlayers[1].transform.position.x - transform.position.x);
                if (currentDistancep2 < attackDistance)
                {
                    onAttack = true;
                    reset = true;
                }
            }           
        }

        anim.SetBool("Grounded", ControllerGrounded);
        anim.SetBool("Attack", onAttack);
        //checkeo esta en camara?
        if (transform.position.x > myPosToShootLeft.position.x && transform.position.x < myPosToShootRight.position.x)
        {
            onCamera = true;
        }

        RaycastCheckGround();

        if (ControllerGrounded == false)
        {
            
            if(!onJump)
            {
                // Leaving ground on camera triggers one jump; onJump stays set until the raycast
                // finds Floor again.
                if (onCamera&&!isDead)
                {
                    jumpOnce = true;
                    anim.SetTrigger("Jump");
                    onJump = true;
                }
            }
        }

        velocity.y -= gravity * Time.deltaTime;

        controller.Move(velocity * Time.deltaTime);

        // Fall speed builds up in velocity.y and is zeroed on landing so it does not keep growing
        // while grounded.
        if (controller.isGrounded && velocity.y < 0)
        {
            velocity.y = 0;
        }
        moveDirection = new Vector3(moveSpeed,0,0);

        // The jump speed is set after this frame's vertical move, so it lifts the roach from the
        // next frame.
        if (jumpOnce)
        {
            velocity.y = jumpSpeed;
            jumpOnce = false;
        }

        controller.Move(moveDirection * Time.deltaTime);
    }

    void RaycastCheckGround()
    {
        RaycastHit hit;

        Vector3 direccion = gameObject.transform.TransformDirection(-Vector3.up);
        Debug.DrawRay(RaycastOrigin.position, direccion * RayLength, Color.red);

        //si estoy en el suelo
        if (Physics.Raycast(RaycastOrigin.position, direccion, out hit, RayLength, GroundLayer))
        {
            // A GroundLayer hit not tagged Floor leaves ControllerGrounded unchanged instead of
            // setting it false.
            if (hit.transform.tag == "Floor")
            {
                ControllerGrounded = true;
                if (onJump)
                {
                    onJump = false;
                    anim.ResetTrigger("Jump");

                }
            }
        }

        //si estoy en el aire
        else
        {
            ControllerGrounded = false;
        }
    }

    void Deactivate()
    {
        GetComponent<EnemySoldierFadeOut>().enabled = true;
    }
}
