/*
 * Moves a boss creature through a fixed series of movement phases, each driven by a bool flag that
 * Update checks every frame. Public methods and coroutines set a flag and some Animator bools. The
 * matching Update block then moves the root transform, the child model or the camera with
 * MoveTowards and RotateTowards. On arrival the block clears its flag, resets the animation,
 * shakes the camera and often schedules the next step with Invoke or a coroutine. Attack windows
 * come from HitboxLegsAttack and HitboxGround, which time the legs and acid hitboxes from the
 * indexed legs lists. Several flags can be true at once, and their blocks then run in the same
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AlienSt3 : MonoBehaviour
{
    [Header("General Settings -----------")]
    public Animator anim;
    /// <summary>
    /// Receives phase callbacks: StartForcejeo when the grab lands, RobotRevive when the left exit
    /// run ends, and ReturnTo2d at the end of RoarFps.
    /// </summary>
    public BossFightManagger fightManagger;
    /// <summary>
    /// Current intro walk speed; Start copies walkSpeedValue into it and the intro block sets it to
    /// zero on arrival.
    /// </summary>
    public float walkSpeed;
    public float walkSpeedValue;
    public Alienst3Sound soundScript;
    public GameObject robotBoss;
    public GameObject alienModel;
    /// <summary>
    /// Besides the camMinShake calls on landings, this object's transform is moved directly by the
    /// roof-turn blocks and by the camera correction block.
    /// </summary>
    public CamPlataforma camScript;
    public Health robotHpScript;

    [Header("Camera Shake Settings -----")]
    public Vector3 camPos2d;
    public float correctionCamSpeed;
    public bool correctCamPos;

    [Header("Legs Settings -----------")]
    public GameObject legsHitbox;
    /// <summary>
    /// Delay in seconds before a hitbox switches on, indexed by attack; indices 0 to 4 are read, so
    /// the list needs at least five entries.
    /// </summary>
    public List<float> legsOnTime;
    /// <summary>
    /// How long a hitbox stays on once enabled, read with the same indices as legsOnTime.
    /// </summary>
    public List<float> legsOffTime;
    /// <summary>
    /// World position the legs hitbox is placed at when an attack starts; indices 0 to 3 are read.
    /// </summary>
    public List<Vector3> legsPosition;
    /// <summary>
    /// Body collider: it is set as a trigger when a leap or fall starts and made solid again by the
    /// grab landing or by HitboxLegsAttack, and its center y is set to 1.5 for the roof leaps.
    /// </summary>
    public BoxCollider bc;
    /// <summary>
    /// Start overwrites this with the Health on the same object, so a value assigned in the
    /// inspector is not kept.
    /// </summary>
    public Health hpScript;
    public GameObject acidHitboxAttack;


    [Header("Intro Settings -----------")]
    public Transform introTargetPos;
    /// <summary>
    /// Set in Start, so the intro walk begins on the first frame; this is the only phase flag that
    /// is not public.
    /// </summary>
    bool goToIntroPos;

    [Header("Cycle1 Settings -----------")]
    public Transform jumpTargetPos;
    public float jumpForceSpeed;
    public bool goForRobot;
    /// <summary>
    /// Target rotation for the leap onto the robot; the leap back turns toward normalRot instead.
    /// </summary>
    public Quaternion grabRotation;
    public float grabRotSpeed;

    public bool jumpBack;
    public Transform endJumpTargetPos;
    public Quaternion normalRot;

    [Header("Cycle2 Settings -----------")]
    public Transform techoPosLeftOnCam;
    public Transform techoPosRightOnCam;
    public float jumpSpeed;
    public bool goToRoof;
    public bool goToRoofRotate;
    /// <summary>
    /// Rotation the child model turns to on the roof; the goToRoofRotate, rotJumpCicle5 and
    /// rotLastTime blocks all aim for it.
    /// </summary>
    public Quaternion roofRotation;
    public float rotationSpeed;
    public Transform roofModelPos;
    public float modelYspeed;
    public float roofRunSpeed;
    public Transform outScreenR;
    public Transform outScreenL;
    public bool runOnScreenRight;
    public bool runOnScreenLeft;
    public bool runOutScreenRight;
    public bool runOutScreenLeft;
    public bool knockDown;
    public Transform groundTarget;
    public Quaternion rotToGround;
    public float rotGroundSpeed;
    public Transform GroundModelPos;
    public float modelYSpeedGround;
    /// <summary>
    /// Update reads this lower-case field, not GroundModelPos.
    /// </summary>
    public Transform groundModelPos;
    public bool damagedOnGround;
    public ParticleSystem hitFpsFx;

    [Header("Cycle5 Settings -----------")]
    public Transform midScreenUpPos;
    public Transform midScreenLowPos;
    public bool jumpCicle5;
    public bool rotJumpCicle5;
    public bool runMidRight;
    public bool dropMidLow;
    public bool jumpMidUp;
    public bool rotLastTime;
    public bool goLastPosition;
    public Transform lastPos;
    // Start is called before the first frame update
    void Start()
    {
        hpScript = GetComponent<Health>();
        walkSpeed = walkSpeedValue;
        goToIntroPos = true;
        anim.SetBool("walk", true);
    }

    // Update is called once per frame
    void Update()
    {
        // Intro walk at half walkSpeed, e.g. walkSpeedValue 4 gives 2 units per second.
        // MoveTowards never overshoots and lands exactly on the target, so the equality test ends
        // the phase, and ResetRoar clears the roar 0.3 s later.
        if(goToIntroPos == true)
        {
            transform.position = Vector3.MoveTowards(transform.position, introTargetPos.position, (walkSpeed/2) * Time.deltaTime);
            if(transform.position == introTargetPos.position)
            {
                walkSpeed = 0;
                anim.SetBool("walk", false);
                anim.SetBool("Roar", true);
                Invoke("ResetRoar", 0.3f);
                goToIntroPos = false;
            }
        }

        // Position and rotation advance together, with rotation at grabRotSpeed times 100 degrees
        // per second, e.g. 2 gives 200. Only the position arrival ends the phase, so a slow turn
        // can stop short of grabRotation.
        if(goForRobot == true)
        {
            transform.position = Vector3.MoveTowards(transform.position, jumpTargetPos.position, jumpForceSpeed * Time.deltaTime);
            float rotStep = grabRotSpeed * 100 * Time.deltaTime;
            transform.rotation = Quaternion.RotateTowards(transform.rotation, grabRotation, rotStep);
            if(transform.position == jumpTargetPos.position)
            {
                bc.isTrigger = false;
                goForRobot = false;
                // Parenting to the robot makes the alien follow it during the grab, until
                // EndCycle1 unparents it.
                transform.parent = robotBoss.transform;
                fightManagger.StartForcejeo();
                anim.SetBool("forcejeo", true);
                anim.SetBool("Jump", false);
            }
        }

        // Leap back toward endJumpTargetPos and normalRot; on landing it chains into cycle 2 and
        // switches the legs hitbox on directly.
        if(jumpBack == true)
        {
            transform.position = Vector3.MoveTowards(transform.position, endJumpTargetPos.position, jumpForceSpeed * Time.deltaTime);
            float rotStep = grabRotSpeed * 100 * Time.deltaTime;
            transform.rotation = Quaternion.RotateTowards(transform.rotation, normalRot, rotStep);
            if (transform.position == endJumpTargetPos.position)
            {
                jumpBack = false;
                anim.SetBool("forcejeo", false);
                anim.SetBool("BackJump", false);
                // Started by name, so renaming StartCycle2 breaks this only at run time; the same
                // holds for every Invoke by string in this class.
                StartCoroutine("StartCycle2");
                legsHitbox.SetActive(true);
            }
        }

        // Ends when the root reaches techoPosLeftOnCam; turning the model over is a separate block
        // driven by goToRoofRotate.
        if(goToRoof == true)
        {
            transform.position = Vector3.MoveTowards(transform.position, techoPosLeftOnCam.position, jumpSpeed * Time.deltaTime);
            if(transform.position == techoPosLeftOnCam.position)
            {
                goToRoof = false;
                anim.SetBool("RoofJump", false);
                camScript.camMinShake();
            }
        }

        if(goToRoofRotate == true)
        {
            float rotStep = rotationSpeed * 100 * Time.deltaTime;
            alienModel.transform.rotation = Quaternion.RotateTowards(alienModel.transform.rotation, roofRotation, rotStep);
            alienModel.transform.position = Vector3.MoveTowards(alienModel.transform.position, roofModelPos.position, modelYspeed * Time.deltaTime);
            // Keeps the camera's x and z and eases only its height toward 3, at twice the model
            // speed.
            Vector3 camPos = new Vector3(camScript.gameObject.transform.position.x, 3, camScript.gameObject.transform.position.z);
            camScript.gameObject.transform.position = Vector3.MoveTowards(camScript.gameObject.transform.position, camPos, (modelYspeed * 2) * Time.deltaTime);
            // Ends on rotation alone, so the model and camera moves stop wherever they are when
            // the turn completes.
            if(alienModel.transform.rotation == roofRotation)
            {
                goToRoofRotate = false;
                Invoke("RoofRoar", 0.25f);
            }
        }

        // Exit run to the right; one second after leaving the screen, RunRightIn starts the return
        // to techoPosRightOnCam, and the model's Euler angles are set directly rather than turned.
        if(runOutScreenRight == true)
        {
            transform.position = Vector3.MoveTowards(transform.position, outScreenR.position, (roofRunSpeed * Time.deltaTime));
            if(transform.position == outScreenR.position)
            {
                runOutScreenRight = false;
                Invoke("RunRightIn", 1.0f);
                alienModel.transform.eulerAngles = new Vector3(0, 270, 180);
            }
        }

        if(runOnScreenRight == true)
        {
            transform.position = Vector3.MoveTowards(transform.position, techoPosRightOnCam.position, roofRunSpeed * Time.deltaTime);
            if(transform.position == techoPosRightOnCam.position)
            {
                runOnScreenRight = false;
                Invoke("RoofRoar", 0.0f);
                anim.SetBool("RoofWalk", false);
            }
        }

        // Mirrors the right-side loop, but on exit it also calls RobotRevive, and it returns to
        // techoPosLeftOnCam, the same spot the roof leap lands on.
        if (runOutScreenLeft == true)
        {
            transform.position = Vector3.MoveTowards(transform.position, outScreenL.position, (roofRunSpeed * Time.deltaTime));
            if (transform.position == outScreenL.position)
            {
                runOutScreenLeft = false;
                Invoke("RunLeftIn", 1.0f);
                alienModel.transform.eulerAngles = new Vector3(0, 90, 180);
                fightManagger.RobotRevive();
            }
        }

        if (runOnScreenLeft == true)
        {
            transform.position = Vector3.MoveTowards(transform.position, techoPosLeftOnCam.position, roofRunSpeed * Time.deltaTime);
            if (transform.position == techoPosLeftOnCam.position)
            {
                runOnScreenLeft = false;
                Invoke("RoofRoar", 0.0f);
                anim.SetBool("RoofWalk", false);
            }
        }

        // Root position, model position and model rotation each move at their own speed. The fall
        // ends only when all three have arrived, so the slowest of them sets its length.
        if(knockDown == true)
        {
            bc.center = new Vector3(-0.2584076f, 0.8283153f, 0.008370161f);
            transform.position = Vector3.MoveTowards(transform.position, groundTarget.position, jumpSpeed * Time.deltaTime);
            float rotStep = rotationSpeed * 100 * Time.deltaTime;
            alienModel.transform.rotation = Quaternion.RotateTowards(alienModel.transform.rotation, rotToGround, rotStep);
            alienModel.transform.position = Vector3.MoveTowards(alienModel.transform.position, groundModelPos.position, modelYSpeedGround * Time.deltaTime);
            if(transform.position == groundTarget.position && alienModel.transform.position == groundModelPos.position && alienModel.transform.rotation == rotToGround)
            {
                knockDown = false;
                anim.SetBool("KnockDown", false);
                camScript.camMinShake();
                anim.SetBool("StunPreFps", true);
            }
        }

        // Cycle 5 reuses the roof jump.
        if (jumpCicle5 == true)
        {
            transform.position = Vector3.MoveTowards(transform.position, techoPosLeftOnCam.position, jumpSpeed * Time.deltaTime);
            if (transform.position == techoPosLeftOnCam.position)
            {
                jumpCicle5 = false;
                anim.SetBool("RoofJump", false);
                camScript.camMinShake();
            }
        }

        // Same model turn and camera rise as the goToRoofRotate block, kept under its own flag.
        if (rotJumpCicle5 == true)
        {
            float rotStep = rotationSpeed * 100 * Time.deltaTime;
            alienModel.transform.rotation = Quaternion.RotateTowards(alienModel.transform.rotation, roofRotation, rotStep);
            alienModel.transform.position = Vector3.MoveTowards(alienModel.transform.position, roofModelPos.position, modelYspeed * Time.deltaTime);
            Vector3 camPos = new Vector3(camScript.gameObject.transform.position.x, 3, camScript.gameObject.transform.position.z);
            camScript.gameObject.transform.position = Vector3.MoveTowards(camScript.gameObject.transform.position, camPos, (modelYspeed * 2) * Time.deltaTime);
            if (alienModel.transform.rotation == roofRotation)
            {
                rotJumpCicle5 = false;
                Invoke("RoofRoar", 0.25f);
            }
        }

        if (runMidRight == true)
        {
            transform.position = Vector3.MoveTowards(transform.position, midScreenUpPos.position, (roofRunSpeed * Time.deltaTime));
            if(transform.position == midScreenUpPos.position)
            {
                runMidRight = false;
                // Setting dropMidLow here starts the drop in the following frames without another
                // call.
                dropMidLow = true;
                legsHitbox.transform.localScale = new Vector3(4, 3, 3);
                StartCoroutine(HitboxLegsAttack(legsOnTime[2], legsOffTime[2], legsPosition[2]));
                bc.center = new Vector3(-0.2584076f, 0.8283153f, 0.008370161f);
                anim.SetBool("runwalk", false);
                anim.SetBool("drop", true);
            }
        }

        // Uses the same three-part arrival rule as knockDown, toward midScreenLowPos. Landing
        // starts JumpAgain, whose climb begins 7 s later, and the acid hitbox with timing index 4.
        if (dropMidLow == true)
        {
            transform.position = Vector3.MoveTowards(transform.position, midScreenLowPos.position, jumpSpeed * Time.deltaTime);
            float rotStep = rotationSpeed * 100 * Time.deltaTime;
            alienModel.transform.rotation = Quaternion.RotateTowards(alienModel.transform.rotation, rotToGround, rotStep);
            alienModel.transform.position = Vector3.MoveTowards(alienModel.transform.position, groundModelPos.position, modelYSpeedGround * Time.deltaTime);
            if (transform.position == midScreenLowPos.position && alienModel.transform.position == groundModelPos.position && alienModel.transform.rotation == rotToGround)
            {
                dropMidLow = false;
                anim.SetBool("KnockDown", false);
                camScript.camMinShake();
                anim.SetBool("roarEnd", true);
                Invoke("ResetRoar", 0.3f);
                StartCoroutine("JumpAgain");
                StartCoroutine(HitboxGround(legsOnTime[4], legsOffTime[4]));
            }
        }

        // Climb back up; rotLastTime, set in the same JumpAgain step, turns the model while this
        // block moves the root.
        if (jumpMidUp == true)
        {
            transform.position = Vector3.MoveTowards(transform.position, midScreenUpPos.position, jumpSpeed * Time.deltaTime);
            if (transform.position == midScreenUpPos.position)
            {
                jumpMidUp = false;
                anim.SetBool("RoofJump", false);
                camScript.camMinShake();
            }
        }

        // Same turn and camera rise as the roof blocks, but no roar is scheduled when it ends.
        if (rotLastTime == true)
        {
            float rotStep = rotationSpeed * 100 * Time.deltaTime;
            alienModel.transform.rotation = Quaternion.RotateTowards(alienModel.transform.rotation, roofRotation, rotStep);
            alienModel.transform.position = Vector3.MoveTowards(alienModel.transform.position, roofModelPos.position, modelYspeed * Time.deltaTime);
            Vector3 camPos = new Vector3(camScript.gameObject.transform.position.x, 3, camScript.gameObject.transform.position.z);
            camScript.gameObject.transform.position = Vector3.MoveTowards(camScript.gameObject.transform.position, camPos, (modelYspeed * 2) * Time.deltaTime);
            if (alienModel.transform.rotation == roofRotation)
            {
                rotLastTime = false;
            }
        }

        // Final walk to lastPos at the roof run speed; nothing further is scheduled on arrival.
        if (goLastPosition == true)
        {
            transform.position = Vector3.MoveTowards(transform.position, lastPos.position, (roofRunSpeed * Time.deltaTime));
            if (transform.position == lastPos.position)
            {
                goLastPosition = false;
                anim.SetBool("walkBack", false);
                print("llegue");
            }
        }

        // Runs independently of the phase flags and stops once the camera reaches camPos2d.
        if(correctCamPos == true)
        {
            camScript.gameObject.transform.position = Vector3.MoveTowards(camScript.gameObject.transform.position, camPos2d, correctionCamSpeed * Time.deltaTime);
            if(camScript.gameObject.transform.position == camPos2d)
            {
                correctCamPos = false;
            }
        }
    }


    /// <summary>
    /// Places the legs hitbox at once, enables it after timeOn seconds and disables it timeOff
    /// seconds later; e.g. 0.2 and 0.5 keep it live from 0.2 s to 0.7 s after the call. The last
    /// step makes bc solid again after callers set it as a trigger.
    /// </summary>
    IEnumerator HitboxLegsAttack(float timeOn, float timeOff, Vector3 legPosss)
    {
        legsHitbox.transform.position = legPosss;
        yield return new WaitForSeconds(timeOn);
        legsHitbox.SetActive(true);
        yield return new WaitForSeconds(timeOff);
        legsHitbox.SetActive(false);
        bc.isTrigger = false;
    }

    /// <summary>
    /// Same timing as the legs attack, applied to the acid hitbox without moving it or touching bc.
    /// </summary>
    IEnumerator HitboxGround(float timeOn, float timeOff)
    {
        yield return new WaitForSeconds(timeOn);
        acidHitboxAttack.SetActive(true);
        yield return new WaitForSeconds(timeOff);
        acidHitboxAttack.SetActive(false);
    }

    /// <summary>
    /// Clears both roar bools, so one delayed call ends either the intro roar or the roarEnd pulse.
    /// </summary>
    void ResetRoar()
    {
        anim.SetBool("Roar", false);
        anim.SetBool("roarEnd", false);
    }

    /// <summary>
    /// Starts the leap onto the robot; bc stays a trigger until the landing in Update makes it
    /// solid.
    /// </summary>
    public void StartCycle1()
    {
        anim.SetBool("Jump", true);
        goForRobot = true;
        bc.isTrigger = true;
        
    }

    /// <summary>
    /// Releases the grab and starts the leap back. The jumpBack check lets a call start the legs
    /// attack and set bc as a trigger only when no leap back is running, while the 100 HP cut to
    /// robotHpScript and the camera shake happen on every call.
    /// </summary>
    public void EndCycle1()
    {
        transform.parent = null;

        if (jumpBack == false)
        {
            StartCoroutine(HitboxLegsAttack(legsOnTime[0], legsOffTime[0], legsPosition[0]));
            bc.isTrigger = true;
        }
        jumpBack = true;
   
        anim.SetBool("BackJump", true);
        camScript.camMinShake();
        robotHpScript.CurrentHp -= 100;
    }

    /// <summary>
    /// Gives the RoofJump animation 1 s before the body moves, then starts the roof leap with legs
    /// attack index 1.
    /// </summary>
    IEnumerator StartCycle2()
    {
        anim.SetBool("RoofJump", true);
        yield return new WaitForSeconds(1f);
        goToRoof = true;
        bc.center = new Vector3(-0.2584076f, 1.5f, 0.008370161f);
        StartCoroutine(HitboxLegsAttack(legsOnTime[1], legsOffTime[1], legsPosition[1]));
    }

    void RoofRoar()
    {
        anim.SetBool("RoarRoof", true);
    }

    /// <summary>
    /// Clears the roof roar and starts the right exit run; RunRightIn follows from Update through
    /// Invoke.
    /// </summary>
    public void RunRightOut()
    {
        anim.SetBool("RoarRoof", false);
        anim.SetBool("RoofWalk", true);
        runOutScreenRight = true;
    }

    public void RunRightIn()
    {
        runOnScreenRight = true;
    }

    public void RunLeftOut()
    {
        anim.SetBool("RoarRoof", false);
        anim.SetBool("RoofWalk", true);
        runOutScreenLeft = true;
    }

    public void RunLeftIn()
    {
        runOnScreenLeft = true;
    }

    /// <summary>
    /// Cancels any roof leap or turn still running so they do not act against the fall, starts
    /// knockDown and deals 50 Normal damage to this object's Health. The legs hitbox uses the
    /// timing at index 2 with the position at index 0.
    /// </summary>
    public void KnockedFromRoof()
    {
        goToRoof = false;
        goToRoofRotate = false;
        knockDown = true;
        StartCoroutine(HitboxLegsAttack(legsOnTime[2], legsOffTime[2], legsPosition[0]));
        bc.isTrigger = true;
        anim.SetBool("KnockDown", true);
        GetComponent<Health>().ReceiveDamage("Normal", 50, gameObject);
    }

    public void StunHit2Off()
    {
        anim.SetBool("StunPreFps", false);
    }

    /// <summary>
    /// Two 3 s roars after waits of 4 s and 7 s, then a 16 s wait, so ReturnTo2d comes 33 s after
    /// the start (4+3+7+3+16).
    /// </summary>
    public IEnumerator RoarFps()
    {
        yield return new WaitForSeconds(4f);
        print("roar 1");
        anim.SetBool("RoarFps", true);
        anim.SetBool("RoarRoof", false);
        yield return new WaitForSeconds(3);
        anim.SetBool("RoarFps", false);
        yield return new WaitForSeconds(7f);
        print("roar 2");
        anim.SetBool("RoarFps", true);
        anim.SetBool("RoarRoof", false);
        yield return new WaitForSeconds(3);
        anim.SetBool("RoarFps", false);
        yield return new WaitForSeconds(16f);
        fightManagger.ReturnTo2d();
    }

    /// <summary>
    /// One 0.5 s pulse of the BombHit animation bool.
    /// </summary>
    public IEnumerator BombHit()
    {
        anim.SetBool("BombHit", true);
        yield return new WaitForSeconds(0.5f);
        anim.SetBool("BombHit", false);
    }

    /// <summary>
    /// Steps: after 1 s it clears FpsStun, after 1 s more it roars, after 3 s it starts the roof
    /// leap and turn together, and after a final 1 s it starts the middle run, 6 s after the start.
    /// </summary>
    public IEnumerator Cycle5Alien()
    {
        yield return new WaitForSeconds(1f);
        anim.SetBool("FpsStun", false);
        yield return new WaitForSeconds(1f);
        anim.SetBool("Roar", true);
        Invoke("ResetRoar", 0.3f);
        yield return new WaitForSeconds(3);
        goToRoof = true;
        goToRoofRotate = true;
        bc.center = new Vector3(-0.2584076f, 1.5f, 0.008370161f);
        StartCoroutine(HitboxLegsAttack(legsOnTime[1], legsOffTime[1], legsPosition[1]));
        yield return new WaitForSeconds(1);
        runMidRight = true;
        anim.SetBool("runwalk", true);
    }

    /// <summary>
    /// Waits 7 s on the ground, then climbs and turns with legs attack index 3, and 1 s later
    /// starts the walk back to lastPos.
    /// </summary>
    public IEnumerator JumpAgain()
    {
        yield return new WaitForSeconds(7);
        jumpMidUp = true;
        bc.center = new Vector3(-0.2584076f, 1.5f, 0.008370161f);
        StartCoroutine(HitboxLegsAttack(legsOnTime[3], legsOffTime[3], legsPosition[3]));
        rotLastTime = true;
        yield return new WaitForSeconds(1);
        anim.SetBool("walkBack", true);
        goLastPosition = true;
        
    }

    /// <summary>
    /// Holds HitFps2 for 16 s, starting 0.5 s in together with the long scream.
    /// </summary>
    public IEnumerator Fps2Routine()
    {
        yield return new WaitForSeconds(0.5f);
        anim.SetBool("HitFps2", true);
        soundScript.LongScreamPlay();
        yield return new WaitForSeconds(16f);
        anim.SetBool("HitFps2", false);
    }
}
