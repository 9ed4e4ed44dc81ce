/*
 * Drives one player's ship from Rewired input selected by playerId. Start picks respawn points and
 * enables the rider model that matches the character and color stored in SettingsGamemanagger.
 * Each Update does the following in order: it forces the shield on at game over, then stops if the
 * game is paused, slides the ship back on screen while returning, and runs movement, shooting and
 * cooldowns while alive in 2D mode, then shows a shadow that depends on health. Fire rate comes
 * from per-type cooldown timers in ResetTheBullets. Bullet types C and D also require health above
 * 1 and above 2.
 */
using Rewired;
using System.Collections.Generic;
using UnityEngine;

public class PlayerShipMovement : MonoBehaviour
{
    //Player 1 Rewired Id is 0, Player 2 id is 1

    [Header("3d Settings -----------")]
    public List<GameObject> riderModel;

    [Header("General Settings -----------")]
    public int playerId;                                           //player input setting determinated by this Id
    /// <summary>
    /// Resolved in Start from playerId; every input read in this class goes through it.
    /// </summary>
    Player player;
    public bool canMove;                                           //Can move?
    public bool canShoot;                                          //Can Shoot?
    public bool isDead;
    /// <summary>
    /// While true, Update slides the ship toward screenRespawnPos and restores control when it
    /// arrives.
    /// </summary>
    public bool isReturning;                                       //return to screen

    public ShipHealth hpScript;
    public PlayerShipSound soundScript;

    /// <summary>
    /// Start fills these two from the p1 or p2 values according to playerId; any other id leaves
    /// them at their inspector values.
    /// </summary>
    public Vector3 playerRespawnPos;
    public Vector3 screenRespawnPos;
    public float respawnSpeed;
    public Vector3 p1RespawnPosvalue;
    public Vector3 p2respawnposValue;
    public Vector3 p1CenterScreenValue;
    public Vector3 p2CenterScreenValue;
    public PlayerShipData dataScript;
    [Header("2D Move Settings -----------")]
    public bool play2d;
    /// <summary>
    /// Start copies speedX and speedY into these, and movement reads only these copies.
    /// </summary>
    public float currentSpeed;                                   //current movement speed in x axis
    public float currentSpeedY;                                  //current movement speed in y axis
    public float speedX;                                    //movement speed in x axis
    public float speedY;                                    //movement speed in y axis
    public float SpeedRespawn;                                     //speed in respawn point.
    public float minX;                                             //clamp min x  
    public float maxX;                                             //clamp max x
    public float minY;                                             //clamp min y
    public float maxY;                                             //clamp max y
    public float myZpos;                                           //player z position always will be the same., camera do the movement

    [Header("2D Shoot Settings -----------")]
    public List<Transform> spawners;                               //bullet spawners
    public string bulletAtag;                                      //bullet A tag
    public float timeBulletA;                                      //next bullet to launch A (seconds)
    /// <summary>
    /// Each elapsed counter grows only while its allowShoot flag is false. Firing clears the flag,
    /// and ResetTheBullets sets it back once the counter reaches that type's time.
    /// </summary>
    float elapsedBulletA;
    public string bulletBtag;                                      //bullet B tag
    public float timeBulletB;                                      //next bullet to launch B (seconds)
    float elapsedBulletB;
    public string bulletCtag;                                      //bullet C tag
    public float timeBulletC;                                      //next bullet to launch C (seconds)
    float elapsedBulletC;
    public string bulletDtag;
    public float timeBulletD;                                      //next bullet to launch D (seconds)
    float elapsedBulletD;
    //control fire space
    public bool allowShootA;
    public bool allowShootB;
    public bool allowShootC;
    public bool allowShootD;
    public List<Animator> anims;
    /// <summary>
    /// These record that a pair's Animator Shoot bool was set, so ResetTheBullets can clear it once
    /// Shoot is released.
    /// </summary>
    bool shoot1On;
    bool shoot2On;
    bool shoot3On;
    bool Shoot4On;

    /// <summary>
    /// The light animation has two phases: canonsLightDown moves both lights to their down
    /// positions, then canonsLightUp returns them and ends the animation.
    /// </summary>
    public bool animateCanonsLight;
    bool canonsLightDown;
    bool canonsLightUp;
    public float speedAnimCanonsLight;
    public List<GameObject> canonsLight;
    public List<Transform> canonsLightDownPos;
    public List<Transform> canonsLightNormalPos;

