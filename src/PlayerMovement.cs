/*
 * Drives one player character: it reads a Rewired player's stick and jump button, moves a
 * CharacterController under its own gravity, turns the root and the character model to face left
 * or right, and keeps Animator bools in step. Update runs Movement, then either RotatePlayer and
 * AnimatePlayerWalk in side view or AnimatePlayerWalkBackPlay on back-camera stages, then
 * JumpState and ControlsBuff, and finally clamps the position to limits taken from the camera
 * script. Ground contact is judged separately by RaycastGroundCheck, which InvokeRepeating calls
 * every 0.1 s, so ControllerGrounded can lag the frame by up to that interval. Jump state is
 * passed through shared flags: a jump clears canJump and sets either neutralJump or a start
 * direction, and ResetJumpAnimations arms checkNeutralToReset so that the next detected landing
 * clears the air-steering state.
 */
using UnityEngine;
using Rewired;


public class PlayerMovement : MonoBehaviour
{

    #region General Settings
    public enum PlayerState
    {
        idle,
        running,
        crouch,
        onAir,
        onHit,
        onKnockDown,
        death
    }


    [Header("General Settings -----------")]
    public int playerId; //De que jugador viene
    Player player;
    public GameObject characterModel; //El modelo del personaje
    public Animator anim;
    public PlayerWeapon wpnScript;
    public bool canMove;
    public CamPlataforma cameraScript; //Guardara el script de la camara

    /// <summary>
    /// Side-view X clamp bounds, copied from the camera script on every unpaused side-view frame,
    /// so any Inspector values are overwritten.
    /// </summary>
    public float XleftLimit;
    public float XRightLimit;
    /// <summary>
    /// Only the y component is written in this class; Movement adds gravity to it and applies it
    /// with its own controller.Move call.
    /// </summary>
    Vector3 velocity; //Velocidad del personaje
    public Vector3 externalMoveSpeed;
    public bool breakExternalY;
    PlayerState playerCurrentState;
    public bool Shooting;
    public bool throwGrenade;
    public bool readyToShoot;
    public bool onGrenadeAnimation;
    public string myName;
    #endregion

    #region Movement Settings
    [Header("Movement Settings -----------")]
    public float moveSpeed; //Velocidad para moverse
    public float runSpeed;
    /// <summary>
    /// Set to plus or minus runSpeed at a directional jump; pushing the stick the other way then
    /// bends it at 13 × negativeAmmount per second.
    /// </summary>
    public float airMoveSpeed;
    public float crouchSpeed;
    public float jumpSpeed; //Velocidad de salto
    public float platformPlusSpeed;
    /// <summary>
    /// Seconds the character must count as grounded after a jump before canJump comes back (see
    /// JumpState).
    /// </summary>
    public float timeToReJump;
    Vector3 moveDirection = Vector3.zero;
    /// <summary>
    /// True after leaving the ground without jumping; it blocks the directional air speed and is
    /// cleared on the next raycast landing.
    /// </summary>
    bool playerFall;
    float elapsed;
    Quaternion rotRightModel; //Rotacion del characterModel
    Quaternion rotleftModel;
    Quaternion rotNormalCharacter;
    /// <summary>
    /// The model's world rotation, captured before RotatePlayer turns it; RotatePlayer uses it to
    /// tell when the look-down pose has fully turned back.
    /// </summary>
    Quaternion yChild;
    public bool lookCamera;
    bool usedLookCamera;
    public bool LookUp;
    /// <summary>
    /// Stays true for walkBuffLimit seconds after the last horizontal input, so the animator does
    /// not flicker between idle and walk.
    /// </summary>
    bool buffWalk;
    float elapsedBuff;
    public float walkBuffLimit;

    /// <summary>
    /// Stays true for CrouchBuffLimit seconds after the crouch condition last held; while it is
    /// true, standing up is skipped and the canvas and chest target use their crouched anchors.
    /// </summary>
    public bool buffCrouch;
    float elapsedBuffCrouch;
    public float CrouchBuffLimit;


    public bool neutral;
    public bool fallingStage;
    #endregion

    #region CC Settings
    [Header("CC Settings -----------")]

    public float gravity; //La gravedad del personaje
    public float rotSpeed; //Velocidad de rotacion del personaje entre cada direccion
    /// <summary>
    /// Holds the y component of the root quaternion, not an angle: yaw 0 gives 0 and yaw 180
    /// (quaternion 0,1,0,0) gives 1, the two values RotatePlayer tests.
    /// </summary>
    public float Yrotation; //Variable que guardara la rotacion del player en uno de sus decimales
    public CharacterController controller; //Guarda la referencia del CharacterController
    public bool lookLeft; //Variable que define si miras a la izquierda o no
    Quaternion rotRight; //Guardara la rotacion que buscaremos al mirar a la derecha
    Quaternion rotLeft;
    bool onRotRight;
    bool onRotLeft;
    bool rotateThePlayer;

