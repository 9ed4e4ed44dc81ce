/*
 * Moves an enemy melee soldier along the x axis using boolean state flags (walk, idle,
 * celebrating, dead, airborne) that set a horizontal speed and Animator parameters, which a
 * CharacterController then applies. Each frame Update first runs the ground and front raycasts, so
 * ControllerGrounded and frontTank are current, then turns toward the lookLeft side, then moves.
 * Only after that does the state logic run, so a moveSpeed change takes effect on the next frame.
 * A target is drawn at random from objects tagged Player at start, and again when leaving idle or
 * celebration. Attacks end through a delayed ResetAttacks call that returns the soldier to idle.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeleeSoldierMovement : MonoBehaviour
{
    //el targeteo del enemigo, si lo modificamos a publico desde el Update lo puede detectar
    public List<GameObject> CurrentPlayers = new List<GameObject>();
    public Transform target;

    [Header("State Settings -----------")]
    //estados de nuestro FSM
    public bool walk, celebrating, jumpAttack, jumpCliff, groundAttack, isDead, freezeOnAttack;
    /// <summary>
    /// Absolute gap on x only, refreshed only while walking with a target; both attack range checks
    /// read this value.
    /// </summary>
    public float xDistanceToTarget;
    public bool idle;

    [Header("CC Settings -----------")]
    public GameObject characterModel;
    public Animator anim;

    //datos del personaje
    private Vector3 velocity, moveDirection = Vector3.zero;
    public float moveSpeed, runSpeed, attackSpeed, jumpSpeed, jumpFrontValueSpeed, distanceToJumpObstacles, gravity, rotSpeed, Yrotation;

    private CharacterController controller;

    //datos de rotacion
    public bool lookLeft;
    /// <summary>
    /// rotRight and rotLeft turn the root about Y by 0 and 180 degrees; the other two are the
    /// matching model rotations of 90 and -90 degrees.
    /// </summary>
    private Quaternion rotRight, rotLeft, rotleftModel, rotNormalCharacter;

    private bool onRotRight, onRotLeft;
    public bool rotateThePlayer;
    /// <summary>
    /// Dead zone on x: the target must be further than this to the left or right before facing and
    /// speed change; inside it the previous values are kept.
    /// </summary>
    public float distanceToFlip;

    [Header("walk Settings -----------")]
    //todo lo que usaremos en el walk(estado)
    public bool selectedAttack;
    public float timeIdle;
    /// <summary>
    /// Counts up while idle on the ground; only ResetAttacks sets it back to zero.
    /// </summary>
    public float elapsedTimeIdle;

    [Header("celebrating Settings -----------")]
    //todo lo que se usa en el celebrating(estado)
    public float timeCelebrating;
    public float elapsedCelebrating;

    [Header("Raycast Settings -----------")]
    //datos del raycast
    public Transform RaycastOrigin;
    public float RayLength;
    public LayerMask GroundLayer;
    /// <summary>
    /// Set by RaycastCheckGround rather than CharacterController.isGrounded; every grounded
    /// decision in this class reads it.
    /// </summary>
    public bool ControllerGrounded;

    [Header("Melee soldier Settings -----------")]
    public bool fallIntro;
    public bool onlyGroundAttack;

    //cosas del salto
    public bool jumpOnce;

    public float ResetDuration;
    public bool needReset;

    //cosas del Ataque normal
    public bool attackOnGround;
    /// <summary>
    /// Both ranges are exclusive at each end.
    /// </summary>
    public float maxRangeAttackGround, minRangeAttackGround;
    public float minRangeAttack, maxRangeAttack;

    private bool callOnce;
    private bool emergency;

    //accionador del hitbox (desde el Soldier Hand(script))
    public GameObject AttackHitbox;
    public bool frontTank;

    public Transform RaycastFrontOrigin;
    public float RayFrontLength;
    public LayerMask FrontLayer;

    /// <summary>
    /// Once an obstacle jump sets jumpCliff, it stays true for availableJumpTime seconds, which
    /// blocks another obstacle jump.
    /// </summary>
    public float availableJumpTime, elapsedAvailableJump;

    public bool jumpAttackLock;
    public float resetLockJump;
    /// <summary>
    /// Distance to the point the front ray hit; set to 100 when the ray hits nothing.
    /// </summary>
    public float tankDistance;
    public bool rayContact;

    public bool onJumpMelee;



    // Start is called before the first frame update
    void Start()
    {
        // Cached once here; BasicMovement moves through it every frame.
        controller = GetComponent<CharacterController>();

        //settings del rotado
        rotRight = Quaternion.Euler(new Vector3(0, 0, 0));
        rotLeft = Quaternion.Euler(new Vector3(0, 180, 0));
        rotleftModel = Quaternion.Euler(new Vector3(0, -90, 0));
        rotNormalCharacter = Quaternion.Euler(new Vector3(0, 90, 0));

        rotateThePlayer = true;


        // With two or more players only the first two entries are candidates, each with even odds,
        // because Random.Range(0,100) returns 0 to 99.
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));


        if (CurrentPlayers.Count > 1)
        {
            if (Random.Range(0,100) < 50)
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

        // A null target makes CharacterRotation return early and makes the walk block skip
        // steering and attack selection.
        if (CurrentPlayers.Count < 1)
        {
            target = null;
        }

        

    }




    // Update is called once per frame
    void Update()
    {




        // Grounding must be sampled before rotation and movement, because both depend on
        // ControllerGrounded for this frame.
        RaycastCheckGround();
        CharacterRotation();
        BasicMovement();

        if(jumpCliff)
        {
            elapsedAvailableJump += Time.deltaTime;

            if (elapsedAvailableJump >= availableJumpTime)
            {
                // The modulo keeps the overshoot instead of zero: with availableJumpTime 1 and
                // elapsed 1.02, the next window starts from 0.02.
                elapsedAvailableJump %= availableJumpTime;

                jumpCliff = false;
            }
        }


        //isdead activate
        if (isDead == true)
        {
            walk = false;
            idle = false;
            celebrating = false;

            GetComponent<BoxCollider>().enabled = false;
            AttackHitbox.GetComponent<BoxCollider>().enabled = false;

            if (ControllerGrounded == false)
            {
                if (lookLeft == true)
                {
                    moveSpeed = -3;
                }

                if (lookLeft == false)
                {
                    moveSpeed = 3;
                }
            }
            if (ControllerGrounded == true)
            {
                moveSpeed = 0;
            }



        }



        if (walk == true)
        {

            if (target != null)
            {
                xDistanceToTarget = Mathf.Abs(target.transform.position.x - transform.position.x);

                anim.SetBool("walk", true);


                // An attack is picked once per walk phase; the idle block clears selectedAttack
                // again. Under 3 units it is always a ground attack; otherwise it is a 50/50 roll,
                // for example a distance of 5 with a roll of 72 gives a ground attack and a roll
                // of 30 gives a jump attack.
                if (selectedAttack == false)
                {
                    selectedAttack = true;

                    var randomAttack = Random.Range(0, 100);

                    if (xDistanceToTarget < 3)
                    {
                        groundAttack = true;

                    }

                    if (xDistanceToTarget >= 3)
                    {
                        if (randomAttack >= 50)
                        {
                            groundAttack = true;

                        }

                        if (randomAttack < 50)
                        {
                            jumpAttack = true;

                        }
                    }


                }


                if (ControllerGrounded == true)
                {


                    // Steering at a fixed speed of 3; if the target is within distanceToFlip,
                    // neither branch runs and the last direction stands.
                    if (target.transform.position.x < transform.position.x - distanceToFlip)
                    {
                        lookLeft = true;

                        moveSpeed = -3;
                    }

                    if (target.transform.position.x >= transform.position.x + distanceToFlip)
                    {
                        lookLeft = false;

                        moveSpeed = 3;
                    }


                }

                // In the air the heading cannot change, only be held along lookLeft.
                if (ControllerGrounded == false)
                {
                    if (lookLeft == true)
                    {
                        moveSpeed = -3;
                    }

                    if (lookLeft == false)
                    {
                        moveSpeed = 3;
                    }
                }




            }


            //logica de ataque de suelo
            if (groundAttack == true)
            {
                // Clearing walk stops this check on later frames, so the attack fires once;
                // ResetAttacks follows 0.5 seconds later and returns the soldier to idle.
                if (xDistanceToTarget < maxRangeAttackGround && xDistanceToTarget > minRangeAttackGround)
                {
                    anim.SetBool("attack", true);
                    anim.SetBool("walk", false);

                    anim.SetBool("groundedAttack", true);

                    walk = false;
                    Invoke("ResetAttacks", 0.5f);
                    
                }




               
            }


            //logica de ataque cuerpo a cuerpo
            if (jumpAttack == true)
            {


                if (xDistanceToTarget < maxRangeAttack && xDistanceToTarget > minRangeAttack)
                {
                    walk = false;

                    anim.SetBool("attack", true);

                    // jumpOnce makes BasicMovement apply jumpSpeed on the next grounded frame;
                    // ResetAttacks follows one second later.
                    jumpOnce = true;

                    anim.SetTrigger("jump");
                    anim.SetBool("walk", false);

                    Invoke("ResetAttacks", 1);



                }


                // A target closer than 2.5 units turns a pending jump attack into a ground attack.
                if (xDistanceToTarget < 2.5f)
                {

                    jumpAttack = false;

                    groundAttack = true;


                }






            }

        }

        // Idle only acts on the ground: it clears attack animations, stops the soldier and allows
        // a new attack choice. After timeIdle it walks again, keeping its target when a tank is
        // ahead and drawing a new one otherwise, unless celebrating, which plays taunt 0 instead.
        if (idle == true && ControllerGrounded == true)
        {
            anim.SetBool("JumpNew", false);

            moveSpeed = 0;

            anim.SetBool("walk", false);
            anim.SetBool("attack", false);

            anim.SetBool("groundedAttack", false);

            anim.ResetTrigger("jump");

            selectedAttack = false;

            elapsedTimeIdle += Time.deltaTime;

            if (elapsedTimeIdle >= timeIdle)
            {
                if (frontTank == true)
                {
                    walk = true;
                    idle = false;
                }

                if (frontTank == false)
                {                   

                    if (celebrating == false)
                    {
                        FindNewtarget();

                        walk = true;
                        idle = false;

                    }

                    if (celebrating == true)
                    {
                        anim.SetInteger("TauntNumber", 0);
                        anim.SetBool("Taunt", true);

                    }
                }




            }


        }


        if (celebrating == true)
        {
            // Whatever the value of frontTank, once timeCelebrating passes the taunt ends, a new
            // target is drawn and walking resumes. The timer is zeroed so the next celebration
            // counts from 0.
            elapsedCelebrating += Time.deltaTime;

            if (elapsedCelebrating >= timeCelebrating)
            {
                if (frontTank == false)
                {
                    anim.SetBool("Taunt", false);

                    anim.SetBool("walk", true);

                    celebrating = false;
                    FindNewtarget();
                    idle = false;
                    walk = true;
                    elapsedCelebrating = 0;
                }
                
                if(frontTank == true)
                {
                    anim.SetBool("Taunt", false);

                    anim.SetBool("walk", true);

                    celebrating = false;
                    FindNewtarget();
                    idle = false;
                    walk = true;
                    elapsedCelebrating = 0;
                }


            }


        }




        // Set on every airborne frame by the block below, so this detects the first grounded frame
        // after a jump; landing from an obstacle jump schedules the return to idle.
        if (onJumpMelee == true)
        {

            if (lookLeft == true)
            {
                moveSpeed = -3;
            }

            if (lookLeft == false)
            {
                moveSpeed = 3;
            }



            if (ControllerGrounded == true)
            {
                onJumpMelee = false;

                if(jumpCliff == true)
                {
                    Invoke("ResetAttacks", 0.5f);
                }


            }


        }





        // This overrides any moveSpeed set above for this frame, so airborne speed always follows
        // lookLeft.
        if (ControllerGrounded == false)
        {
            onJumpMelee = true;

            if (lookLeft == true)
            {
                moveSpeed = -3;
            }

            if (lookLeft == false)
            {
                moveSpeed = 3;
            }
        }

        if (CurrentPlayers.Count < 1)
        {
            print("sin playerrrrsss");

            idle = true; 
        }






       


    }

    /// <summary>
    /// Because moveDirection is rebuilt only while grounded, this stops the soldier at once on the
    /// ground but not in the air.
    /// </summary>
    public void AttackGround()
    {
        moveSpeed = 0;
    }

    /// <summary>
    /// Called by delayed Invoke; restarting the idle timer makes the soldier wait the full timeIdle
    /// before walking again.
    /// </summary>
    private void ResetAttacks()
    {
        elapsedTimeIdle = 0;

        jumpAttack = false;
        groundAttack = false;

        idle = true;
    }

   

    

    //peticion de newtarget para el estado celebrando
    private void FindNewtarget()
    {
        // The tag is searched again on each call, so only objects still tagged Player at that
        // moment can be chosen; the selection rule matches Start.
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));


        //si estan los dos vivos escoge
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

        //si esta uno solo vivo escoge ese
        if (CurrentPlayers.Count == 1)
        {
            target = CurrentPlayers[0].transform;

        }

      


        //si estan los dos muertos no escoge
        if (CurrentPlayers.Count < 1)
        {
            target = null;
        }

        
    }


    //aplicacion de las propiedades del movimiento fisico al personaje
    void BasicMovement()
    {
        // Gravity accumulates each frame, for example 20 times 0.02 gives 0.4 per frame. Zeroing a
        // downward velocity when grounded keeps it from building up while standing.
        velocity.y -= gravity * Time.deltaTime;

        controller.Move(velocity * Time.deltaTime);


        if (ControllerGrounded && velocity.y < 0)
        {
            velocity.y = 0;
        }

        if (ControllerGrounded == true)
        {
            moveDirection = new Vector3(moveSpeed, 0, 0);
            
            if(jumpOnce == true)
            {
                // The jump is set after the clamp, so it is not cancelled this frame.
                velocity.y = jumpSpeed;
                jumpOnce = false;
            }


        }

        // Horizontal motion is a separate Move from the vertical one.
        controller.Move(moveDirection * Time.deltaTime);

        
        
    }



 
    void CharacterRotation()
    {

        if (target == null)
        {
            return;
        }

        if (lookLeft == false && rotateThePlayer == true)
        {
            // Turns at rotSpeed times 100 degrees per second: with rotSpeed 5 and a 0.02 s frame
            // that is 10 degrees, so a full 180-degree turn takes 18 frames.
            var step = rotSpeed * 100 * Time.deltaTime;
            transform.rotation = Quaternion.RotateTowards(transform.rotation, rotRight, step);

            characterModel.transform.rotation = Quaternion.RotateTowards(characterModel.transform.rotation, rotNormalCharacter, step);

        }

        if (lookLeft == true && rotateThePlayer == true)
        {
            var step = rotSpeed * 100 * Time.deltaTime;
            transform.rotation = Quaternion.RotateTowards(transform.rotation, rotLeft, step);

            characterModel.transform.rotation = Quaternion.RotateTowards(characterModel.transform.rotation, rotleftModel, step);

        }


    }

    //en esta funcion manejaremos la comprobacion del raycast
    void RaycastCheckGround()
    {
        // Only hits tagged Floor or Tank count as ground. A hit with any other tag leaves
        // ControllerGrounded and isGrounded at their previous values.
        Vector3 fwd = gameObject.transform.TransformDirection(Vector3.down * 1);

        Debug.DrawRay(RaycastOrigin.position, fwd * RayLength, Color.red);

        RaycastHit hit;

        if (Physics.Raycast(RaycastOrigin.position, fwd, out hit, RayLength, GroundLayer))
        {
            if (hit.transform.tag == "Floor")
            {
                ControllerGrounded = true;

                anim.SetBool("isGrounded", true);


            }

                if (hit.transform.tag == "Tank")
            {
                ControllerGrounded = true;

                anim.SetBool("isGrounded", true);


            }




        }

        else
        {
            ControllerGrounded = false;

            anim.SetBool("isGrounded", false);

        }

        if (isDead == true && ControllerGrounded == true)
        {
            controller.enabled = false;
        }

        // Local right turns with the root, so after rotLeft (180 degrees about Y) this ray points
        // toward negative x, the way the soldier faces.
        Vector3 fwdfront = gameObject.transform.TransformDirection(Vector3.right);

        Debug.DrawRay(RaycastFrontOrigin.position, fwdfront * RayFrontLength, Color.blue);

        RaycastHit hitFront;

        if (Physics.Raycast(RaycastFrontOrigin.position, fwdfront, out hitFront, RayFrontLength, FrontLayer))
        {

            if (hitFront.transform.tag == "Tank")
            {

                tankDistance = Vector3.Distance(transform.position, hitFront.point);

                frontTank = true;

                // The obstacle jump writes velocity.y directly instead of using jumpOnce, cancels
                // a pending jump attack and opens the jumpCliff window so it cannot repeat until
                // that runs out.
                if (ControllerGrounded == true && walk == true && tankDistance < distanceToJumpObstacles  && isDead == false && jumpCliff == false)
                {
                    attackOnGround = false;
                    jumpAttack = false;
                    velocity.y = jumpFrontValueSpeed;

                    frontTank = true;
                    walk = false;

                    onJumpMelee = true;
                    anim.SetTrigger("jump");

                    jumpCliff = true;
                    anim.SetBool("JumpNew", true);

                    print(moveSpeed);
                    print("SALTAMOS");
                    
                }
            }


        }

        else
        {
            tankDistance = 100;
            frontTank = false;
        }




    }





}
