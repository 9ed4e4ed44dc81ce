/*
 * Turns one player's Rewired input into aiming and firing in the first-person segment. Each frame,
 * while canPlay is set, it maps this object's local position through the camera viewport to place
 * the crosshair and compute endPos. It then moves that position within fixed bounds, turns
 * masterOfModel to match, and fires the selected weapon from pooled bullets when Shoot is held and
 * that weapon's timer allows. OnEnable links the object to the tagged Player whose PlayerMovement
 * id equals playerId. ReceivingData then copies both weapon slots from its PlayerData, looks up
 * their levels in SettingsGamemanagger and sets canPlay. Weapon numbers 0 to 7 select the firing
 * branch, crosshair, pool tag and sound.
 */
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class FpsControllerIxlator : MonoBehaviour
{
    /// <summary>
    /// Update does nothing while this is false; ReceivingData sets it once the weapon slots are
    /// loaded, and nothing in this class clears it.
    /// </summary>
    public bool canPlay;
    /// <summary>
    /// Used three ways: as the Rewired player index, to find the matching PlayerMovement in
    /// OnEnable, and to choose p1 (0) or p2 (1) weapon levels in ReceivingData.
    /// </summary>
    public int playerId;
    /// <summary>
    /// Fetched in Start, which runs after the first OnEnable; OnEnable and ReceivingData read no
    /// input, so only Update depends on it.
    /// </summary>
    private Rewired.Player player;
    /// <summary>
    /// When true, Update still places the crosshair and endPos but skips aiming, firing and slot
    /// switching.
    /// </summary>
    public bool isDead;
    public Camera cam;
    public FpsControllerSound soundScript;
    public GameObject masterOfModel;
    /// <summary>
    /// Degrees per second that masterOfModel turns about its Y axis while the aim moves
    /// horizontally; speedZ does the same about Z for vertical movement.
    /// </summary>
    public float speedY;
    public float speedZ;
    /// <summary>
    /// Its Shoot is called after every timed shot except the rocket's; laser and flame never call
    /// it.
    /// </summary>
    public fpsControllerChildModel myChildModel;
    public FpsDamageController myDmgController;
    /// <summary>
    /// RaycastOrigin is only the start of the editor debug line drawn in RaycastCheckGround;
    /// bulletOrigin is where single bullets spawn.
    /// </summary>
    [Header("Raycast Settings -----------")]
    public Transform RaycastOrigin;
    public Transform bulletOrigin;
    /// <summary>
    /// Slot A's weapon number and level, then slot B's; currentWpn and currentWpnLevel copy
    /// whichever slot is active and drive every weapon branch.
    /// </summary>
    [Header("Weapon Settings -----------")]
    public int wpnNumber1;
    public int wpnNumber1Level;
    public int wpnNumber2;
    public int wpnNumber2Level;
    public int currentWpn;
    public int currentWpnLevel;
    /// <summary>
    /// Pool tag of the last shot; each ShootWpn branch overwrites it before asking the pool.
    /// </summary>
    public string bulletTag;
    /// <summary>
    /// crossHairObj is the visible marker; the min and max values bound this object's local
    /// position, which is the aim point before viewport conversion.
    /// </summary>
    [Header("Crosshair Settings -----------")]
    public GameObject crossHairObj;
    public float minXpos;
    public float maxXpos;
    public float minYpos;
    public float maxYpos;
    /// <summary>
    /// Local units per second; only the sign of the raw axis decides direction, so a partial stick
    /// tilt still moves at this full speed.
    /// </summary>
    public float crosshairSpeed;
    /// <summary>
    /// Viewport depth of endPos; the crosshair marker is always placed at depth 1 instead.
    /// </summary>
    public float Zvalue;
    public Vector3 endPos;
    /// <summary>
    /// Added to both local x and y to get viewport coordinates: with CenterScreen 0.5, local (0, 0)
    /// maps to the viewport centre (0.5, 0.5) and local x 0.2 maps to 0.7.
    /// </summary>
    public float CenterScreen;
    /// <summary>
    /// Seconds between base MG shots; the elapsed counter only grows while this weapon is selected.
    /// </summary>
    [Header("BaseMG Settings -----------")]
    public float baseMGNextShoot;
    private float elapsedBaseMG = 0;
    /// <summary>
    /// laserShoot records whether the laser was switched on, so EnableLaser and DisableLaserCaller
    /// each run once per press and release.
    /// </summary>
    [Header("Laser Settings -----------")]
    public LaserScript laserrScript;
    public GameObject endPointLaser;
    bool laserShoot;
    /// <summary>
    /// Seconds between Chaser shots; the lists below are rebuilt on each Chaser shot to pick the
    /// homing target.
    /// </summary>
    [Header("Chaser Settings -----------")]
    public float chaserNextShoot;
    private float elapsedChaser = 0;

    public List<GameObject> PoisonBullets = new List<GameObject>();
    /// <summary>
    /// Holds transforms from both tagged groups for the current shot; it is cleared only at the
    /// start of a shot, so the second scan sees both groups.
    /// </summary>
    public List<Transform> pBulletsTransform;
    public List<GameObject> RocketBullets = new List<GameObject>();
    public Transform bestTarget;
    /// <summary>
    /// fireFx.isPlaying is the flame's on/off state; flamesss is turned toward endPos every frame,
    /// and hitboxFlames is active only while the flame plays.
    /// </summary>
    [Header("Flame Settings -----------")]
    public ParticleSystem fireFx;
    public Transform flameSpawner;
    public GameObject flamesLight;
    public GameObject flamesss;
    public GameObject hitboxFlames;

    /// <summary>
    /// bulletOrigin2 to bulletOrigin5 spawn the side bullets; standartDistance and
    /// standartDistance2 offset their targets along world x from endPos.
    /// </summary>
    [Header("Spread Settings -----------")]
    public float spreadNextShoot;
    private float elapsedSread = 0;
    public Transform bulletOrigin2;
    public Transform bulletOrigin3;
    public Transform bulletOrigin4;
    public Transform bulletOrigin5;
    public float standartDistance;
    public float standartDistance2;

    /// <summary>
    /// The shotgun and rocket timers reset to zero after a shot, so leftover time past the cooldown
    /// is dropped.
    /// </summary>
    [Header("Shotgun Settings -----------")]
    public float shotgunNextShoot;
    private float elapsedShotgun = 0;
    [Header("Shotgun Settings -----------")]
    public float rocketNextShoot;
    private float elapsedRocket = 0;
    [Header("LaserMg Settings -----------")]
    public float LaserMGNextShoot;
    private float elapsedLaserMG = 0;

    /// <summary>
    /// True while slot A is active; set from PlayerData.SlotInUse, where 0 means A and 1 means B,
    /// and any other value leaves it unchanged.
    /// </summary>
    [Header("Hud Settings -----------")]
    public bool slotAinUse;
    public PlayerData dataScript;
    /// <summary>
    /// Slot names read from PlayerData.weaponNames; SlotBweapon is passed back when switching to
    /// slot B.
    /// </summary>
    public string SlotAweapon;
    public string SlotBweapon;
    public GameObject myPlayer2d;

    /// <summary>
    /// Four crosshair objects indexed 0 to 3; CrosshairManagger needs at least four entries.
    /// </summary>
    public List<GameObject> crossHairs;
    public List<GameObject> CurrentPlayers = new List<GameObject>();
    public GameObject canvasPlayerIndicator;
    void Start()
    {
        player = ReInput.players.GetPlayer(playerId);
    }

    /// <summary>
    /// Only the first two tagged players are checked; if both matched playerId, the second would
    /// win. myPlayer2d is never cleared here, so a player found on an earlier enable is kept when
    /// neither matches.
    /// </summary>
    private void OnEnable()
    {
        canvasPlayerIndicator.SetActive(true);
        // FindGameObjectsWithTag returns only active objects, so a 2D player that is inactive at
        // this moment cannot be linked.
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
        if (CurrentPlayers.Count > 0)
        {
            if (CurrentPlayers[0].GetComponent<PlayerMovement>().playerId == playerId)
            {
                myPlayer2d = CurrentPlayers[0];
                dataScript = myPlayer2d.GetComponent<PlayerData>();
                myDmgController.my2dCharacter = myPlayer2d;
                if (dataScript.SlotInUse == 0)
                {
                    slotAinUse = true;
                }
                if (dataScript.SlotInUse == 1)
                {
                    slotAinUse = false;
                }
            }
        }
        if (CurrentPlayers.Count > 1)
        {
            if (CurrentPlayers[1].GetComponent<PlayerMovement>().playerId == playerId)
            {
                myPlayer2d = CurrentPlayers[1];
                dataScript = myPlayer2d.GetComponent<PlayerData>();
                myDmgController.my2dCharacter = myPlayer2d;
                if (dataScript.SlotInUse == 0)
                {
                    slotAinUse = true;
                }
                if (dataScript.SlotInUse == 1)
                {
                    slotAinUse = false;
                }
            }
        }

        // With no matching player, deactivating stops Update; the object stays off until something
        // re-enables it, which reruns this search.
        if (myPlayer2d == null)
        {
            gameObject.SetActive(false);
        }

        // ReceivingData reads dataScript, which the match above assigns.
        if (myPlayer2d != null)
        {
            ReceivingData();
        }


    }

    /// <summary>
    /// Order matters: RaycastCheckGround computes endPos before Aim moves the aim point, so shots
    /// fired this frame target the point from before this frame's movement.
    /// </summary>
    void Update()
    {
        if (canPlay == true)
        {
            RaycastCheckGround();

            if (isDead == false)
            {
                Aim();
                WeaponControl();

                // Switching needs Shoot released. WeaponControl already ran this frame with Shoot
                // up, so a laser or flame that was on has just been stopped; only the current
                // weapon's branch stops it, so after a switch while firing nothing in this class
                // would stop it.
                if (slotAinUse == false && player.GetButtonDown("WeaponA"))
                {
                    if (player.GetButton("Shoot") == false)
                    {
                        // Slot A and slot B go through different PlayerData calls; slot B's call
                        // also takes the weapon name.
                        dataScript.ChangeWeapon(wpnNumber1, wpnNumber1Level);
                        currentWpn = wpnNumber1;
                        currentWpnLevel = wpnNumber1Level;
                        slotAinUse = true;
                        CrosshairManagger();
                    }
                }
                if (slotAinUse == true && player.GetButtonDown("WeaponB"))
                {
                    if (player.GetButton("Shoot") == false)
                    {
                        dataScript.ChangeWeaponSlotB(wpnNumber2, wpnNumber2Level, SlotBweapon);
                        currentWpn = wpnNumber2;
                        currentWpnLevel = wpnNumber2Level;
                        slotAinUse = false;
                        CrosshairManagger();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Loads both slots and their levels, then picks the active slot and enables play. weaponNames
    /// is indexed by weapon number, so both numbers must be valid indices into it.
    /// </summary>
    void ReceivingData()
    {

        wpnNumber1 = dataScript.slotAweaponNumber;
        wpnNumber2 = dataScript.slotBweaponNumber;
        SlotAweapon = dataScript.weaponNames[wpnNumber1];
        SlotBweapon = dataScript.weaponNames[wpnNumber2];

        if(dataScript.SlotInUse == 0)
        {
            slotAinUse = true;
        }
        if (dataScript.SlotInUse == 1)
        {
            slotAinUse = false;
        }

        // Levels come from the p1 fields for playerId 0 and the p2 fields for 1; for example,
        // playerId 1 with slot A weapon 4 gets wpnNumber1Level = p2SpreadLevel. A weapon number
        // outside 0 to 7, or any other playerId, leaves the level as it was.
        if (playerId == 0)
        {
            if (wpnNumber1 == 0)
            {
                wpnNumber1Level = SettingsGamemanagger.Instance.p1baseMgLevel;
            }
            if (wpnNumber1 == 1)
            {
                wpnNumber1Level = SettingsGamemanagger.Instance.p1LaserLevel;
            }
            if (wpnNumber1 == 2)
            {
                wpnNumber1Level = SettingsGamemanagger.Instance.p1ChaserLevel;
            }
            if (wpnNumber1 == 3)
            {
                wpnNumber1Level = SettingsGamemanagger.Instance.p1FireLevel;
            }
            if (wpnNumber1 == 4)
            {
                wpnNumber1Level = SettingsGamemanagger.Instance.p1SpreadLevel;
            }
            if (wpnNumber1 == 5)
            {
                wpnNumber1Level = SettingsGamemanagger.Instance.p1ShotgunLevel;
            }
            if (wpnNumber1 == 6)
            {
                wpnNumber1Level = SettingsGamemanagger.Instance.p1RocketLevel;
            }
            if (wpnNumber1 == 7)
            {
                wpnNumber1Level = SettingsGamemanagger.Instance.p1SuperMgLevel;
            }

            if (wpnNumber2 == 0)
            {
                wpnNumber2Level = SettingsGamemanagger.Instance.p1baseMgLevel;
            }
            if (wpnNumber2 == 1)
            {
                wpnNumber2Level = SettingsGamemanagger.Instance.p1LaserLevel;
            }
            if (wpnNumber2 == 2)
            {
                wpnNumber2Level = SettingsGamemanagger.Instance.p1ChaserLevel;
            }
            if (wpnNumber2 == 3)
            {
                wpnNumber2Level = SettingsGamemanagger.Instance.p1FireLevel;
            }
            if (wpnNumber2 == 4)
            {
                wpnNumber2Level = SettingsGamemanagger.Instance.p1SpreadLevel;
            }
            if (wpnNumber2 == 5)
            {
                wpnNumber2Level = SettingsGamemanagger.Instance.p1ShotgunLevel;
            }
            if (wpnNumber2 == 6)
            {
                wpnNumber2Level = SettingsGamemanagger.Instance.p1RocketLevel;
            }
            if (wpnNumber2 == 7)
            {
                wpnNumber2Level = SettingsGamemanagger.Instance.p1SuperMgLevel;
            }
        }

        if (playerId == 1)
        {
            if (wpnNumber1 == 0)
            {
                wpnNumber1Level = SettingsGamemanagger.Instance.p2baseMgLevel;
            }
            if (wpnNumber1 == 1)
            {
                wpnNumber1Level = SettingsGamemanagger.Instance.p2LaserLevel;
            }
            if (wpnNumber1 == 2)
            {
                wpnNumber1Level = SettingsGamemanagger.Instance.p2ChaserLevel;
            }
            if (wpnNumber1 == 3)
            {
                wpnNumber1Level = SettingsGamemanagger.Instance.p2FireLevel;
            }
            if (wpnNumber1 == 4)
            {
                wpnNumber1Level = SettingsGamemanagger.Instance.p2SpreadLevel;
            }
            if (wpnNumber1 == 5)
            {
                wpnNumber1Level = SettingsGamemanagger.Instance.p2ShotgunLevel;
            }
            if (wpnNumber1 == 6)
            {
                wpnNumber1Level = SettingsGamemanagger.Instance.p2RocketLevel;
            }
            if (wpnNumber1 == 7)
            {
                wpnNumber1Level = SettingsGamemanagger.Instance.p2SuperMgLevel;
            }

            if (wpnNumber2 == 0)
            {
                wpnNumber2Level = SettingsGamemanagger.Instance.p2baseMgLevel;
            }
            if (wpnNumber2 == 1)
            {
                wpnNumber2Level = SettingsGamemanagger.Instance.p2LaserLevel;
            }
            if (wpnNumber2 == 2)
            {
                wpnNumber2Level = SettingsGamemanagger.Instance.p2ChaserLevel;
            }
            if (wpnNumber2 == 3)
            {
                wpnNumber2Level = SettingsGamemanagger.Instance.p2FireLevel;
            }
            if (wpnNumber2 == 4)
            {
                wpnNumber2Level = SettingsGamemanagger.Instance.p2SpreadLevel;
            }
            if (wpnNumber2 == 5)
            {
                wpnNumber2Level = SettingsGamemanagger.Instance.p2ShotgunLevel;
            }
            if (wpnNumber2 == 6)
            {
                wpnNumber2Level = SettingsGamemanagger.Instance.p2RocketLevel;
            }
            if (wpnNumber2 == 7)
            {
                wpnNumber2Level = SettingsGamemanagger.Instance.p2SuperMgLevel;
            }

        }
        // Copies the active slot into the current-weapon fields that WeaponControl and ShootWpn
        // read.
        if (slotAinUse == true)
        {
            currentWpn = wpnNumber1;
            currentWpnLevel = wpnNumber1Level;
            slotAinUse = true;
        }

        if (slotAinUse == false)
        {
            currentWpn = wpnNumber2;
            currentWpnLevel = wpnNumber2Level;
        }
        // Shows the crosshair for the loaded weapon before play starts.
        CrosshairManagger();
        canvasPlayerIndicator.SetActive(true);
        canPlay = true;
    }

    /// <summary>
    /// Hides every crosshair, then shows one per weapon group: 0 and 7 use index 0, 1 and 3 use
    /// index 1, 2 and 5 use index 2, and 4 and 6 use index 3. A currentWpn outside 0 to 7 changes
    /// nothing.
    /// </summary>
    void CrosshairManagger()
    {
        if(currentWpn == 0 || currentWpn == 7)
        {
            foreach (GameObject go in crossHairs)
            {
                go.SetActive(false);
            }

            crossHairs[0].SetActive(true);
        }

        if (currentWpn == 1 || currentWpn == 3)
        {
            foreach (GameObject go in crossHairs)
            {
                go.SetActive(false);
            }

            crossHairs[1].SetActive(true);
        }
        if (currentWpn == 2 || currentWpn == 5)
        {
            foreach (GameObject go in crossHairs)
            {
                go.SetActive(false);
            }

            crossHairs[2].SetActive(true);
        }
        if (currentWpn == 6 || currentWpn == 4)
        {
            foreach (GameObject go in crossHairs)
            {
                go.SetActive(false);
            }

            crossHairs[3].SetActive(true);
        }

    }

    /// <summary>
    /// Only the branch for currentWpn runs. Timed weapons add frame time to their own counter even
    /// while Shoot is up, so the first shot after a pause fires at once.
    /// </summary>
    void WeaponControl()
    {
        //BaseMg
        if (currentWpn == 0)
        {
            elapsedBaseMG += Time.deltaTime;

            if (elapsedBaseMG >= baseMGNextShoot)
            {
                if (player.GetButton("Shoot"))
                {
                    // Keeps the remainder instead of zeroing: with a 0.1 s cooldown and 0.13 s
                    // elapsed, 0.03 is kept and the next shot comes 0.07 s later, so the rate does
                    // not drift with frame length. The Chaser, Spread and LaserMG branches do the
                    // same.
                    elapsedBaseMG = elapsedBaseMG % baseMGNextShoot;
                    ShootWpn();
                    myChildModel.Shoot();
                }
            }
        }

        //Laser
        if (currentWpn == 1)
        {
            // The laser is continuous: the flag turns it on once when Shoot is pressed and off
            // once when it is released.
            if (player.GetButton("Shoot"))
            {
                if (laserShoot == false)
                {
                    laserShoot = true;
                    laserrScript.EnableLaser();
                    soundScript.BulletPlay(currentWpn);
                }
            }
            if (player.GetButton("Shoot") == false)
            {
                if (laserShoot == true)
                {
                    laserrScript.DisableLaserCaller(0.1f);
                    soundScript.StopLoop();
                    laserShoot = false;
                }
            }
        }
        //Chaser
        if (currentWpn == 2)
        {
            elapsedChaser += Time.deltaTime;
            if (elapsedChaser >= chaserNextShoot)
            {
                if (player.GetButton("Shoot"))
                {
                    elapsedChaser = elapsedChaser % chaserNextShoot;
                    ShootWpn();
                    myChildModel.Shoot();
                }
            }
        }

        //Flame
        if (currentWpn == 3)
        {
            // The flame uses fireFx.isPlaying as its state, so the effect, light, loop sound and
            // hitbox start together and stop together.
            if (player.GetButton("Shoot"))
            {
                if (fireFx.isPlaying == false)
                {
                    fireFx.Play();
                    flamesLight.SetActive(true);
                    soundScript.BulletPlay(currentWpn);
                    hitboxFlames.SetActive(true);
                }
            }
            if (player.GetButton("Shoot") == false)
            {
                if (fireFx.isPlaying == true)
                {
                    fireFx.Stop();
                    flamesLight.SetActive(false);
                    soundScript.StopLoop();
                    hitboxFlames.SetActive(false);
                }
            }
        }

        //Spread
        if (currentWpn == 4)
        {
            elapsedSread += Time.deltaTime;

            if (elapsedSread >= spreadNextShoot)
            {
                if (player.GetButton("Shoot"))
                {
                    elapsedSread = elapsedSread % spreadNextShoot;
                    ShootWpn();
                    myChildModel.Shoot();
                }
            }
        }


        //Shotgun
        if (currentWpn == 5)
        {
            elapsedShotgun += Time.deltaTime;
            if (elapsedShotgun >= shotgunNextShoot)
            {
                if (player.GetButton("Shoot"))
                {
                    ShootWpn();
                    // Zeroing drops leftover time: with a 1 s cooldown and 1.02 s elapsed, the
                    // next shot needs a full 1 s from this frame.
                    elapsedShotgun = 0;
                    myChildModel.Shoot();
                }
            }
        }

        //Rocket
        if (currentWpn == 6)
        {
            elapsedRocket += Time.deltaTime;
            if (elapsedRocket >= rocketNextShoot)
            {
                if (player.GetButton("Shoot"))
                {
                    // The rocket fires without calling myChildModel.Shoot.
                    ShootWpn();
                    elapsedRocket = 0;
                }
            }
        }


        //LaserMG
        if (currentWpn == 7)
        {
            elapsedLaserMG += Time.deltaTime;

            if (elapsedLaserMG >= LaserMGNextShoot)
            {
                if (player.GetButton("Shoot"))
                {
                    elapsedLaserMG = elapsedLaserMG % LaserMGNextShoot;
                    ShootWpn();
                    myChildModel.Shoot();
                }
            }
        }
    }
    /// <summary>
    /// Each direction checks its bound before moving, so the position can pass a bound by at most
    /// one frame's step, and then movement that way stops. Horizontal input also turns
    /// masterOfModel about Y, and vertical input turns it about Z.
    /// </summary>
    void Aim()
    {
        //X Axis Movement
        if (transform.localPosition.x > minXpos && player.GetAxisRaw("MoveHorizontal") < 0)
        {
            transform.Translate(-crosshairSpeed * Time.deltaTime, 0f, 0f);
            //Rotaion
            masterOfModel.transform.Rotate(0, -speedY * Time.deltaTime, 0);
        }
        if (transform.localPosition.x < maxXpos && player.GetAxisRaw("MoveHorizontal") > 0)
        {
            transform.Translate(crosshairSpeed * Time.deltaTime, 0f, 0f);
            masterOfModel.transform.Rotate(0, speedY * Time.deltaTime, 0);
        }
        //Y Axis Movement
        if (transform.localPosition.y < maxYpos && player.GetAxisRaw("MoveVertical") > 0)
        {
            transform.Translate(0, crosshairSpeed * Time.deltaTime, 0);
            //Rotation
            masterOfModel.transform.Rotate(0, 0, speedZ * Time.deltaTime);

        }
        if (transform.localPosition.y > minYpos && player.GetAxisRaw("MoveVertical") < 0)
        {
            transform.Translate(0, -crosshairSpeed * Time.deltaTime, 0);
            //Rotation
            masterOfModel.transform.Rotate(0, 0, -speedZ * Time.deltaTime);
        }
    }

    /// <summary>
    /// Casts no physics ray. It projects the aim point through the camera to get endPos at depth
    /// Zvalue and the crosshair at depth 1, draws an editor debug line to endPos, and turns the
    /// flame object toward it.
    /// </summary>
    void RaycastCheckGround()
    {
        Vector3 checkRay = cam.ViewportToWorldPoint(new Vector3(transform.localPosition.x + CenterScreen, transform.localPosition.y + CenterScreen, Zvalue));
        endPos = checkRay;

        crossHairObj.transform.position = cam.ViewportToWorldPoint(new Vector3(transform.localPosition.x + CenterScreen, transform.localPosition.y + CenterScreen, 1));
        Debug.DrawRay(RaycastOrigin.position, checkRay - RaycastOrigin.position, Color.yellow);

        flamesss.transform.LookAt(endPos);
    }
    /// <summary>
    /// Each branch takes a pooled object by tag; if the pool returns null, the shot and its sound
    /// are skipped. Position, rotation and target are set before SetActive(true), so the bullet is
    /// configured by the time it becomes active. Weapons 1 and 3 have no branch here.
    /// </summary>
    void ShootWpn()
    {
        if (currentWpn == 0)
        {
            //Peq. Orb
            bulletTag = "BaseMgBulletFps";
            GameObject bullet = ObjectPooler.SharedInstance.GetPooledObject(bulletTag);
            if (bullet != null)
            {
                bullet.transform.position = bulletOrigin.position;
                bullet.transform.rotation = bulletOrigin.rotation;
                bullet.GetComponent<BulletFps>().targetPos = endPos;
                bullet.SetActive(true);
                soundScript.BulletPlay(currentWpn);
            }
        }

        if (currentWpn == 2)
        {
            //Chaser
            bulletTag = "ChaserBulletFps";
            GameObject bullet = ObjectPooler.SharedInstance.GetPooledObject(bulletTag);
            if (bullet != null)
            {
                bullet.transform.position = bulletOrigin.position;
                bullet.transform.rotation = bulletOrigin.rotation;
                bullet.GetComponent<BulletFps>().targetPos = endPos;

                // Target search for the homing bullet: transforms of objects tagged
                // PoisonBulletFps and then RobotPlasmaBulletFps are gathered into
                // pBulletsTransform.
                PoisonBullets.Clear();
                RocketBullets.Clear();
                pBulletsTransform.Clear();

                //poison

                PoisonBullets = new List<GameObject>(GameObject.FindGameObjectsWithTag("PoisonBulletFps"));
                if (PoisonBullets.Count > 0)
                {
                    foreach (GameObject go in PoisonBullets)
                    {
                        if (pBulletsTransform.Contains(go.transform) == false)
                        {
                            pBulletsTransform.Add(go.transform);
                        }
                    }
                    bestTarget = null;
                    float closestDistanceSqr = Mathf.Infinity;
                    // Squared distances keep the same order as real ones (3 and 4 become 9 and 16)
                    // without a square root. targetChaser is reassigned on each closer hit, so it
                    // ends on the nearest.
                    Vector3 currentPosition = transform.position;
                    foreach (Transform potentialTarget in pBulletsTransform)
                    {
                        Vector3 directionToTarget = potentialTarget.position - currentPosition;
                        float dSqrToTarget = directionToTarget.sqrMagnitude;
                        if (dSqrToTarget < closestDistanceSqr)
                        {
                            closestDistanceSqr = dSqrToTarget;
                            bestTarget = potentialTarget;
                            bullet.GetComponent<BulletFps>().targetChaser = bestTarget;

                        }
                    }
                }

             
                // pBulletsTransform still holds the first group, so this scan picks the nearest
                // across both groups. If neither tag has objects, targetChaser is not assigned
                // here.
                RocketBullets = new List<GameObject>(GameObject.FindGameObjectsWithTag("RobotPlasmaBulletFps"));
                if (RocketBullets.Count > 0)
                {
                    foreach (GameObject go in RocketBullets)
                    {
                        if (pBulletsTransform.Contains(go.transform) == false)
                        {
                            pBulletsTransform.Add(go.transform);
                        }
                    }
                    bestTarget = null;
                    float closestDistanceSqr = Mathf.Infinity;
                    Vector3 currentPosition = transform.position;
                    foreach (Transform potentialTarget in pBulletsTransform)
                    {
                        Vector3 directionToTarget = potentialTarget.position - currentPosition;
                        float dSqrToTarget = directionToTarget.sqrMagnitude;
                        if (dSqrToTarget < closestDistanceSqr)
                        {
                            closestDistanceSqr = dSqrToTarget;
                            bestTarget = potentialTarget;
                            bullet.GetComponent<BulletFps>().targetChaser = bestTarget;

                        }
                    }
                }

                bullet.SetActive(true);
                soundScript.BulletPlay(currentWpn);
            }
        }

        // Always fires three bullets: one at endPos and two at endPos.x minus and plus
        // standartDistance. A level above 0 adds two more at minus and plus standartDistance2.
        // With endPos.x 10, standartDistance 2 and standartDistance2 4, the targets are 8, 10 and
        // 12, then 6 and 14.
        if (currentWpn == 4)
        {
            //Spread
            bulletTag = "SpreadBulletFps";
            GameObject bullet1 = ObjectPooler.SharedInstance.GetPooledObject(bulletTag);
            if (bullet1 != null)
            {
                bullet1.transform.position = bulletOrigin.position;
                bullet1.transform.rotation = bulletOrigin.rotation;
                bullet1.GetComponent<BulletFps>().targetPos = endPos;
                bullet1.SetActive(true);
                // Only the centre bullet plays the sound, so the volley is silent when the pool
                // has no bullet for it.
                soundScript.BulletPlay(currentWpn);

            }

            GameObject bullet2 = ObjectPooler.SharedInstance.GetPooledObject(bulletTag);
            if (bullet2 != null)
            {
                bullet2.transform.position = bulletOrigin2.position;
                bullet2.transform.rotation = bulletOrigin2.rotation;
                Vector3 to1 = new Vector3(endPos.x - standartDistance, endPos.y, endPos.z);
                bullet2.GetComponent<BulletFps>().targetPos = to1;
                bullet2.SetActive(true);

            }

            GameObject bullet3 = ObjectPooler.SharedInstance.GetPooledObject(bulletTag);
            if (bullet3 != null)
            {
                bullet3.transform.position = bulletOrigin3.position;
                bullet3.transform.rotation = bulletOrigin3.rotation;
                Vector3 to2 = new Vector3(endPos.x + standartDistance, endPos.y, endPos.z);
                bullet3.GetComponent<BulletFps>().targetPos = to2;
                bullet3.SetActive(true);

            }


            if (currentWpnLevel > 0)
            {
                GameObject bullet4 = ObjectPooler.SharedInstance.GetPooledObject(bulletTag);
                if (bullet4 != null)
                {
                    bullet4.transform.position = bulletOrigin4.position;
                    bullet4.transform.rotation = bulletOrigin4.rotation;
                    Vector3 to3 = new Vector3(endPos.x - standartDistance2, endPos.y, endPos.z);
                    bullet4.GetComponent<BulletFps>().targetPos = to3;
                    bullet4.SetActive(true);

                }

                GameObject bullet5 = ObjectPooler.SharedInstance.GetPooledObject(bulletTag);
                if (bullet5 != null)
                {
                    bullet5.transform.position = bulletOrigin5.position;
                    bullet5.transform.rotation = bulletOrigin5.rotation;
                    Vector3 to4 = new Vector3(endPos.x + standartDistance2, endPos.y, endPos.z);
                    bullet5.GetComponent<BulletFps>().targetPos = to4;
                    bullet5.SetActive(true);
                }
            }
        }

        //Shotgun
        if (currentWpn == 5)
        {
            bulletTag = "ShotgunBulletFps";
            GameObject bullet = ObjectPooler.SharedInstance.GetPooledObject(bulletTag);
            if (bullet != null)
            {
                bullet.transform.position = bulletOrigin.position;
                bullet.transform.rotation = bulletOrigin.rotation;
                bullet.GetComponent<BulletFps>().targetPos = endPos;
                bullet.SetActive(true);
                soundScript.BulletPlay(currentWpn);

            }
        }

        //Rocket
        if (currentWpn == 6)
        {
            bulletTag = "RocketBulletFps";
            GameObject bullet = ObjectPooler.SharedInstance.GetPooledObject(bulletTag);
            if (bullet != null)
            {
                bullet.transform.position = bulletOrigin.position;
                bullet.transform.rotation = bulletOrigin.rotation;
                bullet.GetComponent<BulletFps>().targetPos = endPos;
                bullet.SetActive(true);
                soundScript.BulletPlay(currentWpn);
            }
        }
        //LaserMg
        if (currentWpn == 7)
        {
            // Levels 0 to 3 select one of four pool tags; any other level keeps the tag of the
            // previous shot.
            if(currentWpnLevel == 0)
            {
                bulletTag = "LaserMgBulletFps1";
            }
            if (currentWpnLevel == 1)
            {
                bulletTag = "LaserMgBulletFps2";
            }
            if (currentWpnLevel == 2)
            {
                bulletTag = "LaserMgBulletFps3";
            }
            if (currentWpnLevel == 3)
            {
                bulletTag = "LaserMgBulletFps4";
            }

            GameObject bullet = ObjectPooler.SharedInstance.GetPooledObject(bulletTag);
            if (bullet != null)
            {
                bullet.transform.position = bulletOrigin.position;
                // Spawns with identity rotation rather than bulletOrigin's.
                bullet.transform.rotation = Quaternion.Euler(0,0,0);
                bullet.GetComponent<BulletFps>().targetPos = endPos;
                bullet.SetActive(true);
                soundScript.BulletPlay(currentWpn);

            }
        }
    }



}