    /// <summary>
    /// Raycast ground flag, refreshed only every 0.1 s; Movement uses controller.isGrounded for
    /// ground input and jumps, and this flag for air steering.
    /// </summary>
    public bool ControllerGrounded;
    public bool canJump;
    public bool neutralJump;
    /// <summary>
    /// Rate per second at which neutralForceHorizontal grows in a neutral jump; it is set to 4 at
    /// each neutral jump and drops by negativeAmmount per second while steering.
    /// </summary>
    public float AmmountNeutralForce;
    public float neutralForceHorizontal;
    public float maxForceHorizontal;
    public float newMaxAmmountValue;
    public bool moveNeutralLeft;
    public bool moveNeutralRight;
    /// <summary>
    /// Armed by ResetJumpAnimations; the next raycast landing clears the neutral-jump and look-down
    /// state and snaps the model's yaw.
    /// </summary>
    public bool checkNeutralToReset;
    public float negativeAmmount;
    public bool startedJumpLeft;
    public bool startedJumpRight;
    public bool changeMoveOnAir;
    public bool holdDown;
    /// <summary>
    /// Seconds the stick has been held below -0.2 while grounded; crouching starts once it reaches
    /// timeToCrouch.
    /// </summary>
    public float elapsedDown;
    public float timeToCrouch;
    #endregion

    #region Raycast Settings
    [Header("Raycast Settings -----------")]
    public Transform RaycastOrigin;
    public Transform RaycastOriginB;
    public float RayLength;
    public LayerMask GroundLayer;
    public bool ground1Check;
    public bool ground2Check;

    #endregion
    #region RaycastLegs
    [Header("RaycastLegs Settings -----------")]
    public Transform frontLegsOrig;
    public float rayLegsLength;
    public LayerMask TanksLayer;
    public bool tankOnFront;

    /// <summary>
    /// While this is true, ground hits cannot set ControllerGrounded; RaycastGroundCheck turns it
    /// on and off.
    /// </summary>
    public bool tanksFix;
    public float CurrentYPos;
    public float LastYPos;

    #endregion

    #region Spawners
    [Header("Spawners Settings -----------")]
    public SpawnPointFollw spawner;
    /// <summary>
    /// Skips both gravity and the vertical move in Movement, so a jump then sets velocity.y without
    /// lifting the character.
    /// </summary>
    public bool noGravityatAll;
    public GameObject posSkull;
    public GameObject posBodySkeleton;

    #endregion

    #region Targets
    [Header("Chest target Settings -----------")]
    public Transform chestPos;
    public Transform upPos;
    public Transform dwnPos;
    #endregion

    #region Canvas2d
    [Header("2d Canvas Settings -----------")]
    public Transform canvasPosToFollow;
    public Transform canvasPosToFollowC;
    /// <summary>
    /// Unparented in Start, so turns of the root do not rotate it; Update moves it to its anchor
    /// each frame.
    /// </summary>
    public GameObject canvasObj;
    #endregion

    #region BackCamSettings
    [Header("BackCam Settings -----------")]
    public bool backCamLevel;
    /// <summary>
    /// Z bounds for back-camera stages, set symmetric about zero: a camera XLimitRightZ of 6 gives
    /// -6 and 6.
    /// </summary>
    public float XleftLimitZ;
    public float XRightLimitZ;
    public Vector3 canvasAngleBackCam;
    public float walkSpeedBackCam;
    public float jumpSpeedBackCam;
    /// <summary>
    /// Makes the game-over animator rebind run only once; the branches for both player ids use it.
    /// </summary>
    bool p1checked;
    #endregion

