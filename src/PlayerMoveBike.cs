/*
 * Drives a player's hover bike. Each unpaused frame it raycasts for ground, applies bobbing and
 * gravity through the CharacterController, and then runs either the 2D mode (x/z movement,
 * shooting and bombs) or the 3D mode (movement along z only). The grounded state from
 * RaycastCheckGround gates jumping and bobbing. A jump resets in two steps: a 0.5 s Invoke
 * re-enables jumping, and the next floor hit after that ends the jump animation. The
 * PlayerReceiveInfo methods switch between camera modes and set the cutscene glide targets on x.
 */
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class PlayerMoveBike : MonoBehaviour
{
    [Header("General Settings ------")]
    public int playerId;
    /// <summary>
    /// Rewired player, resolved once in Start from playerId; all input reads go through it.
    /// </summary>
    Player player;
    public bool gameplay2D;
    public bool isDead;
    public GameObject bike;

    public CharacterController controller;
    public bool canJump;
    public bool ControllerGrounded;

    public bool canMove;

    /// <summary>
    /// Horizontal velocity per second. It is rebuilt from input on grounded 2D frames and on every
    /// 3D frame, and zeroed while dead. Movement applies it with its own controller.Move call.
    /// </summary>
    Vector3 moveDirection = Vector3.zero;
    /// <summary>
    /// Only y is used: the jump speed, reduced by gravity accumulated every frame.
    /// </summary>
    Vector3 velocity;
    
    /// <summary>
    /// While true, both controller.Move calls and the 2D x wrap are skipped and firing is blocked.
    /// ZdeadFix also reads this flag.
    /// </summary>
    public bool returnposition;
    public bool onJump;
    public bool resetJumpAnimation;
    public float jumpAnimSpeed;
    public float timeToLookFrontJump;
    /// <summary>
    /// Seconds since takeoff. Before timeToLookFrontJump the player leans toward leftRotPlayer,
    /// afterwards back toward neutralRotPlayer. It is reset to 0 on the first floor hit after
    /// ResetJumpAnimations.
    /// </summary>
    public float elapsedJumpAnim;
    public Quaternion leftRotPlayer;
    public Quaternion neutralRotPlayer;
    public ParticleSystem jumpFx;
    public AudioSource jumpSound;
    public GameObject jumpLight;
    public playerBikeBoost boostScript;

    [Header("2D Settings -----------")]
    public Quaternion leftRot2D;
    public Quaternion rightRot2D;
    public Quaternion neutralRot2D;

    public float rotSpeed2D;
    public float moveSpeedX2D;
    public float moveSpeedZ2D;
    public float jumpSpeed2D;
    public float gravity2D;
    public float maxZPos;
    public float minZpos;
    public float maxXpos;
    public float minXpos;
    public float maxXRespawn;
    public float minXRespawn;

    [Header("Raycast Settings -----------")]
    public Transform RaycastOrigin;
    public float RayLength;
    public LayerMask GroundLayer;

    [Header("Levitate Settings -----------")]
    bool Up;
    public Transform YposMin;
    public Transform YposMax;
    public float Yspeed;

    [Header("Bullet Settings -----------")]
    public string bulletTag;
    public Transform spawner;
    /// <summary>
    /// Seconds between shots. elapsedShoot counts up while canShoot is false.
    /// </summary>
    public float nextBulletTimer;
    public bool canShoot;
    float elapsedShoot;
    public AudioSource shootSound;

    [Header("3D Settings -----------")]
    public float moveSpeedX3D;
    public float jumpSpeed3D;
    public float gravity3D;
    public float maxZPos3D;
    public float minZpos3D;
    public float maxXpos3D;
    public float minXpos3D;
    public float maxXRespawn3D;
    public float minXRespawn3D;
    public bool invertedAxis3d;

    [Header("Cinemas Settings ------")]
    public bool goTo0onX;
    public bool goTo5onX;
    public GameObject boss;
    public float goTo0value;
    public float goTo5value;

    [Header("Bomb Settings ------")]
    public int currentBombs;
    public BikeBigSensor sensor;
    public Transform bestTarget;
    /// <summary>
    /// Refilled from the sensor's list on each bomb, used to choose the nearest target.
    /// </summary>
    public List<Transform> currentEnemiesOnScreen;
    public Transform bombSpawner;
    public string bombTag;
    public float nextBombTimer;
    public bool canShootBombs;
    float elapsedBombTimer;
    public PlayerData dataScript;
    public List<ParticleSystem> bombFxs;
    public AudioSource bombSound;

    // Start is called before the first frame update
    void Start()
    {
        // Get the Rewired Player object for this player and keep it for the duration of the character's lifetime
        player = ReInput.players.GetPlayer(playerId);

        // If both camera flags are set, the front-cam call runs second and overwrites all four
        // settings.
        if (SettingsGamemanagger.Instance.isBikeBackCam)
        {
            PlayerReceiveInfo();
        }

        if (SettingsGamemanagger.Instance.isBikeFrontCam)
        {
            PlayerReceiveInfo2();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Game-over players get their shield switched on every frame. This runs before the pause
        // check, so it applies even while paused.
        if(playerId == 0)
        {
            if (SettingsGamemanagger.Instance.p1GameOver == true)
            {
                GetComponent<BikePlayerDeath>().hpScript.shieldOn = true;
            }
        }

        if (playerId == 1)
        {
            if (SettingsGamemanagger.Instance.p2GameOver == true)
            {
                GetComponent<BikePlayerDeath>().hpScript.shieldOn = true;
            }
        }

        // Pause skips everything below, including gravity, movement and the cooldown timers.
        if(SettingsGamemanagger.Instance.onPause == true)
        {
            return;
        }

        // The ground check runs before Movement so that ControllerGrounded is current for this
        // frame's bobbing and gravity reset.
        RaycastCheckGround();
        Movement();

        // Cutscene glide on x at 2 units per second toward the chosen value; it is skipped while
        // dead.
        if (goTo0onX == true && isDead == false)
        {
            var newPos = new Vector3(goTo0value, transform.position.y, transform.position.z);
            transform.position = Vector3.MoveTowards(transform.position, newPos, 2*Time.deltaTime);
        }

        if(goTo5onX == true && isDead == false)
        {
            var newPos = new Vector3(goTo5value, transform.position.y, transform.position.z);
            transform.position = Vector3.MoveTowards(transform.position, newPos, 2 * Time.deltaTime);
        }

        if(onJump == true)
        {
            elapsedJumpAnim += Time.deltaTime;

            if (elapsedJumpAnim < timeToLookFrontJump)
            {
                // Step in degrees: jumpAnimSpeed 1 at 60 fps gives 100/60, about 1.67 degrees per
                // frame.
                var step = jumpAnimSpeed * 100 * Time.deltaTime;
                transform.rotation = Quaternion.RotateTowards(transform.rotation, leftRotPlayer, step);
            }

            if(elapsedJumpAnim >= timeToLookFrontJump)
            {
                var step = jumpAnimSpeed * 100 * Time.deltaTime;
                transform.rotation = Quaternion.RotateTowards(transform.rotation, neutralRotPlayer, step);
            }
        }

        // 2D mode runs both movement and firing, 3D mode only movement. Shot and bomb cooldowns
        // therefore do not advance in 3D.
        if(gameplay2D == true)
        {
            Movement2D();
            Shoot2D();
        }

        if (gameplay2D == false)
        {
            Movement3D();
        }
    }

    void Movement2D()
    {
        // On the respawn return, the bike turns back to neutral at 10000 × rotSpeed2D degrees per
        // second, which in practice is a snap.
        if(isDead == true && returnposition == true)
        {
            var step = rotSpeed2D * 100 * 100 * Time.deltaTime;
            bike.transform.rotation = Quaternion.RotateTowards(bike.transform.rotation, neutralRot2D, step);
        }

        if (isDead == false)
        {
            if (canMove == true)
            {
                if (ControllerGrounded == true)
                {
                    // Input is read only while grounded, so airborne frames keep the last
                    // moveDirection.
                    moveDirection = new Vector3(player.GetAxisRaw("MoveHorizontal") * moveSpeedX2D, 0f, player.GetAxisRaw("MoveVertical") * moveSpeedZ2D);

                    // GetButton reports a held button, so holding Jump jumps again as soon as
                    // canJump returns and ground is detected.
                    if (player.GetButton("Jump") && canJump == true)
                    {
                        canJump = false;
                        velocity.y = jumpSpeed2D;
                        onJump = true;
                        jumpFx.Play();
                        jumpSound.Play();
                        jumpLight.SetActive(true);
                        // ResetJumpAnimations restores canJump after 0.5 s. onJump is cleared only
                        // on the next floor hit after that.
                        Invoke("ResetJumpAnimations", 0.5f);
                    }
                }

                // The bike leans with the vertical stick using a ±0.2 dead zone: above 0.2 toward
                // leftRot2D, below -0.2 toward rightRot2D, in between toward neutral. A value of
                // exactly ±0.2 matches none of these and keeps the current rotation.
                if (onJump == false)
                {
                    if (player.GetAxisRaw("MoveVertical") > 0.2f)
                    {
                        var step = rotSpeed2D * 100 * Time.deltaTime;
                        bike.transform.rotation = Quaternion.RotateTowards(bike.transform.rotation, leftRot2D, step);
                    }

                    if (player.GetAxisRaw("MoveVertical") > -0.2f && player.GetAxisRaw("MoveVertical") < 0.2f)
                    {
                        var step = rotSpeed2D * 100 * Time.deltaTime;
                        bike.transform.rotation = Quaternion.RotateTowards(bike.transform.rotation, neutralRot2D, step);
                    }

                    if (player.GetAxisRaw("MoveVertical") < -0.2f)
                    {
                        var step = rotSpeed2D * 100 * Time.deltaTime;
                        bike.transform.rotation = Quaternion.RotateTowards(bike.transform.rotation, rightRot2D, step);
                    }
                }

                // z is clamped to the range [minZpos, maxZPos].
                if(transform.position.z < minZpos)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y, minZpos);
                }

                if(transform.position.z > maxZPos)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y, maxZPos);
                }

                // x is wrapped rather than clamped: reaching minXpos moves the bike to
                // minXRespawn, and reaching maxXpos moves it to maxXRespawn.
                if(returnposition == false)
                {
                    if(transform.position.x <= minXpos)
                    {
                        transform.position = new Vector3(minXRespawn, transform.position.y, transform.position.z);
                    }

                    if(transform.position.x >= maxXpos)
                    {
                        transform.position = new Vector3(maxXRespawn, transform.position.y, transform.position.z);
                    }
                }
            }
        }
    }

    void Shoot2D()
    {
        // Holding Shoot fires once per cooldown. Firing clears canShoot, and once nextBulletTimer
        // seconds have passed it is restored and elapsedShoot returns to 0.
        if(player.GetButton("Shoot") && canShoot && isDead == false && returnposition == false)
        {
            canShoot = false;
            SpawnLaserBullet();
        }

        if (!canShoot)
        {
            elapsedShoot += Time.deltaTime;

            if(elapsedShoot >= nextBulletTimer)
            {
                canShoot = true;
                elapsedShoot = 0f;
            }
        }

        // Bombs follow the same pattern with their own timer, and also need at least one bomb in
        // stock.
        if(player.GetButton("Bomb") && canShootBombs && isDead == false && returnposition == false && currentBombs > 0)
        {
            canShootBombs = false;
            ShootBomb();
        }

        if(!canShootBombs)
        {
            elapsedBombTimer += Time.deltaTime;

            if(elapsedBombTimer >= nextBombTimer)
            {
                canShootBombs = true;
                elapsedBombTimer = 0f;
            }
        }
    }

    void Movement()
    {
        if (isDead == false)
        {
            if (ControllerGrounded == true)
            {
                // Bobs between YposMin and YposMax at Yspeed. The exact equality test can succeed
                // because MoveTowards lands exactly on the target once it is within one step.
                if (Up == true)
                {
                    bike.transform.position = Vector3.MoveTowards(bike.transform.position, YposMax.position, Yspeed * Time.deltaTime);

                    if(bike.transform.position == YposMax.position)
                    {
                        Up = false;
                    }
                }

                if(Up == false)
                {
                    bike.transform.position = Vector3.MoveTowards(bike.transform.position, YposMin.position, Yspeed * Time.deltaTime);

                    if(bike.transform.position == YposMin.position)
                    {
                        Up = true;
                    }
                }

              
            }

            
        }

        // Gravity accumulates every frame, grounded or not and also while dead.
        float gravity = gravity3D;
        if (gameplay2D)
        {
            gravity = gravity2D;
        }
        velocity.y -= gravity * Time.deltaTime;

        if (returnposition == false)
        {
            controller.Move(velocity * Time.deltaTime);
        }

        // This reset comes after the move, so a grounded bike is still pushed down by one frame of
        // gravity each frame, which keeps the controller against the floor.
        if (ControllerGrounded && velocity.y < 0)
        {
            velocity.y = 0f;
        }


        if (isDead == true)
        {
            moveDirection = new Vector3(0f, 0f, 0f);
        }

        // Horizontal motion uses a second Move call; both calls are skipped while returnposition
        // is set.
        if(returnposition == false)
        {
            controller.Move(moveDirection * Time.deltaTime);
        }


    }

    void ResetJumpAnimations()
    {
        canJump = true;
        resetJumpAnimation = true;
    }
  
    void RaycastCheckGround()
    {
        // Casts along the object's local down direction, so the ray tilts with the player.
        Vector3 fwd = gameObject.transform.TransformDirection(-Vector3.up);
        Debug.DrawRay(RaycastOrigin.position, fwd * RayLength, Color.red);

        if (Physics.Raycast(RaycastOrigin.position, fwd, out RaycastHit hit, RayLength, GroundLayer))
        {
            // A GroundLayer hit that is not tagged "Floor" leaves ControllerGrounded unchanged;
            // only a miss clears it.
            if (hit.transform.tag == "Floor")
            {
                ControllerGrounded = true;

                // The jump animation ends here only after ResetJumpAnimations has run, that is at
                // the first floor contact at least 0.5 s after takeoff.
                if(resetJumpAnimation == true)
                {
                    onJump = false;
                    resetJumpAnimation = false;
                    elapsedJumpAnim = 0f;
                    jumpLight.SetActive(false);
                }
            }
        }
        else
        {
            ControllerGrounded = false;
        }
    }

    public void SpawnLaserBullet()
    {
        // When the pool returns null nothing fires, although Shoot2D has already started the
        // cooldown.
        GameObject laser = ObjectPooler.SharedInstance.GetPooledObject(bulletTag);

        if (laser != null && isDead == false)
        {
            laser.transform.position = spawner.transform.position;
            laser.transform.rotation = spawner.transform.rotation;
            BikeBullet laserScript = laser.GetComponent<BikeBullet>();

            laserScript.bikerScript = boostScript;

            laserScript.hitboxOwner = gameObject;

            laser.SetActive(true);

            // The pitch is randomised between 0.8 and 1.1 for each shot.
            float randomPitch = Random.Range(0.8f, 1.1f);
            shootSound.pitch = randomPitch;
            shootSound.Play();
        }
    }

    void Movement3D()
    {
        if (isDead == true && returnposition == true)
        {
            var step = rotSpeed2D * 100 * 100 * Time.deltaTime;
            bike.transform.rotation = Quaternion.RotateTowards(bike.transform.rotation, neutralRot2D, step);
        }

        if (isDead == false)
        {
            if (canMove == true)
            {
                    // In 3D only z moves, driven by the horizontal stick. invertedAxis3d flips the
                    // sign and the lean thresholds; PlayerReceiveInfo sets it for the back camera.
                    if (invertedAxis3d == false)
                    {
                        moveDirection = new Vector3(0f, 0f, player.GetAxisRaw("MoveHorizontal") * moveSpeedX3D);

                    if (onJump == false)
                    {
                        if (player.GetAxisRaw("MoveHorizontal") > 0.2f)
                        {
                            var step = rotSpeed2D * 100 * Time.deltaTime;
                            bike.transform.rotation = Quaternion.RotateTowards(bike.transform.rotation, leftRot2D, step);
                        }

                        if (player.GetAxisRaw("MoveHorizontal") > -0.2f && player.GetAxisRaw("MoveHorizontal") < 0.2f)
                        {
                            var step = rotSpeed2D * 100 * Time.deltaTime;
                            bike.transform.rotation = Quaternion.RotateTowards(bike.transform.rotation, neutralRot2D, step);
                        }

                        if (player.GetAxisRaw("MoveHorizontal") < -0.2f)
                        {
                            var step = rotSpeed2D * 100 * Time.deltaTime;
                            bike.transform.rotation = Quaternion.RotateTowards(bike.transform.rotation, rightRot2D, step);
                        }
                    }
                }


                if(invertedAxis3d == true)
                {
                    moveDirection = new Vector3(0f, 0f, -player.GetAxisRaw("MoveHorizontal") * moveSpeedX3D);

                    if (onJump == false)
                    {
                        if (player.GetAxisRaw("MoveHorizontal") < -0.2f)
                        {
                            var step = rotSpeed2D * 100 * Time.deltaTime;
                            bike.transform.rotation = Quaternion.RotateTowards(bike.transform.rotation, leftRot2D, step);
                        }

                        if (player.GetAxisRaw("MoveHorizontal") > -0.2f && player.GetAxisRaw("MoveHorizontal") < 0.2f)
                        {
                            var step = rotSpeed2D * 100 * Time.deltaTime;
                            bike.transform.rotation = Quaternion.RotateTowards(bike.transform.rotation, neutralRot2D, step);
                        }

                        if (player.GetAxisRaw("MoveHorizontal") > 0.2f)
                        {
                            var step = rotSpeed2D * 100 * Time.deltaTime;
                            bike.transform.rotation = Quaternion.RotateTowards(bike.transform.rotation, rightRot2D, step);
                        }
                    }
                }

                // Unlike 2D, movement input here is read before the ground check, so steering also
                // works in the air.
                if (ControllerGrounded == true)
                {
                    if (player.GetButton("Jump") && canJump == true)
                    {
                        canJump = false;
                        velocity.y = jumpSpeed3D;
                        onJump = true;
                        jumpFx.Play();
                        jumpSound.Play();
                        jumpLight.SetActive(true);
                        Invoke("ResetJumpAnimations", 0.5f);
                    }
                }
            

                // Same z clamp as 2D, using the 3D limits.
                if (transform.position.z < minZpos3D)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y, minZpos3D);
                }

                if (transform.position.z > maxZPos3D)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y, maxZPos3D);
                }

                
                    // Same x wrap as 2D, but applied even while returnposition is set.
                    if (transform.position.x <= minXpos3D)
                    {
                        transform.position = new Vector3(minXRespawn3D, transform.position.y, transform.position.z);
                    }

                    if (transform.position.x >= maxXpos3D)
                    {
                        transform.position = new Vector3(maxXRespawn3D, transform.position.y, transform.position.z);
                    }
                
            }
        }
    }

    /// <summary>
    /// Back-camera setup: 3D mode with an inverted axis, gliding toward goTo0value.
    /// </summary>
    public void PlayerReceiveInfo()
    {
        gameplay2D = false;
        invertedAxis3d = true;
        goTo0onX = true;
        goTo5onX = false;
    }

    /// <summary>
    /// Front-camera setup: 3D mode with a normal axis, gliding toward goTo5value.
    /// </summary>
    public void PlayerReceiveInfo2()
    {
        gameplay2D = false;
        invertedAxis3d = false;
        goTo0onX = false;
        goTo5onX = true;
    }

    /// <summary>
    /// Returns to 2D mode, stops both glides and clears returnposition.
    /// </summary>
    public void PlayerReceiveInfo3()
    {
        goTo0onX = false;
        goTo5onX = false;
        gameplay2D = true;
        returnposition = false;
    }

    /// <summary>
    /// Picks the nearest on-screen enemy as the target, then launches a pooled bomb, plays its
    /// effects and spends one bomb.
    /// </summary>
    void ShootBomb()
    {
        // Without a sensor, the list and bestTarget keep their previous contents.
        if(sensor != null)
        {
            currentEnemiesOnScreen.Clear();

            for (int i = 0; i < sensor.EnemiesOnScreen.Count; i++)
            {
                currentEnemiesOnScreen.Add(sensor.EnemiesOnScreen[i].transform);
            }

            bestTarget = null;
            // Squared distances keep the same order without needing a square root. Enemies at 3
            // and 4 units give 9 and 16, so the first is chosen; because the test is strict, a tie
            // keeps the earlier enemy.
            float closestDistanceSqr = Mathf.Infinity;
            Vector3 currentPosition = this.transform.position;

            foreach (Transform potentialTarget in currentEnemiesOnScreen)
            {
                Vector3 directionToTarget = potentialTarget.position - currentPosition;
                float dSqrToTarget = directionToTarget.sqrMagnitude;

                if (dSqrToTarget < closestDistanceSqr)
                {
                    closestDistanceSqr = dSqrToTarget;
                    bestTarget = potentialTarget;
                }
            }
        }

        GameObject bomb = ObjectPooler.SharedInstance.GetPooledObject(bombTag);

        // The bomb count drops only when the pool supplied a bomb.
        if (bomb != null)
        {
            bomb.transform.position = bombSpawner.transform.position;
            bomb.transform.rotation = bombSpawner.transform.rotation;
            BikeGrenade bombScript = bomb.GetComponent<BikeGrenade>();

            if (bestTarget != null)
            {
                bombScript.enemyTarget = bestTarget;
            }

            // A vertical stick beyond ±0.2 flags the bomb as aimed up or down.
            if (player.GetAxisRaw("MoveVertical") > 0.2f)
            {
                bombScript.upPress = true;
            }

            if (player.GetAxisRaw("MoveVertical") < -0.2f)
            {
                bombScript.dwPress = true;
            }

            bomb.SetActive(true);


            foreach(ParticleSystem fx in bombFxs)
            {
                fx.Play();
            }

            bombSound.Play();

            currentBombs -= 1;
            dataScript.UpdateBombs(currentBombs);
            
        }
    }
}
