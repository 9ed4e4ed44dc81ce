/*
 * Drives one enemy soldier in a side-scrolling level. It picks a "Player"-tagged object as its
 * target, moves along X with a CharacterController under its own gravity, and turns to face the
 * target. A string, typeOfMovement, selects the attack behaviour: Melee, Rifle, Bazooka, Grenade,
 * BazookaStatic or RifleStatic. Start sets the facing rotations, the target and the
 * difficulty-based ranges. Update then runs the per-type state logic, a ground raycast, movement
 * and rotation, and finally copies the walk, attack and grounded flags into the Animator. The
 * public methods fire projectiles and reset the attack state, and they share the same flags
 * (onAttack, canAttack, callOnce, onCelebration) and the signed moveSpeed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SoldierMovement : MonoBehaviour
{
    #region OriginalVariables

    /// <summary>
    /// The player transform being chased. It is null when no "Player"-tagged object exists, and it
    /// is re-picked after each shot and each ReadyToAttack call.
    /// </summary>
    public Transform target;
    /// <summary>
    /// Compared against exact, case-sensitive strings. Any other value gets only gravity, the
    /// ground check and the Animator updates.
    /// </summary>
    public string typeOfMovement;
    public bool isDead;

    [Header("CC Settings -----------")]
    public GameObject characterModel;
    public Animator anim;
    /// <summary>
    /// velocity carries only the vertical speed built up by gravity and jumps. moveDirection
    /// carries only the horizontal speed taken from moveSpeed.
    /// </summary>
    Vector3 velocity, moveDirection = Vector3.zero;
    /// <summary>
    /// Signed X speed: negative moves left and positive moves right. Zero also serves as the
    /// "standing still" condition for the Melee and Rifle idle timers.
    /// </summary>
    public float moveSpeed;
    public float runSpeed;
    public float attackSpeed;
    public float jumpSpeed;
    public float jumpFrontValueSpeed;
    public float distanceToJumpObstacles;
    public float gravity;
    public float rotSpeed;
    /// <summary>
    /// Holds the y component of the rotation quaternion, not an angle in degrees. Facing right
    /// (identity) gives 0 and facing left (180° about Y) gives 1, so testing against 0 and 1 tells
    /// whether a turn has finished.
    /// </summary>
    public float Yrotation;
    private CharacterController controller;
    public bool lookLeft;
    /// <summary>
    /// The root turns between 0° and 180° about Y, while the model child turns between 90° and -90°
    /// about Y.
    /// </summary>
    Quaternion rotRight, rotLeft, rotleftModel, rotNormalCharacter;
    /// <summary>
    /// Set while a turn is in progress and cleared once Yrotation reaches its end value. They are
    /// written only in CharacterRotation.
    /// </summary>
    bool onRotRight, onRotLeft;
    public bool rotateThePlayer;

    [Header("General Settings -----------")]
    public float timeForNextAttack;
    public bool canAttack;
    public bool onCelebration;
    public float celebrationTime;
    /// <summary>
    /// Melee idle timer. It accumulates only while the soldier is stopped, grounded and not
    /// celebrating.
    /// </summary>
    public float elapsedNeutral;
    public bool ignorePlayer;

    [Header("Movement Settings -----------")]
    public float xDistanceToTarget;
    public float distanceToFlip;
    public float minRangeAttack, maxRangeAttack;
    public bool onAttack;
    public bool walk;

    [Header("Raycast Settings -----------")]
    public Transform RaycastOrigin;
    public float RayLength;
    public LayerMask GroundLayer;
    public bool ControllerGrounded;

    [Header("Melee soldier Settings -----------")]
    public bool fallIntro;
    public bool onlyGroundAttack;
    public bool jumpOnce;
    public float ResetDuration;
    public bool needReset;
    public bool attackOnGround;
    public float maxRangeAttackGround, minRangeAttackGround;
    /// <summary>
    /// callOnce latches so an idle timer fires only once until ReadyToAttack or StopAttackRifle
    /// clears it. emergency is set while ReadyToAttackNoPlayers is pending, and it makes
    /// ReadyToAttack return without doing anything.
    /// </summary>
    bool callOnce, emergency;
    public GameObject AttackHitbox;
    public bool frontTank;
    public Transform RaycastFrontOrigin;
    public float RayFrontLength;
    public LayerMask FrontLayer;
    /// <summary>
    /// frontTank stays set for availableJumpTime seconds of movement after a tank jump.
    /// elapsedAvailableJump counts that time.
    /// </summary>
    public float availableJumpTime, elapsedAvailableJump;
    public bool jumpAttackLock;
    public float resetLockJump;
    public float tankDistance;
    /// <summary>
    /// rayContact is true while the Melee front ray touches a "Tank". tankDistance drops back to
    /// 100 when the ray hits nothing.
    /// </summary>
    public bool rayContact, onJumpMelee;

    [Header("Rifle soldier Settings -----------")]
    public Transform bulletSpawner;
    public string bulletTag;
    /// <summary>
    /// Rifle idle timer and its period, which follow the same pattern as the Melee timer.
    /// </summary>
    public float elapsedShot, timeNextShot;
    public bool canShot;
    public Transform myPosToShootLeft, myPosToShootRight;
    /// <summary>
    /// Number of rifle bullets actually activated. Once it is above zero, FindAttackPos also runs
    /// GoToFixedPos.
    /// </summary>
    int shootsNum;
    public bool shootOnLimit;
    public ParticleSystem fireFx;
    public CamPlataforma camScript;
    public float aimTimeFixed;
    public List<GameObject> staticRifleBullets;
    public int currentStaticBullet;

    [Header("Bazooka soldier Settings -----------")]
    public float aimDistance;
    public float YdistanceTarget;
    public Transform BulletSpawnerBazooka;
    public string bazookaBulletTag;
    public float aimTime;
    /// <summary>
    /// Aim timer shared by the Bazooka, BazookaStatic and RifleStatic branches.
    /// </summary>
    float elapsedAimTime;
    public float distanceAimRotate;
    public Transform chestTarget;
    public bool OnScreen;
    public bool dontMove;
    /// <summary>
    /// For dontMove soldiers, the comparisons against the target's X are shifted left by this
    /// amount.
    /// </summary>
    public float leftDifferenceZX;

    [Header("Grenade soldier Settings -----------")]
    public bool islowGrenade;
    /// <summary>
    /// One-shot flag. The first attack frame that sees it true rolls the grenade setup, then clears
    /// it.
    /// </summary>
    public bool sorteoLowHigh;
    public Transform grenadeSpawner, grenadeSpawnerLow;
    public int throwedGrenades;
    public int maxGrenades;
    public bool leftSpawn;
    /// <summary>
    /// Coin flip that decides whether the random tweak in SpawnGrenade is subtracted from or added
    /// to Xvalue.
    /// </summary>
    bool restar;
    public bool escape, escapeLeft;
    /// <summary>
    /// rotOutofControl is set when the grenadier has no target. From then on it runs off screen and
    /// is deactivated.
    /// </summary>
    bool outOfControl, rotOutofControl;

    [Header("Grenade soldier Settings -----------")]
    public BoxCollider myHitbox;
    public string grenadeBulletTag;
    #endregion

    void Start()
    {
        // Every later call to Move, isGrounded or enabled goes through this cached
        // CharacterController.
        controller = GetComponent<CharacterController>();
        rotRight = Quaternion.Euler(new Vector3(0, 0, 0));
        rotLeft = Quaternion.Euler(new Vector3(0, 180, 0));
        // Every type except Bazooka starts moving right at runSpeed.
        if(typeOfMovement != "Bazooka")
        moveSpeed = runSpeed;

        rotleftModel = Quaternion.Euler(new Vector3(0, -90, 0));
        rotNormalCharacter = Quaternion.Euler(new Vector3(0, 90, 0));

        rotateThePlayer = true;

        // With two or more players, each of the first two is picked with 50% odds: Random.Range(0,
        // 100) returns an int from 0 to 99, and values below 50 pick index 0. A third player is
        // never chosen. The same selection block is repeated in Update, the Spawn methods and the
        // Ready methods.
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag ("Player"));
        if (CurrentPlayers.Count > 1) {
            if (Random.Range (0, 100) < 50) {
                target = CurrentPlayers [0].transform;
            } else {
                target = CurrentPlayers [1].transform;
            }
        }
        if (CurrentPlayers.Count == 1) {
            target = CurrentPlayers [0].transform;
        }
        if (CurrentPlayers.Count < 1) {
            target = null;
        }

        // Coin flip between the jumping attack and the ground attack. onlyGroundAttack always
        // forces the ground attack.
        if (Random.Range (0, 100) < 50) {
            attackOnGround = true;
        } else {
            attackOnGround = false;
        }

        if (onlyGroundAttack) {
            attackOnGround = true;
        }

        canShot = true;

        // Ranged soldiers take the screen-edge transforms from the main camera's CamPlataforma.
        // Those edges limit where they walk and shoot.
        if (typeOfMovement == "Rifle" || typeOfMovement == "Bazooka" || typeOfMovement == "Grenade") {
            camScript = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<CamPlataforma>();
            myPosToShootLeft = camScript.leftPos;
            myPosToShootRight = camScript.rightPos;
        }



        if (typeOfMovement == "Grenade") {
            if (target != null && target.transform.position.x < transform.position.x) {
                leftSpawn = true;
            }
        }

        // BazookaStatic never walks. Its horizontal speed stays zero.
        if (typeOfMovement == "BazookaStatic") {
            moveSpeed = 0;
        }

        // This runs last, so the moveSpeed set above still holds the inspector runSpeed. A Melee
        // runSpeed changed by difficulty only takes effect the next time moveSpeed is assigned
        // from runSpeed.
        StartingAttackRange ();
    }

    void Update()
    {
        // While dead, onDeath keeps the body falling every frame. The return below then skips all
        // AI, rotation and Animator updates.
        if (isDead) {
            onDeath ();
        }

        if (isDead) {
            return;
        }

        // A grenadier that has lost control is switched off once it is more than 5 units past
        // either camera edge.
        if (rotOutofControl) {
            if (transform.position.x > myPosToShootRight.position.x + 5f || transform.position.x < myPosToShootLeft.position.x - 5f) {
                gameObject.SetActive (false);
            }
        }

        // With no target, the soldier still falls and moves, rerolls its attack kind and searches
        // for players. If one is found, emergency blocks ReadyToAttack until
        // ReadyToAttackNoPlayers runs timeForNextAttack seconds later. The target is non-null on
        // the next frame, so this schedules the call once.
        if (target == null) {
            BasicMovement ();

            if (Random.Range (0, 100) < 50) {
                attackOnGround = true;
            } else {
                attackOnGround = false;
            }

            if (onlyGroundAttack) {
                attackOnGround = true;
            }

            CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag ("Player"));
            if (CurrentPlayers.Count > 1) {
                if (Random.Range (0, 100) < 50) {
                    target = CurrentPlayers [0].transform;
                } else {
                    target = CurrentPlayers [1].transform;
                }
                print (target.gameObject.name);
            }
            if (CurrentPlayers.Count == 1) {
                target = CurrentPlayers [0].transform;
            }
            if (CurrentPlayers.Count < 1) {
                target = null;
            }

            if (CurrentPlayers.Count > 0) {
                emergency = true;
                Invoke ("ReadyToAttackNoPlayers", timeForNextAttack);
            }

            anim.SetBool ("walk", false);
            anim.SetBool ("attack", false);

            return;
        }

        // If the target was deactivated, a new one is chosen only when exactly one player remains.
        // With none, the frame ends. With two or more, the current target is kept for now.
        if (!target.gameObject.activeInHierarchy) {
            CurrentPlayers = new List<GameObject> (GameObject.FindGameObjectsWithTag ("Player"));
            if (CurrentPlayers.Count == 1) {
                target = CurrentPlayers [0].transform;
            }
            if (CurrentPlayers.Count < 1) {
                target = null;
                return;
            }
        }

        if (typeOfMovement == "Melee") {

            // Example: with timeForNextAttack 2 and celebrationTime 1, ReadyToAttack fires after 3
            // s of standing still. The remainder becomes 3 % 2 = 1, and ReadyToAttack zeroes
            // celebrationTime, so the next wait needs only about 1 more second.
            if (moveSpeed == 0 && ControllerGrounded && callOnce == false && onCelebration == false) {

                elapsedNeutral += Time.deltaTime;
                if (elapsedNeutral >= timeForNextAttack + celebrationTime) {
                    elapsedNeutral %= timeForNextAttack;

                    callOnce = true;
                    ReadyToAttack ();
                }
            }

            // frontTank is cleared once the soldier has been moving for availableJumpTime seconds
            // after a tank jump, and the MeleeJump animation flag is dropped.
            if (moveSpeed != 0 && frontTank) {
                elapsedAvailableJump += Time.deltaTime;
                if (elapsedAvailableJump >= availableJumpTime) {
                    elapsedAvailableJump = 0f;
                    frontTank = false;
                    anim.SetBool ("MeleeJump", false);
                }
            }

            if (moveSpeed == 0 && frontTank) {
                print ("estoy en problemas, help");
            }

            // While a tank jump is in the air, the soldier gets an extra push along its forward
            // axis, scaled by the signed moveSpeed. The push stops on the first frame the ground
            // ray hits.
            if (onJumpMelee) {
                transform.position += transform.forward * moveSpeed * Time.deltaTime;
                if (ControllerGrounded) {
                    onJumpMelee = false;
                }
            }
        }

        // Same timer pattern as the Melee branch, but reaching the period only sets canAttack.
        // FindAttackPos then acts on it.
        if (typeOfMovement == "Rifle" && moveSpeed == 0 && ControllerGrounded && callOnce == false && onCelebration == false) {

            elapsedShot += Time.deltaTime;
            if (elapsedShot >= timeNextShot + celebrationTime) {
                elapsedShot %= timeNextShot;

                callOnce = true;
                canAttack = true;
            }
        }

        // Horizontal and vertical distances to the player feed the Animator floats "Distance" and
        // "YDistance". chestTarget follows the target's PlayerMovement.chestPos and is refreshed
        // when the target changes.
        if (typeOfMovement == "Bazooka") {
            aimDistance = Mathf.Abs (target.transform.position.x - transform.position.x);
            anim.SetFloat ("Distance", aimDistance);

            if (target != null && chestTarget != target.GetComponent<PlayerMovement> ().chestPos) {
                chestTarget = target.GetComponent<PlayerMovement> ().chestPos;
            }

            if (chestTarget != null) {
                YdistanceTarget = chestTarget.transform.position.y - transform.position.y;
                anim.SetFloat ("YDistance", YdistanceTarget);
            }

            if (onCelebration == false) {
                // && binds tighter than ||, so dontMove alone starts the attack. The window test
                // uses xDistanceToTarget from the previous frame, because it is refreshed only on
                // the next statement.
                if (xDistanceToTarget > minRangeAttack && xDistanceToTarget < maxRangeAttack && onAttack == false || dontMove) {
                    walk = false;
                    onAttack = true;
                }
            }

            xDistanceToTarget = Mathf.Abs (target.transform.position.x - transform.position.x);

            // Keeps the soldier inside the distance window. Example: soldier at x=3, target at
            // x=10, maxRangeAttack 4.5: the distance is 7, the target is to the right, so lookLeft
            // becomes false and moveSpeed becomes +runSpeed. If it is closer than minRangeAttack,
            // it backs away instead.
            if (onAttack == false && onCelebration == false && ControllerGrounded) {
                if (target.position.x < transform.position.x && dontMove == false) {
                    if (xDistanceToTarget > maxRangeAttack) {
                        lookLeft = true;
                        moveSpeed = -runSpeed;
                    } 
                        
                    if (xDistanceToTarget < minRangeAttack) {
                        lookLeft = false;
                        moveSpeed = runSpeed;
                    }
                }
                if (target.position.x > transform.position.x && dontMove == false) {
                    if (xDistanceToTarget > maxRangeAttack) {
                        lookLeft = false;
                        moveSpeed = runSpeed;
                    } 
                        
                    if (xDistanceToTarget < minRangeAttack) {
                        lookLeft = true;
                        moveSpeed = -runSpeed;
                    }
                }
                if (target.position.x < transform.position.x - leftDifferenceZX && dontMove) {
                    if (xDistanceToTarget > maxRangeAttack) {
                        lookLeft = true;
                        moveSpeed = -runSpeed;
                    } 

                    if (xDistanceToTarget < minRangeAttack) {
                        lookLeft = false;
                        moveSpeed = runSpeed;
                    }
                }
                if (target.position.x > transform.position.x - leftDifferenceZX && dontMove) {
                    if (xDistanceToTarget > maxRangeAttack) {
                        lookLeft = false;
                        moveSpeed = runSpeed;
                    } 

                    if (xDistanceToTarget < minRangeAttack) {
                        lookLeft = true;
                        moveSpeed = -runSpeed;
                    }
                }
                // OnScreen latches true once the soldier is more than 1 unit inside both camera
                // edges, and it is not cleared here. After that, coming within 0.5 of either edge
                // forces an attack where it stands.
                if (transform.position.x > myPosToShootLeft.position.x + 1 && 
                    transform.position.x < myPosToShootRight.position.x - 1) {
                    OnScreen = true;
                } 
                if (OnScreen) {
                    if (transform.position.x >= myPosToShootRight.position.x - 0.5f || 
                        transform.position.x <= myPosToShootLeft.position.x + 0.5f) {
                        shootOnLimit = true;
                        walk = false;
                        onAttack = true;
                    }
                }
            }

            // RotateTowards turns at most rotSpeed*100 degrees per second. It stops being called
            // once Yrotation reports the end of the turn.
            if (lookLeft == false && Yrotation != 0) {
                float step = rotSpeed * 100 * Time.deltaTime;
                transform.rotation = Quaternion.RotateTowards (transform.rotation, rotRight, step);
                characterModel.transform.rotation = Quaternion.RotateTowards (characterModel.transform.rotation, rotNormalCharacter, step);
            }

            if (lookLeft == true && Yrotation != 1) {
                float step = rotSpeed * 100 * Time.deltaTime;
                transform.rotation = Quaternion.RotateTowards (transform.rotation, rotLeft, step);
                characterModel.transform.rotation = Quaternion.RotateTowards (characterModel.transform.rotation, rotleftModel, step);
            }

            // While attacking, the soldier stands still and points its spawner at the chest. Aim
            // time only builds while the target is within 9 units. At aimTime the ShootBazooka
            // trigger fires, and the modulo carries any overshoot into the next aim.
            if (onAttack) {
                moveSpeed = 0;
                if (target != null) {
                    if (chestTarget != null) {
                        BulletSpawnerBazooka.LookAt (chestTarget);
                    }
                    if (xDistanceToTarget < 9) {
                        elapsedAimTime += Time.deltaTime;
                    }
                    if (elapsedAimTime >= aimTime && xDistanceToTarget < 9) {
                        anim.SetTrigger ("ShootBazooka");
                        elapsedAimTime %= aimTime;
                    }
                }

                // The soldier re-faces only when the target has moved distanceAimRotate past it.
                // Example: with distanceAimRotate 1, a soldier at x=5 and a target at x=7 gives 5
                // <= 6, so it faces right.
                if (ControllerGrounded) {
                    if (transform.position.x <= target.transform.position.x - distanceAimRotate && dontMove == false && !ignorePlayer) {
                        lookLeft = false;
                    } 
                        
                    if (transform.position.x >= target.transform.position.x + distanceAimRotate && dontMove == false && !ignorePlayer) {
                        lookLeft = true;
                    }
                    if (transform.position.x <= target.transform.position.x - distanceAimRotate - leftDifferenceZX && dontMove && !ignorePlayer) {
                        lookLeft = false;
                    } 

                    if (transform.position.x >= target.transform.position.x + distanceAimRotate - leftDifferenceZX && dontMove && !ignorePlayer) {
                        lookLeft = true;
                    }
                }
            }
            // Celebrating cancels walking and attacking, and zeroes the aim timer so the next aim
            // starts from the beginning.
            if (onCelebration) {
                walk = false;
                onAttack = false;
                moveSpeed = 0;
                elapsedAimTime = 0;
            }
        }

        if (typeOfMovement == "Grenade") {

            if (target == null) {
                rotOutofControl = true;
            }

            // A grenadier without a target snaps its model to face the escape direction and runs
            // in that direction at runSpeed.
            if (rotOutofControl) {
                if (escapeLeft) {
                    characterModel.transform.rotation = Quaternion.Euler (0, 270, 0);
                    moveSpeed = -runSpeed;
                }
                if (!escapeLeft) {
                    characterModel.transform.rotation = Quaternion.Euler (0, 90, 0);
                    moveSpeed = runSpeed;
                }
            }
        
            // After its last grenade, the soldier plays the running-out animation, runs off in the
            // escapeLeft direction and is switched off 5 units past a camera edge.
            if (escape && onCelebration == false) {
                
                anim.SetBool ("attack", false);
                anim.SetBool ("runningOut", true);
                if (escapeLeft == false) {
                    lookLeft = false;
                    moveSpeed = runSpeed;
                }
                if (escapeLeft) {
                    lookLeft = true;
                    moveSpeed = -runSpeed;
                }

                if (transform.position.x > myPosToShootRight.position.x + 5f || transform.position.x < myPosToShootLeft.position.x - 5f) {
                    gameObject.SetActive (false);
                }
            }

            // The rest of the Grenade branch reads target, so it stops here when the target is
            // gone.
            if (target == null) {
                print ("retornooo");
                return;
            }

            if (lookLeft == false && Yrotation != 0 && rotOutofControl == false) {
                float step = rotSpeed * 100 * Time.deltaTime;
                transform.rotation = Quaternion.RotateTowards (transform.rotation, rotRight, step);
                characterModel.transform.rotation = Quaternion.RotateTowards (characterModel.transform.rotation, rotNormalCharacter, step);
            }
            if (lookLeft == true && Yrotation != 1) {
                float step = rotSpeed * 100 * Time.deltaTime;
                transform.rotation = Quaternion.RotateTowards (transform.rotation, rotLeft, step);
                characterModel.transform.rotation = Quaternion.RotateTowards (characterModel.transform.rotation, rotleftModel, step);
            }

            aimDistance = Mathf.Abs (target.transform.position.x - transform.position.x);

            // Unlike the Bazooka, a grenadier must already be OnScreen before the distance window
            // can start its attack.
            if (onCelebration == false && escape == false) {
                if (xDistanceToTarget > minRangeAttack && xDistanceToTarget < maxRangeAttack && onAttack == false && OnScreen) {
                    walk = false;
                    onAttack = true;
                }
            }

            xDistanceToTarget = Mathf.Abs (target.transform.position.x - transform.position.x);

            // The grenadier only closes in when it is too far away. Nothing here backs it away
            // when it is too close.
            if (onAttack == false && onCelebration == false && escape == false && ControllerGrounded) {
                if (target.position.x < transform.position.x && xDistanceToTarget > maxRangeAttack) {
                    lookLeft = true;
                    moveSpeed = -runSpeed;
                }
                if (target.position.x > transform.position.x && xDistanceToTarget > maxRangeAttack) {
                    lookLeft = false;
                    moveSpeed = runSpeed;
                }
                if (transform.position.x > myPosToShootLeft.position.x + 1 && 
                    transform.position.x < myPosToShootRight.position.x - 1) {
                    OnScreen = true;
                }  
                // Besides coming within 2 units of the right edge or 1.5 units of the left edge,
                // crossing 1 unit right of the camera's centre also forces the attack.
                if (OnScreen) {
                    if (transform.position.x >= myPosToShootRight.position.x - 2f || 
                        transform.position.x <= myPosToShootLeft.position.x + 1.5f ||
                        transform.position.x >= camScript.gameObject.transform.position.x + 1f) {
                        print ("llegue al limite entonces ataca");
                        shootOnLimit = true;
                        walk = false;
                        onAttack = true;
                    }
                }
            }

            if (onAttack == true && escape == false) {
                moveSpeed = 0;

                // Difficulty 0 allows a single throw and difficulty 1 allows two; other difficulty
                // values keep the inspector maxGrenades (see GrenadeReset). A target more than 1.5
                // units above the soldier always gets the high throw.
                if (sorteoLowHigh) {
                    sorteoLowHigh = false;

                    if (SettingsGamemanagger.Instance.gameDifficulty == 0) {
                        maxGrenades = 0;
                    }
                    if (SettingsGamemanagger.Instance.gameDifficulty == 1) {
                        maxGrenades = 1;
                    }
                    if (Random.Range (0, 100) < 50f) {
                        islowGrenade = true;
                    } else {
                        islowGrenade = false;
                    }
                    if (target.transform.position.y > transform.position.y + 1.5f) {
                        islowGrenade = false;
                    }

                    if (target != null && target.transform.position.x < transform.position.x) {
                        lookLeft = true;
                        print ("esta atras!!");
                    }
                    anim.SetBool ("LowGrenade", islowGrenade);
                }
            }

            // While celebrating, the grenadier stands still but keeps turning to face the target.
            if (onCelebration == true) {
                moveSpeed = 0;
                if (target.position.x < transform.position.x) {
                    lookLeft = true;
                }
                if (target.position.x > transform.position.x) {
                    lookLeft = false;
                }
                if (lookLeft == false && Yrotation != 0) {
                    float step = rotSpeed * 100 * Time.deltaTime;
                    transform.rotation = Quaternion.RotateTowards (transform.rotation, rotRight, step);
                    characterModel.transform.rotation = Quaternion.RotateTowards (characterModel.transform.rotation, rotNormalCharacter, step);
                }
                if (lookLeft == true && Yrotation != 1) {
                    float step = rotSpeed * 100 * Time.deltaTime;
                    transform.rotation = Quaternion.RotateTowards (transform.rotation, rotLeft, step);
                    characterModel.transform.rotation = Quaternion.RotateTowards (characterModel.transform.rotation, rotleftModel, step);
                }
            }
        }

        // BazookaStatic fires whenever the target is within maxRangeAttack. The first delay is the
        // inspector aimTime, because StartingAttackRange changes aimTime only for "Bazooka". Every
        // later shot waits 4 s. The bullet is spawned directly here.
        if (typeOfMovement == "BazookaStatic") {
            aimDistance = Mathf.Abs (target.transform.position.x - transform.position.x);
            if (target != null && chestTarget != target.GetComponent<PlayerMovement> ().chestPos) {
                chestTarget = target.GetComponent<PlayerMovement> ().chestPos;
            }

            if (aimDistance < maxRangeAttack && isDead == false) {
                elapsedAimTime += Time.deltaTime;
                if (elapsedAimTime >= aimTime) {
                    anim.SetTrigger ("ShootStatic");
                    aimTime = 4f;
                    elapsedAimTime %= aimTime;
                    SpawnBazookaBullet ();
                }
            }
        }
        // RifleStatic only stands up from its crouch on each aimTime cycle, with the period then
        // fixed to aimTimeFixed. Nothing is spawned here.
        if (typeOfMovement == "RifleStatic") {
            aimDistance = Mathf.Abs (target.transform.position.x - transform.position.x);

            if (aimDistance < maxRangeAttack && isDead == false) {
                elapsedAimTime += Time.deltaTime;
                if (elapsedAimTime >= aimTime) {
                    anim.SetBool ("Crouched", false);
                    aimTime = aimTimeFixed;
                    elapsedAimTime %= aimTime;
                }
            }
        }

        // The ground ray runs before BasicMovement so this frame's grounded flag is current.
        // Yrotation is sampled before CharacterRotation compares it.
        RaycastCheckGround ();
        Yrotation = transform.rotation.y;
        BasicMovement ();

        if (typeOfMovement == "Rifle" || typeOfMovement == "Melee") {
                 CharacterRotation ();
                    FindAttackPos ();
        }

        // The Animator receives these flags every living frame, including the values the type
        // branches changed above.
        anim.SetBool ("walk", walk);
        anim.SetBool ("attack", onAttack);
        anim.SetBool ("isGrounded", ControllerGrounded);
            anim.SetBool ("groundedAttack", attackOnGround);
    }

    /// <summary>
    /// Sets the attack distances for difficulties 0 and 1; any other difficulty keeps the inspector
    /// values. Example: easy rolls a min range of 4.0, so max becomes 4.2 and the flip distance
    /// 4.1. For the Bazooka on easy, Random.Range(2, 4) uses the int overload and returns 2 or 3.
    /// On normal, the float overload returns a value from 1 to 2.5.
    /// </summary>
    void StartingAttackRange() {
         
        if (SettingsGamemanagger.Instance.gameDifficulty == 0)
        {
            if (typeOfMovement == "Rifle" || typeOfMovement == "Bazooka" || typeOfMovement == "Grenade")
            {
                float gettingSoldierRangeAway = Random.Range(3.5f, 4.3f);

                minRangeAttack = gettingSoldierRangeAway;
                maxRangeAttack = minRangeAttack + 0.2f;
                distanceToFlip = minRangeAttack + 0.1f;
            }

               if (typeOfMovement == "Melee") {
                runSpeed = 2f;
            }

            if (typeOfMovement == "Bazooka") {
                aimTime = Random.Range(2, 4);
            }
        }
        if (SettingsGamemanagger.Instance.gameDifficulty == 1)
        {
            if (typeOfMovement == "Rifle" || typeOfMovement == "Bazooka" || typeOfMovement == "Grenade")
            {
                float gettingSoldierRangeAway = Random.Range(5, 5.3f);

                minRangeAttack = gettingSoldierRangeAway;
                maxRangeAttack = minRangeAttack + 0.2f;
                distanceToFlip = minRangeAttack + 0.1f;
            }

            if (typeOfMovement == "Melee") {
                runSpeed = 3f;
            }

            if (typeOfMovement == "Bazooka") {
                aimTime = Random.Range(1, 2.5f);
            }
        }
    }

    /// <summary>
    /// The corpse keeps falling under gravity until RaycastCheckGround finds ground and disables
    /// the controller. Only velocity is applied here, so there is no horizontal drift. The body
    /// collider and the Melee attack hitbox are switched off so the corpse neither takes nor deals
    /// hits.
    /// </summary>
    void onDeath() {
        CancelInvoke ("CamPosition");

        RaycastCheckGround();
        velocity.y -= gravity * Time.deltaTime;
        if (controller.enabled) {
            controller.Move(velocity * Time.deltaTime);
        }
        anim.SetBool("isGrounded", ControllerGrounded);

        GetComponent<BoxCollider>().enabled = false;

        if (typeOfMovement == "Melee") {
            AttackHitbox.GetComponent<BoxCollider>().enabled = false;
        }
    }

    /// <summary>
    /// Both branches first refresh xDistanceToTarget, so later code in the frame sees the current
    /// distance.
    /// </summary>
    void FindAttackPos() {
        if (target != null && !onCelebration) {
             
            if (typeOfMovement == "Melee")
                {
                        xDistanceToTarget = Mathf.Abs(target.transform.position.x - transform.position.x);
                    
                // Melee attacks start only while canAttack is true and no tank jump is in
                // progress. The attack kind chosen earlier decides which distance window is
                // checked.
                if (onAttack == false && canAttack == true && frontTank == false) {
                        walk = true;
                    if (attackOnGround == false && frontTank == false)
                    {
                            if (xDistanceToTarget < maxRangeAttack && xDistanceToTarget > minRangeAttack && canAttack == true) {
                            MeleeAttack();
                        }
                    }
                        if (attackOnGround == true && frontTank == false)
                        {
                            if (xDistanceToTarget < maxRangeAttackGround && xDistanceToTarget > minRangeAttackGround && canAttack == true) {
                            MeleeAttackGround();
                        }
                    }
                }
            }

            if (typeOfMovement == "Rifle")
                {
                xDistanceToTarget = Mathf.Abs(target.transform.position.x - transform.position.x);

                if (onAttack == false && canAttack == true) {
                    walk = true;

                   
                    // After the first shot, the rifleman also steps back when the player comes too
                    // close.
                    if(shootsNum>0)
                    GoToFixedPos();
                    
                    if (canShot)
                    {
                        // The trailing "|| shootOnLimit" overrides every other condition. canShot
                        // stops a second ShootRifle until StopAttackRifle reopens it.
                        if (transform.position.x <= myPosToShootRight.position.x && transform.position.x >= myPosToShootLeft.position.x && xDistanceToTarget < maxRangeAttack && xDistanceToTarget > minRangeAttack && canAttack == true || shootOnLimit == true) {
                            ShootRifle ();
                            canShot = false;
                        } 
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves away from a target that is closer than minRangeAttack. Example: target at x=4, soldier
    /// at x=5, minRangeAttack 3: the distance is 1 and the target is to the left, so the soldier
    /// runs right. If it reaches the right camera edge, shootOnLimit makes it shoot from there.
    /// </summary>
    void GoToFixedPos()
    {
        if (target.position.x < transform.position.x && xDistanceToTarget < minRangeAttack) {
            lookLeft = false;
            moveSpeed = runSpeed;
            if (transform.position.x >= myPosToShootRight.position.x)
            {
                shootOnLimit = true;
            }
        }
        if (target.position.x >= transform.position.x && xDistanceToTarget < minRangeAttack) {
            lookLeft = true;
            moveSpeed = -runSpeed;
            if (transform.position.x <= myPosToShootLeft.position.x)
            {
                shootOnLimit = true;
            }
        }
    }

    /// <summary>
    /// Gravity and horizontal motion are applied through two separate Move calls. Vertical speed is
    /// reset to zero on ground so it does not build up. Horizontal speed is refreshed from
    /// moveSpeed only on ground, except for Melee, so other types keep their take-off speed while
    /// in the air.
    /// </summary>
    void BasicMovement() {
        velocity.y -= gravity * Time.deltaTime;
        controller.Move(velocity * Time.deltaTime);
        if (controller.isGrounded && velocity.y < 0)
            velocity.y = 0;

        if (controller.isGrounded) {
            moveDirection = new Vector3(moveSpeed, 0, 0);

            // jumpOnce is set by MeleeAttack and is used up on the next grounded frame.
            if (jumpOnce) {
                velocity.y = jumpSpeed;
                jumpOnce = false;
            }
        }

        if (typeOfMovement == "Melee" && controller.isGrounded == false) {
            moveDirection = new Vector3(moveSpeed, 0, 0);
        }
        controller.Move(moveDirection * Time.deltaTime);
    }

    /// <summary>
    /// The flip distance follows the chosen attack kind, which replaces the value set by
    /// StartingAttackRange. The soldier walks toward the target only while canAttack is true.
    /// ignorePlayer keeps its current facing.
    /// </summary>
    void CharacterRotation() {
        if (target == null) {
            return;
        }

        if (attackOnGround == false) {
            distanceToFlip = minRangeAttack; 
        } else {
            distanceToFlip = minRangeAttackGround;
        }

        if (onAttack == false && ControllerGrounded) {
            if (transform.position.x <= target.transform.position.x - distanceToFlip) {
                if (!ignorePlayer) {
                    lookLeft = false;
                }

                if (canAttack) {
                    moveSpeed = runSpeed;
                }
            }


            if (transform.position.x >= target.transform.position.x + distanceToFlip) {
                if (!ignorePlayer) {
                    lookLeft = true;
                }
                if (canAttack) {
                    moveSpeed = -runSpeed;
                }
            }
        }

        if (lookLeft == false && rotateThePlayer) {
            if (Yrotation != 0) {
                float step = rotSpeed * 100 * Time.deltaTime;
                transform.rotation = Quaternion.RotateTowards (transform.rotation, rotRight, step);
                characterModel.transform.rotation = Quaternion.RotateTowards (characterModel.transform.rotation, rotNormalCharacter, step);
                onRotLeft = false;
                onRotRight = true;
            } 
            if (Yrotation == 0 && onRotRight) {
                onRotRight = false;
            }
        }

        if (lookLeft == true && rotateThePlayer) {
            if (Yrotation != 1) {
                float step = rotSpeed * 100 * Time.deltaTime;
                transform.rotation = Quaternion.RotateTowards (transform.rotation, rotLeft, step);
                characterModel.transform.rotation = Quaternion.RotateTowards (characterModel.transform.rotation, rotleftModel, step);
                onRotRight = false;
                onRotLeft = true;
            } 
            if (Yrotation == 1 && onRotLeft) {
                onRotLeft = false;
            }
        }
    }

    /// <summary>
    /// A downward ray sets ControllerGrounded only when it hits an object tagged "Floor" or "Tank".
    /// A hit on any other tag in GroundLayer leaves the previous value unchanged, and a miss clears
    /// it.
    /// </summary>
    void RaycastCheckGround() {

        Vector3 fwd = gameObject.transform.TransformDirection (-Vector3.up);
        Debug.DrawRay(RaycastOrigin.position, fwd * RayLength, Color.red);

        RaycastHit hit;
        if (Physics.Raycast(RaycastOrigin.position, fwd, out hit , RayLength, GroundLayer)) {

            if (hit.transform.tag == "Floor") {
                ControllerGrounded = true;

                // Landing on "Floor" while frontTank is set stops horizontal movement.
                if (frontTank) {
                    moveSpeed = 0;
                }
            }

            if (hit.transform.tag == "Tank") {
                    ControllerGrounded = true;
            }
        }

        else {
            ControllerGrounded = false;
        }
        
        // Disabling the controller once a dead soldier touches ground stops the fall in onDeath.
        if (isDead && ControllerGrounded) {
            controller.enabled = false;
        }

        // Melee soldiers also cast a ray along their local right axis, which flips with the 180°
        // root turn. A "Tank" closer than distanceToJumpObstacles triggers a jump over it, but
        // only when the soldier is grounded, not attacking, not celebrating and not within the
        // jump-attack lock.
        if (typeOfMovement == "Melee") {
            Vector3 fwd2 = gameObject.transform.TransformDirection (Vector3.right);

            Debug.DrawRay (RaycastFrontOrigin.position, fwd2 * RayFrontLength, Color.blue);



            RaycastHit hit2;
            if (Physics.Raycast (RaycastFrontOrigin.position, fwd2, out hit2, RayFrontLength, FrontLayer)) {
                if (hit2.transform.tag == "Tank") {
                    tankDistance = Vector3.Distance (transform.position, hit2.point);
                    
                    rayContact = true;

                    if (ControllerGrounded && frontTank == false && onCelebration == false && onAttack == false && 
                        jumpAttackLock == false && tankDistance < distanceToJumpObstacles) {
                        velocity.y = jumpFrontValueSpeed;
                        frontTank = true;

                        onJumpMelee = true;

                        anim.SetTrigger ("jump");

                        print (moveSpeed);
                        print ("SALTAMOS");
                    }
                }
            } else {
                tankDistance = 100;
                rayContact = false;
            }
        }

    }

    void ResetTheJump() {
        anim.ResetTrigger("jump");
    }

    void ResetFrontTank() {
        frontTank = false;
    }

    /// <summary>
    /// The jump itself happens in BasicMovement through jumpOnce. jumpAttackLock blocks tank jumps
    /// for resetLockJump seconds.
    /// </summary>
    void MeleeAttack() {
        if (isDead == false) {
            walk = false;
            onAttack = true;
            canAttack = false;
            jumpOnce = true;

            anim.SetTrigger ("jump");
            anim.ResetTrigger ("jump");
            jumpAttackLock = true;
            Invoke ("ResetLockJump", resetLockJump);
        }
    }
    void ResetLockJump() {
        jumpAttackLock = false;
    }

    /// <summary>
    /// The ground attack stops the soldier where it stands. canAttack stays false until
    /// ReadyToAttack runs.
    /// </summary>
    void MeleeAttackGround() {
        if (isDead == false) {
            moveSpeed = 0;
            walk = false;
            onAttack = true;
            canAttack = false;
        }
    }

    /// <summary>
    /// Faces the target and stops. canAttack stays false until the Rifle idle timer sets it again.
    /// </summary>
    void ShootRifle() {

        if (target.position.x < transform.position.x) {
            lookLeft = true;
        } else {
            lookLeft = false;
        }
        walk = false;
        onAttack = true;
        canAttack = false;
        moveSpeed = 0;
    }

    /// <summary>
    /// For the Rifle, clearing callOnce lets the idle timer grant canAttack again. For the Bazooka,
    /// a new distance band is rolled from a float between 3 and 5.5. The odds are 40% for the
    /// 3.4–3.8 band, 28% for 4.1–4.5 and 32% for 5.2–5.6, with the flip distance at the centre of
    /// each band.
    /// </summary>
    public void StopAttackRifle() {
        if (typeOfMovement == "Rifle")
        {
                shootOnLimit = false;
                onAttack = false;
            canShot = true;
            callOnce = false;
        }

        if (typeOfMovement == "Bazooka")
        {
            shootOnLimit = false;
            onAttack = false;
            walk = true;

            float gettingSoldierRangeAway = Random.Range(3, 5.5f);

            if (gettingSoldierRangeAway < 4)
            {
                minRangeAttack = 3.4f;
                maxRangeAttack = 3.8f;
                distanceToFlip = 3.6f;
            }

            if (gettingSoldierRangeAway >= 4 && gettingSoldierRangeAway < 4.7f)
            {
                minRangeAttack = 4.1f;
                distanceToFlip = 4.3f;
                maxRangeAttack = 4.5f;
            }

            if (gettingSoldierRangeAway >= 4.7f) 
            {
                minRangeAttack = 5.2f;
                maxRangeAttack = 5.6f;
                distanceToFlip = 5.4f;
            }
        }
    }

    /// <summary>
    /// Takes a bullet from the pool by tag. If the pool returns nothing, neither a shot nor a new
    /// target choice happens. The moving Bazooka does not fire while celebrating and uses
    /// BulletJetMovement. The static one uses BaseMgBullet. In both cases, the target is re-picked
    /// afterwards even if no shot was fired.
    /// </summary>
    public void SpawnBazookaBullet() {
        GameObject t = ObjectPooler.SharedInstance.GetPooledObject (bazookaBulletTag);
        if (t != null) {
            if (typeOfMovement != "BazookaStatic" && onCelebration == false && isDead == false) {
                t.transform.position = BulletSpawnerBazooka.transform.position;
                t.transform.rotation = BulletSpawnerBazooka.transform.rotation;
                t.SetActive (true);

                BulletJetMovement projectil = t.GetComponent<BulletJetMovement> ();
                projectil.hitboxOwner = this.gameObject;

                projectil.bazookaBullet = true;

                fireFx.Play ();
                GetComponent<SoldierSounds> ().ShotSoundPlay ();
            }

            if (typeOfMovement == "BazookaStatic" && isDead == false) {
                t.transform.position = BulletSpawnerBazooka.transform.position;
                t.transform.rotation = BulletSpawnerBazooka.transform.rotation;
                t.SetActive (true);
                t.GetComponent<BaseMgBullet> ().hitboxOwner = this.gameObject;
                fireFx.Play ();
                GetComponent<SoldierSounds> ().ShotSoundPlay ();
                anim.ResetTrigger ("ShootBazooka");
            }

            CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag ("Player"));
            if (CurrentPlayers.Count > 1) {
                if (Random.Range (0, 100) < 50) {
                    target = CurrentPlayers [0].transform;
                } else {
                    target = CurrentPlayers [1].transform;
                }
                print (target.gameObject.name);
            }
            if (CurrentPlayers.Count == 1) {
                target = CurrentPlayers [0].transform;
            }
            if (CurrentPlayers.Count < 1) {
                target = null;
            }
        }
    }

    /// <summary>
    /// The bullet is positioned before the death check but is activated only while the soldier is
    /// alive. Only activated shots raise shootsNum.
    /// </summary>
    public void SpawnBulletRifle() {
        GameObject t = ObjectPooler.SharedInstance.GetPooledObject (bulletTag);
        if (t != null) {
            t.transform.position = bulletSpawner.transform.position;
            t.transform.rotation = bulletSpawner.transform.rotation;
            print (t);
            if (isDead == false) {
                t.SetActive (true);
                t.GetComponent<BaseMgBullet> ().hitboxOwner = this.gameObject;
                fireFx.Play ();

                GetComponent<SoldierSounds> ().ShotSoundPlay ();
                shootsNum++;
            }

            CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag ("Player"));
            if (CurrentPlayers.Count > 1) {
                if (Random.Range (0, 100) < 50) {
                    target = CurrentPlayers [0].transform;
                } else {
                    target = CurrentPlayers [1].transform;
                }
                print (target.gameObject.name);
            }
            if (CurrentPlayers.Count == 1) {
                target = CurrentPlayers [0].transform;
            }
            if (CurrentPlayers.Count < 1) {
                target = null;
            }
        }
    }

    /// <summary>
    /// Does nothing while a ReadyToAttackNoPlayers call is pending. When the soldier's x equals the
    /// target's, both direction tests pass and the second wins, so it moves left unless
    /// ignorePlayer is set. A Melee soldier touching a tank with its front ray always chooses the
    /// ground attack.
    /// </summary>
    public void ReadyToAttack() {
        if (emergency == true) {
            return;
        }

            if (transform.position.x <= target.transform.position.x) {
                if (!ignorePlayer) {
                    lookLeft = false;
                }
                moveSpeed = runSpeed;
            }
            if (transform.position.x >= target.transform.position.x && !ignorePlayer) {
                if (!ignorePlayer) {
                    lookLeft = true;
                }
                moveSpeed = -runSpeed;
            }

            if (typeOfMovement == "Melee") {
                if (rayContact == false) {
                    if (Random.Range (0, 100) < 50) {
                        attackOnGround = true;
                    } else {
                        attackOnGround = false;
                    }
                }

                if (rayContact || onlyGroundAttack) {
                    attackOnGround = true;
                }
            }
            CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag ("Player"));
            if (CurrentPlayers.Count > 1) {
                if (Random.Range (0, 100) < 50) {
                    target = CurrentPlayers [0].transform;
                } else {
                    target = CurrentPlayers [1].transform;
                }
            }
            if (CurrentPlayers.Count == 1) {
                target = CurrentPlayers [0].transform;
            }
            if (CurrentPlayers.Count < 1) {
                target = null;
            }

            // Reopens the attack cycle. Zeroing celebrationTime makes later idle waits last only
            // timeForNextAttack.
            onAttack = false;
            canAttack = true;

            callOnce = false;
        celebrationTime = 0f;
        anim.SetBool ("Taunt", false);
        ignorePlayer = false;
    }

    /// <summary>
    /// Same reset as ReadyToAttack, without the emergency check and with the Melee front-ray rule
    /// left out. It also clears emergency so ReadyToAttack works again.
    /// </summary>
    public void ReadyToAttackNoPlayers() {

        if (transform.position.x <= target.transform.position.x) {
            if (!ignorePlayer) {
                lookLeft = false;
            }
            moveSpeed = runSpeed;
        }
        if (transform.position.x >= target.transform.position.x) {
            if (!ignorePlayer) {
                lookLeft = true;
            }
            moveSpeed = -runSpeed;
        }

        if (typeOfMovement == "Melee") {
            if (Random.Range (0, 100) < 50) {
                attackOnGround = true;
            } else {
                attackOnGround = false;
            }

            if (onlyGroundAttack) {
                attackOnGround = true;
            }
        }
            CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag ("Player"));
            if (CurrentPlayers.Count > 1) {
                if (Random.Range (0, 100) < 50) {
                    target = CurrentPlayers [0].transform;
                } else {
                    target = CurrentPlayers [1].transform;
                }
                print (target.gameObject.name);
            }
            if (CurrentPlayers.Count == 1) {
                target = CurrentPlayers [0].transform;
            }
            if (CurrentPlayers.Count < 1) {
                target = null;
            }

            onAttack = false;
            canAttack = true;

            callOnce = false;
            emergency = false;
        celebrationTime = 0f;
        anim.SetBool ("Taunt", false);
        ignorePlayer = false;
    }

    /// <summary>
    /// Ends a celebration and sends the soldier back to walking without attacking.
    /// </summary>
    public void BazookaFixed() {
        onCelebration = false;
        anim.SetBool ("Taunt", false);
        walk = true;
        onAttack = false;
    }

    /// <summary>
    /// Counts one throw and switches to escaping once the count reaches maxGrenades + 1. Example:
    /// with maxGrenades 1 the first call rolls the next throw height, and the second call starts
    /// the escape.
    /// </summary>
    public void GrenadeReset() {
        throwedGrenades++;
        if (throwedGrenades >= maxGrenades + 1) {
            escape = true;
            onAttack = false;
            return;
        }
        if (Random.Range(0, 100) < 50f) {
            islowGrenade = true;
        } else {
            islowGrenade = false;
        }
        anim.SetBool ("LowGrenade", islowGrenade);
    }

    /// <summary>
    /// A low throw uses Yvalue 2 and an Xvalue from the int overload of Random.Range, so 4 to 7. A
    /// high throw picks Xvalue from 2-unit distance bands; for example, a distance of 8 gives 4.7,
    /// which is then shifted by 0.1–0.3 either way. The distance comes from the last Update. While
    /// celebrating, the grenade is configured but not activated.
    /// </summary>
    public void SpawnGrenade() {
        GameObject t = ObjectPooler.SharedInstance.GetPooledObject (grenadeBulletTag);
        if (t != null && isDead == false) {
            t.GetComponent<EnemyGrenadeTest> ().damageOwner = this.gameObject;
            if (islowGrenade) {
                t.transform.position = grenadeSpawnerLow.transform.position;
                t.transform.rotation = grenadeSpawnerLow.transform.rotation;
                t.GetComponent<EnemyGrenadeTest> ().Yvalue = 2;
                float restoXValue = Random.Range (4, 8);
                t.GetComponent<EnemyGrenadeTest> ().Xvalue = restoXValue;
            } else {
                t.transform.position = grenadeSpawner.transform.position;
                t.transform.rotation = grenadeSpawner.transform.rotation;
                t.GetComponent<EnemyGrenadeTest> ().Yvalue = 7.25f;

                if (xDistanceToTarget > 11)
                {
                    t.GetComponent<EnemyGrenadeTest>().Xvalue = 7.2f;
                }
                if (xDistanceToTarget <= 11 && xDistanceToTarget > 9)
                {
                    t.GetComponent<EnemyGrenadeTest>().Xvalue = 6.2f;
                }
                if (xDistanceToTarget <= 9 && xDistanceToTarget> 7)
                {
                    t.GetComponent<EnemyGrenadeTest>().Xvalue = 4.7f;
                }
                if (xDistanceToTarget <= 7 && xDistanceToTarget > 5)
                {
                    t.GetComponent<EnemyGrenadeTest>().Xvalue = 3.2f;
                }
                if (xDistanceToTarget <= 5 && xDistanceToTarget > 3)
                {
                    t.GetComponent<EnemyGrenadeTest>().Xvalue = 2.2f;
                }
                if (xDistanceToTarget <= 3 && xDistanceToTarget > 1)
                {
                    t.GetComponent<EnemyGrenadeTest>().Xvalue = 1f;
                }
                if (xDistanceToTarget <= 1)
                {
                    t.GetComponent<EnemyGrenadeTest>().Xvalue = 0.55f;
                }
                float restoXValue = Random.Range (0.1f, 0.3f);
                if (Random.Range(0, 100) < 50f) {
                    restar = false;
                } else {
                    restar = true;
                }
                if (restar) {
                    t.GetComponent<EnemyGrenadeTest> ().Xvalue -= restoXValue;
                }
                if (restar == false) {
                    t.GetComponent<EnemyGrenadeTest> ().Xvalue += restoXValue;
                }
            }

            if (onCelebration == false) {
                t.SetActive (true);
            }
        }
    }

    /// <summary>
    /// Centre -0.25 with height 0.5 spans -0.5 to 0. HighHitbox spans -0.5 to 0.5, so the bottom
    /// edge stays put and only the top drops.
    /// </summary>
    public void LowHitbox() {
        myHitbox.center = new Vector3(0.1f, -0.25f, 0);
        myHitbox.size = new Vector3(0.7f, 0.5f, 9);
    }

    public void HighHitbox() {
        myHitbox.center = new Vector3(0.1f, 0f, 0);
        myHitbox.size = new Vector3(0.7f, 1f, 9);
    }

    /// <summary>
    /// Rebuilt from the tagged objects every time a target is chosen, and only its first two
    /// entries are ever selected.
    /// </summary>
    public List<GameObject> CurrentPlayers = new List<GameObject>();
}