    void Start()
    {
        // FindGameObjectWithTag returns null when nothing is tagged MainCamera, and GetComponent
        // would then throw.
        cameraScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CamPlataforma>(); //Encontraremos la camara


        // Back-camera speeds replace runSpeed and jumpSpeed before moveSpeed is copied from
        // runSpeed below, so this step must come first.
        if (SettingsGamemanagger.Instance.isBackCamStage)
        {
            backCamLevel = true;
            runSpeed = walkSpeedBackCam;
            jumpSpeed = jumpSpeedBackCam;
            canvasObj.transform.eulerAngles = canvasAngleBackCam;
            XleftLimitZ = -cameraScript.XLimitRightZ;
            XRightLimitZ = cameraScript.XLimitRightZ;
        }


        canvasObj.transform.parent = null;
        playerId = this.GetComponent<PlayerMovement>().playerId;
        player = ReInput.players.GetPlayer(playerId);
        controller = GetComponent<CharacterController>(); //Obtenemos el CC
        // The root faces right at yaw 0 and left at yaw 180; the model is turned on its own to
        // world yaw 90 (right), -90 (left) or 180 (the look-down pose in the air).
        rotRight = Quaternion.Euler(new Vector3(0, 0, 0));
        rotLeft = Quaternion.Euler(new Vector3(0, 180, 0));
        rotRightModel = Quaternion.Euler(new Vector3(0, 180, 0));
        rotleftModel = Quaternion.Euler(new Vector3(0, -90, 0));
        rotNormalCharacter = Quaternion.Euler(new Vector3(0, 90, 0));
        // Ground detection runs on this fixed 0.1 s schedule, whatever the frame rate, and
        // ControllerGrounded stays false until the first check.
        InvokeRepeating("RaycastGroundCheck", 0.1f, 0.1f); //Cada ---- se llamara a la funcion


        moveSpeed = runSpeed;
        canJump = true;

        // Marks this player alive on the camera and, in side view, snaps Z onto this player's
        // lane; only ids 0 and 1 are handled.
        if (playerId == 0)
        {
            cameraScript.p1isDead = false;
            if (!backCamLevel)
            {
                this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, cameraScript.p1Zposition);
            }
        }
        if (playerId == 1)
        {
            cameraScript.p2isDead = false;
            if (!backCamLevel)
            {
                this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, cameraScript.p2Zposition);
            }
        }
    }

    /// <summary>
    /// Game-over handling runs even while paused; everything else waits for the settings manager to
    /// report no pause.
    /// </summary>
    private void Update()
    {
        if (playerId == 0)
        {
            // On game over the canvas is hidden and the Health shield is forced on every frame;
            // the animator reset waits until the ground check reports contact.
            if (SettingsGamemanagger.Instance.p1GameOver == true)
            {
                canvasObj.SetActive(false);
                this.GetComponent<Health>().shieldOn = true;

                if (ControllerGrounded && !p1checked)
                {
                    // Rebind followed by Update(0) applies the reset pose in this same frame.
                    anim.Rebind();
                    anim.Update(0);
                    p1checked = true;
                }
            }
        }
        if (playerId == 1)
        {
            if (SettingsGamemanagger.Instance.p2GameOver == true)
            {
                canvasObj.SetActive(false);
                this.GetComponent<Health>().shieldOn = true;

                if (ControllerGrounded && !p1checked)
                {
                    anim.Rebind();
                    anim.Update(0);
                    p1checked = true;
                }
            }
        }
        if (SettingsGamemanagger.Instance.onPause == false)
        {
            if (canvasObj.activeInHierarchy == true)
            {
                if (buffCrouch)
                {
                    canvasObj.transform.position = canvasPosToFollowC.position;
                }
                else
                {
                    canvasObj.transform.position = canvasPosToFollow.position;
                }
            }


            if (buffCrouch)
            {
                chestPos.position = dwnPos.position;
            }
            else
            {
                chestPos.position = upPos.position;
            }


            // Both values are captured before Movement and RotatePlayer run, so RotatePlayer
            // compares against the rotation left by the previous frame.
            Yrotation = this.transform.rotation.y;
            yChild = characterModel.transform.rotation;


            Movement();
            if (!backCamLevel)
            {
                RotatePlayer();
                AnimatePlayerWalk();
            }

            if (backCamLevel)
            {
                AnimatePlayerWalkBackPlay();
                // Leaving back-camera mode tells the weapon, zeroes the canvas rotation and
                // reloads the named character's speeds; moveSpeed catches up once the side-view
                // walk logic next sets it.
                if (SettingsGamemanagger.Instance.isBackCamStage == false)
                {
                    backCamLevel = false;
                    wpnScript.isBackCamLevel = false;
                    canvasObj.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                    UpdateSpeed();
                }

            }


            JumpState();
            // The walk-animation method has already zeroed the buff timers while input is held, so
            // a buff can only reach its limit after input stops.
            ControlsBuff();
            if (lookLeft)
            {
                posBodySkeleton.transform.position = new Vector3(this.transform.position.x + 1.15f, this.transform.position.y - 0.4f, this.transform.position.z);
                posSkull.transform.position = new Vector3(this.transform.position.x + 1.15f, this.transform.position.y + .25f, this.transform.position.z);
            }
            else
            {
                posBodySkeleton.transform.position = new Vector3(this.transform.position.x + 1.25f, this.transform.position.y - 0.4f, this.transform.position.z);
                posSkull.transform.position = new Vector3(this.transform.position.x + 1.25f, this.transform.position.y + .25f, this.transform.position.z);
            }
            if (!backCamLevel)
            {
                XleftLimit = cameraScript.XLimitLeft;
                XRightLimit = cameraScript.XLimitRight;
            }

            // Clamping writes transform.position directly after controller.Move has run, which
            // pins the character to the camera edge.
            if (!backCamLevel)
            {
                if (this.transform.position.x <= XleftLimit)//dar el limite izquierdo y derecho basandonos en la camara
                {
                    this.transform.position = new Vector3(XleftLimit, this.transform.position.y, this.transform.position.z);
                }
                if (this.transform.position.x >= XRightLimit)
                {
                    this.transform.position = new Vector3(XRightLimit, this.transform.position.y, this.transform.position.z);
                }
            }

            // Back-camera stages clamp Z instead, between the bounds set in Start or NewZcamBack.
            if (backCamLevel)
            {
                if (this.transform.position.z <= XleftLimitZ)//dar el limite izquierdo y derecho basandonos en la camara
                {
                    this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, XleftLimitZ);
                }
                if (this.transform.position.z >= XRightLimitZ)
                {
                    this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, XRightLimitZ);
                }
            }




            // This forces Fall on every frame; only a landing in RaycastGroundCheck sets it false
            // again.
            if (fallingStage)
            {
                anim.SetBool("Fall", true);
                startedJumpLeft = false;
                startedJumpRight = false;
            }
        }
    }

    /// <summary>
    /// Reloads run and jump speed for three named characters (for example Asuna gets 4.1 and
    /// 10.75); any other name leaves both unchanged, and moveSpeed is not touched.
    /// </summary>
    public void UpdateSpeed()
    {
        if (myName == "Ray")
        {
            runSpeed = 4.25f;
            jumpSpeed = 10f;
        }
        if (myName == "Asuna")
        {
            runSpeed = 4.1f;
            jumpSpeed = 10.75f;
        }
        if (myName == "Z")
        {
            runSpeed = 4.4f;
            jumpSpeed = 10f;
        }
    }

    /// <summary>
    /// Mirrors the camera's current XLimitRightZ for the left bound, so 8 gives -8 to 8; Start is
    /// the only other place these bounds are set.
    /// </summary>
    public void NewZcamBack()
    {
        XleftLimitZ = -cameraScript.XLimitRightZ;
        XRightLimitZ = cameraScript.XLimitRightZ;
    }

    /// <summary>
    /// Sends both buff flags to the animator and counts each down; on expiry the overshoot is kept,
    /// so a limit of 0.3 and a timer of 0.32 leaves 0.02.
    /// </summary>
    void ControlsBuff()
    {
        //Booleanos de buffs para evitar cortes de idle y walk
        anim.SetBool("buffedWalk", buffWalk);
        anim.SetBool("buffedCrouch", buffCrouch);

        if (buffWalk)
        {
            elapsedBuff += Time.deltaTime;
            if (elapsedBuff >= walkBuffLimit)
            {
                elapsedBuff %= walkBuffLimit;
                buffWalk = false;
            }
        }

        if (buffCrouch)
        {
            elapsedBuffCrouch += Time.deltaTime;
            if (elapsedBuffCrouch >= CrouchBuffLimit)
            {
                elapsedBuffCrouch %= CrouchBuffLimit;
                buffCrouch = false;
            }
        }

    }

    /// <summary>
    /// Applies gravity and vertical velocity in one controller.Move, then builds moveDirection from
    /// input, jump state and canMove, and applies it in a second Move.
    /// </summary>
    void Movement()
    {
        if (!noGravityatAll)
        {
            // Aplicamos gravedad en los ejes de velocidad
            velocity.y -= gravity * Time.deltaTime; // Mover el personaje con la gravedad
            // Multiplicamos por Time.deltaTime ya que es su utilidad
            controller.Move(velocity * Time.deltaTime);
        }

        // controller.isGrounded reflects the Move just made; zeroing only downward speed stops
        // gravity piling up on the ground and keeps a fresh jump's upward speed.
        if(controller.isGrounded && velocity.y<0)
        {
            velocity.y = 0f;
        }


        // suponiendo que no te estas moviendo estas quieto
        if (player.GetAxisRaw("MoveHorizontal") == 0)
        {
            neutral = true;
        }
        else { neutral = false; }


        if (canMove)
        {
            //Mover con cc y gravedad
            if (controller.isGrounded)
            {
                if (!backCamLevel)
                {
                    // Side view moves along X; back-camera stages move along Z with the axis
                    // inverted, so pushing right moves toward negative Z.
                    moveDirection = new Vector3(player.GetAxisRaw("MoveHorizontal") * moveSpeed, 0, 0);
                }

                if (backCamLevel)
                {
                    moveDirection = new Vector3(0, 0, -player.GetAxisRaw("MoveHorizontal") * moveSpeed);
                }


                // Holding Jump is enough, because canJump blocks any repeat until JumpState
                // restores it after landing.
                if (player.GetButton("Jump") && canJump == true && fallingStage == false)
                {
                    breakExternalY = true;
                    // No horizontal input makes a neutral jump steered by neutralForceHorizontal;
                    // otherwise airMoveSpeed is fixed from runSpeed, so the platform bonus and
                    // crouch speed do not carry into the air.
                    if (player.GetAxisRaw("MoveHorizontal") == 0)
                    {
                        neutralJump = true;
                        neutralForceHorizontal = 0;
                        AmmountNeutralForce = 4f;
                    }
                    if (player.GetAxisRaw("MoveHorizontal") > 0)
                    {
                        airMoveSpeed = runSpeed;
                        changeMoveOnAir = false;
                        startedJumpLeft = false;
                        startedJumpRight = true;
                    }
                    if (player.GetAxisRaw("MoveHorizontal") < 0)
                    {
                        airMoveSpeed = -runSpeed;
                        changeMoveOnAir = false;
                        startedJumpRight = false;
                        startedJumpLeft = true;
                    }
                    canJump = false;
                    velocity.y = jumpSpeed;
                    anim.SetBool("Jump", true);
                    // Clears the Jump bool after half a second and arms the landing reset.
                    Invoke("ResetJumpAnimations", 0.5f);
                }

            }

            // The air X override depends on the jump type; after leaving the ground without either
            // type of jump, or with playerFall set, moveDirection keeps its last ground value.
            if (ControllerGrounded == false && neutralJump && !backCamLevel)
            {
                moveDirection.x = neutralForceHorizontal;
            }

            if (ControllerGrounded == false && neutralJump == false && !playerFall && !backCamLevel)
            {
                if (startedJumpLeft == true || startedJumpRight == true)
                {
                    moveDirection.x = airMoveSpeed;
                }
            }


            // A stick beyond ±0.2 latches a steering side that stays after release; each frame
            // adds AmmountNeutralForce × deltaTime (4 × 0.02 = 0.08), while that rate itself
            // drops, and the cap is checked before the step, so the force can pass
            // maxForceHorizontal by one step.
            if (neutralJump && !ControllerGrounded)
            {
                if (player.GetAxisRaw("MoveHorizontal") < -0.2f)
                {
                    moveNeutralRight = false;
                    moveNeutralLeft = true;
                }

                if (player.GetAxisRaw("MoveHorizontal") > 0.2f)
                {
                    moveNeutralLeft = false;
                    moveNeutralRight = true;
                }

                if (moveNeutralLeft && neutralForceHorizontal > -maxForceHorizontal)
                {
                    neutralForceHorizontal -= AmmountNeutralForce * Time.deltaTime;
                    AmmountNeutralForce -= negativeAmmount * Time.deltaTime;
                }
                if (moveNeutralRight && neutralForceHorizontal < maxForceHorizontal)
                {
                    neutralForceHorizontal += AmmountNeutralForce * Time.deltaTime;
                    AmmountNeutralForce -= negativeAmmount * Time.deltaTime;
                }
            }

            // Pushing against the start direction bends airMoveSpeed at 13 × negativeAmmount per
            // second: with negativeAmmount 1, a speed of 4.25 reaches zero in about 0.33 s, and no
            // limit stops it going further.
            if (startedJumpRight && player.GetAxisRaw("MoveHorizontal") < -0.2f && changeMoveOnAir == false)
            {
                airMoveSpeed -= negativeAmmount * 13f * Time.deltaTime;
            }
            if (startedJumpLeft && player.GetAxisRaw("MoveHorizontal") > 0.2f && changeMoveOnAir == false)
            {
                airMoveSpeed += negativeAmmount * 13f * Time.deltaTime;
            }
        }

        // Without control the character drifts along X the way it faces at moveSpeed; landing
        // zeroes moveSpeed, which then stays zero until the walk logic or ResetMoveSpeedPlatform
        // sets it.
        if (!canMove)
        {
            if (lookLeft)
            {
                moveDirection = new Vector3(-moveSpeed, 0, 0);
            }
            else
            {
                moveDirection = new Vector3(moveSpeed, 0, 0);
            }
            if (controller.isGrounded)
            {


                moveSpeed = 0;
            }
        }

        controller.Move(moveDirection * Time.deltaTime);


    }

    //Bool to know if we really touch the ground with one raycast
    void RaycastGroundCheck()
    {
        // The tank check uses tankOnFront from the previous run: being airborne with something in
        // front turns tanksFix on.
        if (tankOnFront == true && ControllerGrounded == false)
        {
            tanksFix = true;
        }
        if (tanksFix == true)
        {
            // The fix ends when Y is exactly equal to the value from the previous check, when
            // nothing is in front, or on landing; LastYPos is only updated while the fix is on.
            CurrentYPos = this.transform.position.y;
            if (CurrentYPos == LastYPos || tankOnFront == false || ControllerGrounded == true)
            {
                tanksFix = false;
            }
            LastYPos = CurrentYPos;
        }


        //Disparamos un raycast para lo que detecta el player 
        Vector3 fwd = gameObject.transform.TransformDirection(-Vector3.up); ;
        // Debug.DrawRay only draws a line; it has no effect on the checks.
        Debug.DrawRay(RaycastOrigin.position, fwd * RayLength, Color.red);
        Debug.DrawRay(RaycastOriginB.position, fwd * RayLength, Color.blue);
        RaycastHit hit;
        Vector3 sideRays = gameObject.transform.TransformDirection(Vector3.right);


        Debug.DrawRay(frontLegsOrig.position, sideRays * rayLegsLength, Color.green);
        // A hit tagged neither Tank nor Floor leaves tankOnFront unchanged; only a miss clears it.
        if (Physics.Raycast(frontLegsOrig.transform.position, sideRays, out hit, rayLegsLength, TanksLayer))
        {
            if (hit.transform.tag == "Tank" || hit.transform.tag == "Floor")
            {
                tankOnFront = true;
            }
        }
        else
        {
            tankOnFront = false;
        }
        anim.SetBool("tankOnFront", tankOnFront);

        // Floor, Tank and Enemy all count as ground; a hit with any other tag keeps the previous
        // value, and only a miss sets it false.
        if (Physics.Raycast(RaycastOrigin.transform.position, fwd, out hit, RayLength, GroundLayer))
        {
            if (hit.transform.tag == "Floor" || hit.transform.tag == "Tank")
            {
                ground1Check = true;
            }
            if (hit.transform.tag == "Enemy")
            {
                ground1Check = true;
            }
        }
        else
        {
            ground1Check = false;
        }


        if (Physics.Raycast(RaycastOriginB.transform.position, fwd, out hit, RayLength, GroundLayer))
        {
            if (hit.transform.tag == "Floor" || hit.transform.tag == "Tank")
            {
                ground2Check = true;
            }
            if (hit.transform.tag == "Enemy")
            {
                ground2Check = true;
            }
        }
        else
        {
            ground2Check = false;
        }

        // Either ray counts unless tanksFix is on; if rays hit while the fix is on, neither branch
        // runs and ControllerGrounded keeps its old value.
        if (ground1Check == true && tanksFix == false || ground2Check == true && tanksFix == false)
        {
            ControllerGrounded = true;
            anim.SetBool("Grounded", true);
            anim.SetBool("Fall", false);
            if (playerFall == true)
            {
                playerFall = false;
            }

            // A landing after a jump or an edge fall clears the steering and look-down flags and
            // snaps the model to world yaw 270 or 90 to match lookLeft.
            if (checkNeutralToReset == true)
            {
                neutralJump = false;
                moveNeutralLeft = false;
                moveNeutralRight = false;
                lookCamera = false;
                usedLookCamera = false;
                rotateThePlayer = false;
                checkNeutralToReset = false;

                if (lookLeft)
                {
                    characterModel.transform.eulerAngles = new Vector3(0, 270, 0);
                }
                else
                {
                    characterModel.transform.eulerAngles = new Vector3(0, 90, 0);
                }
            }
        }

        // The character counts as airborne only when both rays miss.
        if (ground1Check == false && ground2Check == false)
        {
            ControllerGrounded = false;
            anim.SetBool("Grounded", false);
        }
    }

    //Push up the player to not even touch the ground
    void PushUp()
    {
        // Sets upward speed to two thirds of jumpSpeed (10 gives about 6.67); Movement's gravity
        // step applies it unless noGravityatAll is set.
        print("PARADO EN UN ENEMIGO");
        velocity.y = (jumpSpeed / 3f) * 2f;
    }

    //Rotar el player para un lado u otro en el plano la inversion del son se realiza en el characterModel,
    //el player solo se encarga de mantenerse en el plano con doLookatneutral
    void RotatePlayer()
    {
        if (canMove)
        {
            rotateThePlayer = true;
            if (!onGrenadeAnimation)
            {
                // Facing changes on the ground with any non-zero input, but in the air only while
                // Shooting; during the grenade animation facing is frozen.
                if ((player.GetAxisRaw("MoveHorizontal") > 0 && ControllerGrounded) || (player.GetAxisRaw("MoveHorizontal") > 0 && ControllerGrounded == false && Shooting == true))
                {
                    lookLeft = false;
                }
                if ((player.GetAxisRaw("MoveHorizontal") < 0 && ControllerGrounded) || (player.GetAxisRaw("MoveHorizontal") < 0 && ControllerGrounded == false && Shooting == true))
                {
                    lookLeft = true;
                }

                //Se miro a la derecha
                if (lookLeft == false && rotateThePlayer == true)
                {
                    //Si no es la rotacion de la derecha haga la rotacion
                    if (Yrotation != 0)
                    {
                        // The step is rotSpeed × 100 degrees per second: rotSpeed 10 at 60 fps
                        // turns 16.7° per frame, so a 180° turn takes about 11 frames.
                        float singleStep = rotSpeed * 100 * Time.deltaTime;
                        transform.rotation = Quaternion.RotateTowards(transform.rotation, rotRight, singleStep);//Rotamos el player

                        //And Roate the characterModel
                        characterModel.transform.rotation = Quaternion.RotateTowards(characterModel.transform.rotation, rotNormalCharacter, singleStep);//Rotamos el characterModel
                        onRotLeft = false;
                        onRotRight = true;

                    }
                    //Si ya giro, poner que ya no esta girando
                    if (Yrotation == 0 && onRotRight)
                    {

                        onRotRight = false;

                    }


                }
                //Se giro a la izquierda
                if (lookLeft == true && rotateThePlayer == true)
                {
                    //Si no es la rotacion de la izquierda haga la rotacion
                    if (Yrotation != 1)
                    {
                        // Yrotation reads 1 once the root reaches yaw 180; until then the root
                        // turns toward 180 and the model toward world yaw -90.
                        float singleStep = rotSpeed * 100 * Time.deltaTime;
                        transform.rotation = Quaternion.RotateTowards(transform.rotation, rotLeft, singleStep);//Rotamos el player
                        //And Roate the characterModel
                        characterModel.transform.rotation = Quaternion.RotateTowards(characterModel.transform.rotation, rotleftModel, singleStep);//Rotamos el characterModel
                        onRotRight = false;
                        onRotLeft = true;
                    }
                    //Si ya giro, poner que ya no esta girando
                    if (Yrotation == 1 && onRotLeft)
                    {
                        onRotLeft = false;
                    }
                }
            }
            // In the air, a stick below -0.2 turns the model toward world yaw 180; letting go
            // clears lookCamera but leaves usedLookCamera set for the restore block.
            if (ControllerGrounded == false)
            {
                //Si apuntamos hacia abajo cuando esta hacia abajo
                if (player.GetAxisRaw("MoveVertical") < -0.2f && !throwGrenade)
                {
                    lookCamera = true;
                    usedLookCamera = true;
                }
                else
                {
                    lookCamera = false;
                }
            }

            if (lookCamera == true)
            {
                float singleStep = rotSpeed * 100 * Time.deltaTime;

                characterModel.transform.rotation = Quaternion.RotateTowards(characterModel.transform.rotation, rotRightModel, singleStep);//Rotamos el characterModel
            }

            // && binds tighter than ||, so this block also runs on every grounded frame and during
            // grenade throws; usedLookCamera is cleared only when the captured model rotation
            // equals yaw 90, so when facing left it stays set until the landing reset.
            if (usedLookCamera == true && player.GetAxisRaw("MoveVertical") > -0.2f ||
                (throwGrenade || ControllerGrounded == true))
            {
                lookCamera = false;
                if (yChild != Quaternion.Euler(new Vector3(0, 90, 0)))
                {
                    if (lookLeft == false)
                    {
                        float singleStep = rotSpeed * 100 * Time.deltaTime;
                        characterModel.transform.rotation = Quaternion.RotateTowards(characterModel.transform.rotation, rotNormalCharacter, singleStep);//Rotamos el characterModel
                    }
                    if (lookLeft == true)
                    {
                        float singleStep = rotSpeed * 100 * Time.deltaTime;
                        characterModel.transform.rotation = Quaternion.RotateTowards(characterModel.transform.rotation, rotleftModel, singleStep);//Rotamos el characterModel
                    }
                }
                if (yChild == Quaternion.Euler(new Vector3(0, 90, 0)))
                {
                    usedLookCamera = false;
                }
            }
        }

    }

    //Animar el player si se mueve
    void AnimatePlayerWalk()
    {
        // Inputs between 0 and ±0.2 match neither walk branch, so Walk keeps its previous value.
        if (canMove)
        {
            //Al ser diferente de 0 significa que se esta moviendo, entonces activamos la animacion de walking
            if (player.GetAxisRaw("MoveHorizontal") < -0.2f || player.GetAxisRaw("MoveHorizontal") > 0.2f)
            {
                playerCurrentState = PlayerState.running;
                anim.SetBool("Walk", true);
                buffWalk = true;
                elapsedBuff = 0;
            }
            if (player.GetAxisRaw("MoveHorizontal") == 0)
            {
                //Si el player se detiene y esta sobre el suelo poner la animacion a idle
                if (ControllerGrounded == true)
                {
                    playerCurrentState = PlayerState.idle;
                    anim.SetBool("Walk", false);
                }
                if (ControllerGrounded == false)
                {
                    anim.SetBool("Walk", false);
                }

            }

            if (player.GetAxisRaw("MoveVertical") > 0.2f)
            {
                anim.SetBool("LookUp", true);
                LookUp = true;
            }
            else
            {
                anim.SetBool("LookUp", false);
                LookUp = false;
            }

            if (ControllerGrounded == true)
            {
                // Crouching needs the stick held down for timeToCrouch while grounded; the capsule
                // goes from height 2 centred at 1 to height 1.4 centred at 0.7, so its bottom
                // stays at 0.
                if (player.GetAxisRaw("MoveVertical") < -0.2f)
                {
                    elapsedDown += Time.deltaTime;
                    if (elapsedDown >= timeToCrouch)
                    {
                        // Crouch speed gets twice the platform bonus: crouchSpeed 1 with
                        // platformPlusSpeed 0.5 gives 2.
                        moveSpeed = crouchSpeed + (platformPlusSpeed * 2);
                        anim.SetBool("Crouch", true);
                        controller.center = new Vector3(0, .7f, 0);
                        controller.height = 1.4f;
                        buffCrouch = true;
                        elapsedBuffCrouch = 0;
                    }
                }
                // Standing up waits for the crouch buff to expire; a stick at exactly -0.2 matches
                // neither branch.
                if (player.GetAxisRaw("MoveVertical") > -0.2f && buffCrouch == false)
                {
                    elapsedDown = 0;
                    anim.SetBool("Crouch", false);
                    controller.center = new Vector3(0, 1f, 0);
                    controller.height = 2f;
                    moveSpeed = runSpeed + platformPlusSpeed;
                }
            }

            // In the air the capsule is always full height, and only the Crouch animation follows
            // the stick.
            if (ControllerGrounded == false)
            {
                controller.center = new Vector3(0, 1f, 0);
                controller.height = 2f;
                if (player.GetAxisRaw("MoveVertical") < -0.2f)
                {
                    anim.SetBool("Crouch", true);
                }
                if (player.GetAxisRaw("MoveVertical") > -0.2f)
                {
                    anim.SetBool("Crouch", false);
                }
            }
        }
    }

    /// <summary>
    /// Back-camera variant: leftWalk and rightWalk replace Walk, there is no LookUp, and crouching
    /// stops movement with moveSpeed 0.
    /// </summary>
    void AnimatePlayerWalkBackPlay()
    {
        if (canMove)
        {
            if (player.GetAxisRaw("MoveHorizontal") < -0.2f)
            {
                playerCurrentState = PlayerState.running;
                anim.SetBool("leftWalk", true);
                buffWalk = true;
                elapsedBuff = 0f;
            }

            if (player.GetAxisRaw("MoveHorizontal") > 0.2f)
            {
                playerCurrentState = PlayerState.running;
                anim.SetBool("rightWalk", true);
                buffWalk = true;
                elapsedBuff = 0f;
            }

            // Each bool is cleared once the stick leaves its side of the ±0.2 band, so at most one
            // of them stays true.
            if (player.GetAxisRaw("MoveHorizontal") < 0.2f)
            {
                anim.SetBool("rightWalk", false);
            }
            if (player.GetAxisRaw("MoveHorizontal") > -.2f)
            {
                anim.SetBool("leftWalk", false);
            }

            if (player.GetAxisRaw("MoveHorizontal") == 0)
            {
                //Si el player se detiene y esta sobre el suelo poner la animacion a idle
                if (ControllerGrounded == true)
                {
                    playerCurrentState = PlayerState.idle;
                    anim.SetBool("leftWalk", false);
                    anim.SetBool("rightWalk", false);
                }
                if (ControllerGrounded == false)
                {
                    anim.SetBool("leftWalk", false);
                    anim.SetBool("rightWalk", false);
                }
            }

            if (ControllerGrounded == true)
            {
                if (player.GetAxisRaw("MoveVertical") < -0.2f)
                {
                    elapsedDown += Time.deltaTime;
                    if (elapsedDown >= timeToCrouch)
                    {
                        moveSpeed = 0;
                        anim.SetBool("Crouch", true);
                        controller.center = new Vector3(0, .7f, 0);
                        controller.height = 1.4f;
                        buffCrouch = true;
                        elapsedBuffCrouch = 0;
                    }
                }
                if (player.GetAxisRaw("MoveVertical") > -0.2f && buffCrouch == false)
                {
                    elapsedDown = 0;
                    anim.SetBool("Crouch", false);
                    controller.center = new Vector3(0, 1f, 0);
                    controller.height = 2f;
                    moveSpeed = runSpeed + platformPlusSpeed;
                }
            }

            if (ControllerGrounded == false)
            {
                anim.SetBool("Crouch", false);
                controller.center = new Vector3(0, 1f, 0);
                controller.height = 2f;
            }
        }
    }

    /// <summary>
    /// The re-jump timer runs only while ControllerGrounded is true; that flag can stay true
    /// briefly after takeoff, so part of timeToReJump may pass before the character leaves the
    /// ground.
    /// </summary>
    void JumpState()
    {
        if (canJump == false && ControllerGrounded == true) //Si estas en el suelo y no puedes saltar pasaran dos cosas:
        {
            elapsed += Time.deltaTime;
            if (elapsed >= timeToReJump) //Si pasan los segundos necesarios para resetear,
                                         //reseteamos el tiempo y volvemos a obtener salto
            {
                startedJumpLeft = false;
                startedJumpRight = false;
                // The overshoot is kept: timeToReJump 0.2 with elapsed 0.21 leaves 0.01.
                elapsed %= timeToReJump;
                canJump = true;
            }

        }


        // Being airborne while canJump is still true means the character left the ground without
        // jumping, so the landing reset is armed at once.
        if (ControllerGrounded == false && playerFall == false && canJump == true)
        {
            playerFall = true;
            anim.SetBool("Fall", true);
            ResetJumpAnimations();
        }
    }

    /// <summary>
    /// Called by Invoke 0.5 s after a jump, and directly by JumpState on an edge fall.
    /// </summary>
    void ResetJumpAnimations()
    {
        anim.SetBool("Jump", false);
        checkNeutralToReset = true;
    }

    /// <summary>
    /// Drops the platform bonus and restores crouchSpeed or runSpeed depending on the stick, with
    /// no crouch delay and no capsule change.
    /// </summary>
    public void ResetMoveSpeedPlatform()
    {
        platformPlusSpeed = 0;
        if (player.GetAxisRaw("MoveVertical") < -0.2f)
        {
            moveSpeed = crouchSpeed;
        }
        else
        {
            moveSpeed = runSpeed;
        }
    }
}
