/*
 * Drives a small arachnid that walks along its x axis toward a randomly chosen player, either on
 * the ground or upside down on a ceiling from which it may drop after a random walk time. Start
 * picks the target, the direction, the model orientation and whether a ceiling spawn will drop.
 * Update moves it every frame, counts walk time only after it has entered the camera band, and
 * deactivates it once it leaves that band by more than 5 units. RaycastCheck sets roof and floor
 * from upward and downward rays; these end a fall and let a dead arachnid stop and enable its
 * fade-out two seconds later.
 */
using System.Collections.Generic;
using UnityEngine;

//Script to manage the movemente and fall of the Arachnid enemy (Small enemy or arms of boss)
public class AracnidMovement : MonoBehaviour
{
    public Transform target;
    public BoxCollider bc;
    public BoxCollider attackBc;

    [Header("General Settings -----------")]
    public bool onFloor;
    public GameObject model;
    public Animator anim;
    public float moveSpeed;
    public float fallSpeed;
    public float runSpeed;
    public float gravity;
    public float rotSpeed;
    private Transform myPosToShootLeft;
    private Transform myPosToShootRight;
    public bool onCamera;

    [Header("Raycast Settings -----------")]
    public Transform RaycastOriginHead;
    public Transform RaycastOrigLegs;
    public float RayLength;    
    public LayerMask GroundLayer;
    public bool ControllerGrounded;

    [Header("States Settings -----------")]
    public float chanceDrop;
    public float chanceDropMargin;
    public bool drop;
    public bool floor;
    public float walkTime;
    private float elapsedWalk;
    public bool fall;
    private bool once;
    

    private Quaternion rotRight;
    private Quaternion rotLeft;


    public bool isDead;
    public bool roof;
    public float roffLength;
    public bool deadRotate;
    private Quaternion deadRotation;
    private bool invokeOnce;
    public bool spawnLeft;
    public bool spawnLeftGround;