    [Header("2D Bomb Settings -----------")]
    public string bombTag;
    public float timeNextBomb;                                    //time for the next bomb
    /// <summary>
    /// Decremented by ShootBomb; ShootInputs fires a bomb only while this is above zero.
    /// </summary>
    public int currentBombs;                                       //bomb counter
    float elapsedTimeNextBomb;
    /// <summary>
    /// Bomb cooldown flag, cleared on each bomb and restored after timeNextBomb seconds.
    /// </summary>
    public bool bombShootOn;
    public Transform bombSpawner;
    /// <summary>
    /// Passed to every bomb as its endPoint.
    /// </summary>
    public Vector3 bombCenterV3;
    public bool animateCanonBomb;
    bool canonBombDown;
    bool canonBombUp;
    public float speedAnimCanon;
    public GameObject canonBomb;
    public Transform canonDownPos;
    public Transform canonNormalPos;
    [Header("3D Settings -----------")]
    public bool play3d;
    public GameObject shadowObj;
    /// <summary>
    /// Indexed by health: entry 0 for 3, entry 1 for 2 and entry 2 for 1.
    /// </summary>
    public List<GameObject> shadows;

    void Start()
    {
        //take the player by playerId 0-1
        player = ReInput.players.GetPlayer(playerId);
        //start movement speed
        currentSpeed = speedX;
        currentSpeedY = speedY;
        //set the positions for retuning
        if (playerId == 0)
        {
            playerRespawnPos = p1RespawnPosvalue;
            screenRespawnPos = p1CenterScreenValue;
        }
        if (playerId == 1)
        {
            playerRespawnPos = p2respawnposValue;
            screenRespawnPos = p2CenterScreenValue;
        }
        //Refresh the current bombs avaliables
        dataScript.RefresBombs();
            // Each character has two colors mapped to riderModel 0-5: Ray uses 0-1, Asuna 2-3 and
            // Z 4-5. An unmatched name or color enables no model.
            if(playerId == 0)
        {
            if(SettingsGamemanagger.Instance.p1Character == "Ray")
            {
                if (SettingsGamemanagger.Instance.p1CharacterColor == "RayGreen")
                {
                    riderModel[0].SetActive(true);
                }
                if (SettingsGamemanagger.Instance.p1CharacterColor == "RayRed")
                {
                    riderModel[1].SetActive(true);
                }
            }
            if (SettingsGamemanagger.Instance.p1Character == "Asuna")
            {
                if (SettingsGamemanagger.Instance.p1CharacterColor == "AsunaRed")
                {
                    riderModel[2].SetActive(true);
                }
                if (SettingsGamemanagger.Instance.p1CharacterColor == "AsunaBlue")
                {
                    riderModel[3].SetActive(true);
                }
            }
            if (SettingsGamemanagger.Instance.p1Character == "Z")
            {
                if (SettingsGamemanagger.Instance.p1CharacterColor == "Zorig")
                {
                    riderModel[4].SetActive(true);
                }
                if (SettingsGamemanagger.Instance.p1CharacterColor == "Zalt")
                {
                    riderModel[5].SetActive(true);
                }
            }
        }
            // Same mapping, read from the player 2 selection.
            if(playerId == 1)
        {
            if (SettingsGamemanagger.Instance.p2Character == "Ray")
            {
                if (SettingsGamemanagger.Instance.p2CharacterColor == "RayGreen")
                {
                    riderModel[0].SetActive(true);
                }
                if (SettingsGamemanagger.Instance.p2CharacterColor == "RayRed")
                {
                    riderModel[1].SetActive(true);
                }
            }
            if (SettingsGamemanagger.Instance.p2Character == "Asuna")
            {
                if (SettingsGamemanagger.Instance.p2CharacterColor == "AsunaRed")
                {
                    riderModel[2].SetActive(true);
                }
                if (SettingsGamemanagger.Instance.p2CharacterColor == "AsunaBlue")
                {
                    riderModel[3].SetActive(true);
                }
            }
            if (SettingsGamemanagger.Instance.p2Character == "Z")
            {
                if (SettingsGamemanagger.Instance.p2CharacterColor == "Zorig")
                {
                    riderModel[4].SetActive(true);
                }
                if (SettingsGamemanagger.Instance.p2CharacterColor == "Zalt")
                {
                    riderModel[5].SetActive(true);
                }
            }
        }
    }
    void Update()
    {
        // This check runs before the pause return, so game over keeps the shield on every frame,
        // paused or not.
        if(playerId == 0 && SettingsGamemanagger.Instance.p1GameOver)
        {
            hpScript.shieldOn = true;
        }
        if (playerId == 1 && SettingsGamemanagger.Instance.p2GameOver)
        {
            hpScript.shieldOn = true;
        }
        // While paused, nothing below runs: no returning slide, input, cooldowns or shadow
        // updates.
        if (SettingsGamemanagger.Instance.onPause)
        {
            return;
        }
        if (isReturning)
        {
            // MoveTowards returns the target exactly once it is within one step, so the equality
            // check below becomes true on arrival.
            transform.position = Vector3.MoveTowards(transform.position,screenRespawnPos,respawnSpeed*Time.deltaTime);
            if (transform.position == screenRespawnPos)
            {
                isReturning = false;
                isDead = false;
                canShoot = true;
                canMove = true;
                GetComponent<BoxCollider>().enabled = true;
                // ShieldOff clears hpScript.shieldOn two seconds after control is restored.
                Invoke("ShieldOff", 2);
            }
        }
        //Movement and shootin only in 2d
        if (!isDead && play2d)
        {
            if (canMove)
            {
                MoveInputs();                                          //Input Move
            }
            if (canShoot)
            {
                ShootInputs();                                         //Input shoot and fire bomb
            }
            // Cooldowns and cannon animations advance only while alive in 2D mode, so they stay
            // frozen while dead.
            ResetTheBullets();                                         //Bullets and bomb reset
        }
        // With shadows enabled, the shadow object is hidden while dead and not returning, and
        // shown otherwise.
        if (SettingsGamemanagger.Instance.shipLevelShadowsOn)
        {
            if (isDead && !isReturning)
            {
                shadowObj.SetActive(false);
            }
            if (!isDead || isReturning )
            {
                shadowObj.SetActive(true);
                ShadowsManagger();
            }
        }
        // Hides the shadow object if the setting is off while it is still showing.
        if(!SettingsGamemanagger.Instance.shipLevelShadowsOn && shadowObj.activeInHierarchy)
        {
            shadowObj.SetActive(false);
        }
    }
    /// <summary>
    /// Hides every shadow and then enables the one for the current health; any other value, such as
    /// 0 or above 3, leaves all of them hidden.
    /// </summary>
    public void ShadowsManagger()
    {
        foreach (GameObject o in shadows)
        {
            o.SetActive(false);
        }
        if (hpScript.currentHealth == 3)
        { 
            shadows[0].SetActive(true);
        }
        if (hpScript.currentHealth == 2)
        { 
            shadows[1].SetActive(true);
        }
        if (hpScript.currentHealth == 1)
        { 
            shadows[2].SetActive(true);
        }
    }