    private void Start()
    {
        // Needs an object tagged MainCamera that carries CamPlataforma; its leftPos and rightPos
        // mark the x band used for onCamera and for despawning.
        myPosToShootLeft = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CamPlataforma>().leftPos;
        myPosToShootRight = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CamPlataforma>().rightPos;

        // These two facings are the targets the model turns toward while it falls, chosen by
        // spawnLeft.
        rotRight = Quaternion.Euler(new Vector3(0f, 270f, 0));
        rotLeft = Quaternion.Euler(new Vector3(0f, 90f, 0));

        deadRotation = Quaternion.Euler(new Vector3(0f, 270f, 110f));

        if (onFloor == false)
        {
            // Integer Random.Range excludes its maximum, so the roll is 1 to 99; with
            // chanceDropMargin 70, rolls 70 to 99 drop, 30 chances in 99. walkTime is likewise 1
            // or 2 seconds.
            chanceDrop = Random.Range(1, 100);
            if (chanceDrop >= chanceDropMargin)
            {
                drop = true;
                walkTime = Random.Range(1, 3);
            }
        }


        //Find Targets to apply to the enemy to his ataks and his directions
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));

        // Only the first two found players can be chosen, each with even odds.
        if (CurrentPlayers.Count > 1)
        {
            if (Random.Range(0, 100) < 50)
            {
                target = CurrentPlayers[0].transform;
            }else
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
        }

        if(target != null)
        {
            // The sign of moveSpeed picks the direction: positive when the target lies at greater
            // x, negative otherwise, including an equal x.
            if(this.transform.position.x < target.position.x)
            {
                moveSpeed = runSpeed;
            }

            if (this.transform.position.x >= target.position.x)
            {
                moveSpeed = -runSpeed;
            }
        }

        // With no player found it still walks, in the negative direction.
        if(target == null)
        {
            moveSpeed = -runSpeed;
        }


        // A ceiling spawn flips the model upside down and moves the collider center below the
        // pivot; falling later moves it back to +0.75.
        if (onFloor == false)
        {
            model.transform.rotation = Quaternion.Euler(new Vector3(0f, 270f, 180f));
            bc.center = new Vector3(0, -0.75f, 0);
        }

        // The spawnLeft and spawnLeftGround settings run after the target check, so they always
        // override the direction with a positive runSpeed.
        if (spawnLeft)
        {
            model.transform.rotation = Quaternion.Euler(new Vector3(180f, 270f, 0f));
            print("giro de mierda logrado");
            moveSpeed = runSpeed;
        }

        if (spawnLeftGround == true)
        {
            model.transform.rotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
            moveSpeed = runSpeed;
        }        
    }

    private void Update()
    {
        RaycastCheck();

        // A dead arachnid loses both colliders and keeps sinking until a floor or roof hit, then
        // stops; invokeOnce ensures OffAracnid is scheduled only one time.
        if (isDead)
        {
            bc.enabled = false;
            attackBc.enabled = false;
            if (floor == false)
                transform.Translate(0f, -fallSpeed * Time.deltaTime, 0f);

            if (floor || roof)
            {
                moveSpeed = 0f;
                fallSpeed = 0f;
                
                if (invokeOnce == false)
                {
                    invokeOnce = true;
                    Invoke("OffAracnid", 2f);
                }
            }

            if (deadRotate)
            {
                // The dead tilt turns at rotSpeed times 10 degrees per second, e.g. rotSpeed 2
                // gives 20 degrees per second.
                float st = rotSpeed * 10 * Time.deltaTime;
                model.transform.rotation = Quaternion.RotateTowards(model.transform.rotation, deadRotation, st);
            }
        }

        if (isDead == false)
        {
            transform.Translate(moveSpeed * Time.deltaTime, 0f, 0f);

            // Walk time only accumulates while onCamera is set, so a dropper never falls before it
            // has entered the camera band; once keeps the fall from starting a second time.
            if (drop == true)
            {
                if (onCamera)
                {
                    elapsedWalk += Time.deltaTime;
                }

                if (elapsedWalk >= walkTime && once == false)
                {
                    fall = true;
                    once = true;
                }
            }

            if (fall)
            {
                // The falling turn is rotSpeed times 100 degrees per second, e.g. rotSpeed 2 gives
                // 200, so the model rights itself within a fraction of a second.
                float x = rotSpeed * 100 * Time.deltaTime;

                if (spawnLeft == false)
                    model.transform.rotation = Quaternion.RotateTowards(model.transform.rotation, rotRight, x);

                if (spawnLeft == true)
                    model.transform.rotation = Quaternion.RotateTowards(model.transform.rotation, rotLeft, x);

                transform.Translate(0f, -fallSpeed * Time.deltaTime, 0f);
                anim.SetBool("drop", true);
                bc.center = new Vector3(0, 0.75f, 0);
            }
        }



        // onCamera is only ever set here, never cleared, so despawning below applies only after
        // the arachnid has once been inside the band.
        if (this.transform.position.x > myPosToShootLeft.position.x && this.transform.position.x < myPosToShootRight.position.x)
        {
            onCamera = true;
        }

        if (onCamera == true)
        {
            // The 5 unit margin lets it walk slightly past the band edges before it is
            // deactivated.
            if (this.transform.position.x < myPosToShootLeft.position.x - 5 || this.transform.position.x > myPosToShootRight.position.x + 5)
            {
                this.gameObject.SetActive(false);
            }
        }



    }

    /// <summary>
    /// Both rays use this object's own up and down axes converted to world space, with roffLength
    /// for the head and RayLength for the legs.
    /// </summary>
    private void RaycastCheck()
    {
        Vector3 fwdHead = gameObject.transform.TransformDirection(Vector3.up);
        Debug.DrawRay(RaycastOriginHead.position, fwdHead * roffLength, Color.red);

        RaycastHit hit;

        Vector3 fwdLegs = gameObject.transform.TransformDirection(-Vector3.up);
        Debug.DrawRay(RaycastOrigLegs.position, fwdLegs* RayLength, Color.green);

        // A hit on GroundLayer whose tag isn't Floor leaves roof at its previous value; only a
        // miss clears it.
        if (Physics.Raycast(RaycastOriginHead.position, fwdHead, out hit, roffLength, GroundLayer))
        {
            if (hit.transform.tag == "Floor")
            {
                roof = true;
            }
        }
        else
        {
            roof = false;
        }

        if (Physics.Raycast(RaycastOrigLegs.position, fwdLegs, out hit, RayLength, GroundLayer))
        {
            // Landing ends the fall and clears the drop animation; because once is already set,
            // walk time cannot start another fall.
            if (hit.transform.tag == "Floor")
            {
                floor = true;

                if (fall)
                {
                    fall = false;
                    anim.SetBool("drop", false);
                }


            }

        }
        else
        {
            floor = false;
        }
    }


    public List<GameObject> CurrentPlayers = new List<GameObject>();
    /// <summary>
    /// Scheduled by name through Invoke two seconds after a dead arachnid reaches floor or roof.
    /// </summary>
    public void OffAracnid()
    {
        this.GetComponent<EnemySoldierFadeOut>().enabled = true;
    }
}