    void ShieldOff()
    {
        hpScript.shieldOn = false;
    }
    /// <summary>
    /// Each axis moves at a fixed speed once the raw input passes a 0.2 dead zone. Translate uses
    /// the ship's local axes.
    /// </summary>
    void MoveInputs()
    {
        //maintain the axis in Z = myZpos
        if(transform.position.z != myZpos)
        {
            // Snaps z back to myZpos before any movement.
            transform.position = new Vector3(transform.position.x, transform.position.y, myZpos);
        }
        //inputs
        if (player.GetAxisRaw("MoveHorizontal") > .2f && transform.position.x <= maxX )
        {
            // The bound is checked before the step, so the ship can pass a limit by one frame of
            // movement: at x = maxX with speed 10 and 0.02 s frames, it ends at maxX + 0.2.
            transform.Translate(currentSpeed * Time.deltaTime,0,0);
        }
        if (player.GetAxisRaw("MoveHorizontal") < -.2f && transform.position.x >= minX )
        {
            transform.Translate(-currentSpeed * Time.deltaTime, 0, 0);
        }
            if (player.GetAxisRaw("MoveVertical") > .2f && transform.position.y <= maxY)
        {
            transform.Translate(0, currentSpeedY * Time.deltaTime,0);
        }
        if (player.GetAxisRaw("MoveVertical") < -.2f && transform.position.y >= minY)
        {
            transform.Translate(0, -currentSpeedY * Time.deltaTime, 0);
        }
    }
    /// <summary>
    /// Holding Shoot fires every type whose cooldown has ended, all in the same frame, so the types
    /// overlap instead of alternating.
    /// </summary>
    void ShootInputs()
    {
        if (player.GetButton("Shoot"))
        {
            //bullets control
            if (allowShootA )
            {
                ShootABullet();
                allowShootA = false;
            }
            if(allowShootB)
            {
                // Starts the two-phase cannon light animation with the B shot.
                canonsLightDown = true;
                animateCanonsLight = true;
                ShootBbullet();
                allowShootB = false;
            }
            // C also needs health above 1, and D below needs health above 2.
            if (allowShootC && hpScript.currentHealth >1)
            {
                ShootCbullet();
                allowShootC = false;
            }
            if (allowShootD && hpScript.currentHealth > 2)
            {
                ShootDbullet();
                allowShootD = false;
            }
        }
        //bomb controls
        if (player.GetButtonDown("Bomb") && currentBombs >0 && bombShootOn)
        {
            // A bomb needs a fresh press, at least one bomb left and the bomb cooldown ready.
            canonBombDown = true;
            animateCanonBomb = true;
            ShootBomb();
            bombShootOn = false;
        }
    }
    /// <summary>
    /// Example: timeBulletA 0.25 at 60 fps. The counter passes 0.25 after 15 frames, unlocks A and
    /// restarts at 0, so holding Shoot fires A about four times a second.
    /// </summary>
    void ResetTheBullets()
    {
        //timers to shoot
        if (!allowShootA)
        {
            elapsedBulletA += Time.deltaTime;
            if (elapsedBulletA >= timeBulletA)
            {
                allowShootA = true;
                elapsedBulletA = 0;
            }
        }
        if (!allowShootB)
        {
            elapsedBulletB += Time.deltaTime;
            if (elapsedBulletB >= timeBulletB)
            {
                allowShootB = true;
                elapsedBulletB = 0;
            }
        }
        if (!allowShootC)
        {
            elapsedBulletC += Time.deltaTime;
            // C unlocks only while health is above 1. Otherwise its counter keeps growing, so C
            // unlocks on the first frame health is high enough again.
            if (elapsedBulletC >= timeBulletC && hpScript.currentHealth > 1)
            {
                allowShootC = true;
                elapsedBulletC = 0;
            }
        }
        if (!allowShootD )
        {
            elapsedBulletD += Time.deltaTime;
            if (elapsedBulletD >= timeBulletD && hpScript.currentHealth > 2)
            {
                allowShootD = true;
                elapsedBulletD = 0;
            }
        }

        //Animate shoot-------
        if (shoot1On && !player.GetButton("Shoot"))
        {
            // Runs only after Shoot is released, so holding the button keeps each fired pair's
            // animators in their shoot state.
            anims[0].SetBool("Shoot", false);
            anims[1].SetBool("Shoot", false);
            shoot1On = false;
        }
        if (shoot2On && !player.GetButton("Shoot"))
        {
            anims[2].SetBool("Shoot", false);
            anims[3].SetBool("Shoot", false);
            shoot2On = false;
        }
        if (shoot3On && !player.GetButton("Shoot"))
        {
            anims[4].SetBool("Shoot", false);
            anims[5].SetBool("Shoot", false);
            shoot3On = false;
        }
        if (Shoot4On && !player.GetButton("Shoot"))
        {
            anims[6].SetBool("Shoot", false);
            anims[7].SetBool("Shoot", false);
            Shoot4On = false;
        }

        //timer to reset a bomb
        if (!bombShootOn)
        {
            // Same cooldown pattern for bombs, restoring bombShootOn after timeNextBomb seconds.
            elapsedTimeNextBomb += Time.deltaTime;
            if (elapsedTimeNextBomb >= timeNextBomb )
            {
                bombShootOn = true;
                elapsedTimeNextBomb = 0;
            }
        }
        //canon bomb animation
        if (animateCanonBomb)
        {
            // The bomb cannon moves down and then back up, each leg at speedAnimCanon until it
            // reaches its target exactly.
            if (canonBombDown)
            {
                canonBomb.transform.position = Vector3.MoveTowards(canonBomb.transform.position, canonDownPos.position, speedAnimCanon * Time.deltaTime);
                if (canonBomb.transform.position == canonDownPos.position)
                {
                    canonBombDown = false;
                    canonBombUp = true;
                }
            }
            if (canonBombUp)
            {
                canonBomb.transform.position = Vector3.MoveTowards(canonBomb.transform.position, canonNormalPos.position, speedAnimCanon * Time.deltaTime);
                if (canonBomb.transform.position == canonNormalPos.position)
                {
                    canonBombUp = false;
                    animateCanonBomb = false;
                }
            }
        }
        //cannons light animation
        if (animateCanonsLight)
        {
            if (canonsLightDown)
            {
                canonsLight[0].transform.position = Vector3.MoveTowards(canonsLight[0].transform.position, canonsLightDownPos[0].position, speedAnimCanonsLight * Time.deltaTime);
                canonsLight[1].transform.position = Vector3.MoveTowards(canonsLight[1].transform.position, canonsLightDownPos[1].position, speedAnimCanonsLight * Time.deltaTime);
                // Both lights must reach their down positions before the up phase starts.
                if (canonsLight[0].transform.position == canonsLightDownPos[0].position && canonsLight[1].transform.position == canonsLightDownPos[1].position)
                {
                    canonsLightDown = false;
                    canonsLightUp = true;
                }
            }
            if (canonsLightUp)
            {
                canonsLight[0].transform.position = Vector3.MoveTowards(canonsLight[0].transform.position, canonsLightNormalPos[0].position, speedAnimCanonsLight * Time.deltaTime);
                canonsLight[1].transform.position = Vector3.MoveTowards(canonsLight[1].transform.position, canonsLightNormalPos[1].position, speedAnimCanonsLight * Time.deltaTime);
                if (canonsLight[0].transform.position == canonsLightNormalPos[0].position && canonsLight[1].transform.position == canonsLightNormalPos[1].position)
                {
                    canonsLightUp = false;
                    animateCanonsLight = false;
                }
            }
        }
    }
    /// <summary>
    /// Takes two bullets from the pool for spawners 0 and 1. Either can be null when no inactive
    /// bullet with that tag exists and the pool cannot expand, and that side is then skipped. Only
    /// the first bullet plays the sound and sets shoot1On.
    /// </summary>
    void ShootABullet()
    {
        GameObject bullet = ObjectPooler.SharedInstance.GetPooledObject(bulletAtag);     //take the bullet by the tag
        if (bullet != null)
        {
            bullet.transform.position = spawners[0].transform.position;                     //move to the position
            bullet.transform.rotation = spawners[0].transform.rotation;
            bullet.SetActive(true);                                                     // Active in game
            shoot1On = true;
            anims[0].SetBool("Shoot", true);
            soundScript.PlayBullet();
        }
        GameObject bullet2 = ObjectPooler.SharedInstance.GetPooledObject(bulletAtag);     //take the bullet 2 by the tag
        if (bullet2 != null)
        {
            bullet2.transform.position = spawners[1].transform.position;                     //move to the position
            bullet2.transform.rotation = spawners[1].transform.rotation;
            bullet2.SetActive(true);
            anims[1].SetBool("Shoot", true);
            // Active in game
        }

    }
    /// <summary>
    /// Same two-bullet pattern on spawners 2 and 3, with the laser sound on the first bullet.
    /// </summary>
    void ShootBbullet()
    {
        GameObject bulletB = ObjectPooler.SharedInstance.GetPooledObject(bulletBtag);     //take the bullet by the tag
        if (bulletB != null)
        {
            bulletB.transform.position = spawners[2].transform.position;                     //move to the position
            bulletB.transform.rotation = spawners[2].transform.rotation;
            bulletB.SetActive(true);
            shoot2On = true;
            anims[2].SetBool("Shoot", true);
            soundScript.PlayLaserBullet();
            // Active in game
        }
        GameObject bulletB2 = ObjectPooler.SharedInstance.GetPooledObject(bulletBtag);     //take the bullet 2 by the tag
        if (bulletB2 != null)
        {
            bulletB2.transform.position = spawners[3].transform.position;                     //move to the position
            bulletB2.transform.rotation = spawners[3].transform.rotation;
            bulletB2.SetActive(true);                                                     // Active in game
            anims[3].SetBool("Shoot", true);
        }
    }
    /// <summary>
    /// Same pattern on spawners 4 and 5; no sound is played.
    /// </summary>
    void ShootCbullet()
    {
        GameObject bulletC = ObjectPooler.SharedInstance.GetPooledObject(bulletCtag);     //take the bullet by the tag
        if (bulletC != null)
        {
            bulletC.transform.position = spawners[4].transform.position;                     //move to the position
            bulletC.transform.rotation = spawners[4].transform.rotation;
            bulletC.SetActive(true);
            shoot3On = true;
            anims[4].SetBool("Shoot", true);
            // Active in game
        }
        GameObject bulletC2 = ObjectPooler.SharedInstance.GetPooledObject(bulletCtag);     //take the bullet 2 by the tag
        if (bulletC2 != null)
        {
            bulletC2.transform.position = spawners[5].transform.position;                     //move to the position
            bulletC2.transform.rotation = spawners[5].transform.rotation;
            bulletC2.SetActive(true);                                                     // Active in game
            anims[5].SetBool("Shoot", true);
        }
    }
    /// <summary>
    /// Same pattern on spawners 6 and 7; no sound is played.
    /// </summary>
    void ShootDbullet()
    {
        GameObject bulletD = ObjectPooler.SharedInstance.GetPooledObject(bulletDtag);     //take the bullet by the tag
        if (bulletD != null)
        {
            bulletD.transform.position = spawners[6].transform.position;                     //move to the position
            bulletD.transform.rotation = spawners[6].transform.rotation;
            bulletD.SetActive(true);
            Shoot4On = true;
            anims[6].SetBool("Shoot", true);
            // Active in game
        }
        GameObject bulletD2 = ObjectPooler.SharedInstance.GetPooledObject(bulletDtag);     //take the bullet 2 by the tag
        if (bulletD2 != null)
        {
            bulletD2.transform.position = spawners[7].transform.position;                     //move to the position
            bulletD2.transform.rotation = spawners[7].transform.rotation;
            bulletD2.SetActive(true);                                                     // Active in game
            anims[7].SetBool("Shoot", true);
        }
    }

    /// <summary>
    /// The bomb is spent and the count refreshed before the pool lookup, so a null result from the
    /// pool still uses up a bomb.
    /// </summary>
    void ShootBomb()
    {
        currentBombs--;
        dataScript.RefresBombs();
        GameObject Bomb = ObjectPooler.SharedInstance.GetPooledObject(bombTag);      //take the bomb by the tag
        if (Bomb != null)
        {
            Bomb.transform.position = bombSpawner.transform.position;                     //move to the position
            var storingvalue = new Vector3(bombSpawner.transform.position.x, bombSpawner.transform.position.y, bombSpawner.transform.position.z);
            // takeOnce, startPoint and endPoint are set on the bomb's PlayerBombShip before the
            // bomb is activated.
            Bomb.GetComponent<PlayerBombShip>().takeOnce = false;
            Bomb.GetComponent<PlayerBombShip>().startPoint = storingvalue;
            Bomb.GetComponent<PlayerBombShip>().endPoint = bombCenterV3;
            Bomb.SetActive(true);                                                        // Active in fame
            soundScript.PlayBombBullet();
        }
    }

    /// <summary>
    /// Contact with an enemy ship deals 251 damage to it and 1 to this ship. Objects tagged Enemy
    /// that have no ShipHealth, or are not marked as an enemy ship, are ignored.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy")
        {
            ShipHealth hp = other.GetComponent<ShipHealth>();
            if (hp != null && hp.isEnemyShip)
            {
                hp.ReceivingDamage(251);
                hpScript.ReceivingDamage(1);
            }
        }
    }
}
