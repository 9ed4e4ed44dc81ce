/*
 * Drives one player's weapons each frame by reading that player's Rewired buttons, refusing shots
 * until the character model has finished turning, and spawning pooled projectiles from per-weapon
 * spawn points with per-level tags and cooldowns. Update runs grenade timing, the BioMutant
 * time-slow super and model-rotation tracking, then hands over to WeaponsControl, which handles
 * only the weapon chosen by currentWeapon. All weapons share one canShoot flag, and each weapon's
 * own elapsed timer re-arms it against a per-level interval list. Grenade throws and the reset
 * state interrupt firing, and CleanFire stops flame effects when the object is disabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The branch for each weapon is chosen by currentWeapon, and the shoot method it calls shows the
/// mapping: 0 base machine gun, 1 laser, 2 chaser, 3 flame shot, 4 spread, 5 shotgun, 6 rocket
/// launcher, 7 super machine gun.
/// </summary>
public class PlayerWeapon : MonoBehaviour
{
    [Header("General Settings -----------")]
    public int playerId; // passed from move
    private Player player; // The Rewired Player
    public PlayerMovement moveScript;
    public PlayerSounds soundScript;
    public PlayerData dataScript;
    /// <summary>
    /// Read by WeaponsControl, SpreadShootDelay and ResetWeaponTimers. StartGetWeapon only toggles
    /// models and leaves this value unchanged, so the two must be kept in step by whoever calls
    /// them.
    /// </summary>
    public int currentWeapon;
    /// <summary>
    /// StartGetWeapon indexes this list. It deactivates every entry before activating the chosen
    /// one, so afterwards the chosen model is the only active entry.
    /// </summary>
    public List<GameObject> allWeapons;
    public Animator anim;
    /// <summary>
    /// Holds the y component of the model's rotation quaternion, not an Euler angle. It is
    /// refreshed at the end of CharacterModelRotations, so the transition check earlier in that
    /// method sees the previous frame's value.
    /// </summary>
    public float modelYrotation;
    public GameObject characterModel;
    /// <summary>
    /// True only while modelYrotation sits in one of the narrow bands tested in
    /// CharacterModelRotations. While it is false, grenades and every projectile weapon refuse to
    /// fire.
    /// </summary>
    public bool yRotComplete;
    /// <summary>
    /// Set once the vertical axis has stayed above 0.2 for 0.1 seconds. While it is set, pressing
    /// down in the air starts transitionUpDownAnim.
    /// </summary>
    private bool buffedUp;
    private float elapsedUp;
    /// <summary>
    /// While true, grenades and all projectile shots are refused. Only ResetTransitionUpDownPunish
    /// clears it.
    /// </summary>
    public bool transitionUpDownAnim;
    public bool playerBioMutant;

    [Header("BackCam Settings -----------")]
    public bool isBackCamLevel;
    /// <summary>
    /// On back-camera levels this is added to the player's z when a bullet's spawn depth is
    /// recorded.
    /// </summary>
    public float mgBulletZplus;
    public List<Transform> SpreadSpawnersBackCam;
    public List<Transform> SpreadSpawnersBackCamLvl2;
    public string spreadBulletTagCamBack;

    [Header("Grenade Settings ------------")]
    public bool throwGrenade;
    /// <summary>
    /// Start sets this to 10. It drops by one for each grenade that passes SpawnGrenade's guards
    /// and is pushed to dataScript, and the Bomb button is ignored at zero.
    /// </summary>
    public int currentBombs;
    public float timeToNextGrenade;
    private float elapsedGrenade;
    public Transform grenadeSpawnPoint;
    public string grenadeTagToUse;
    public Transform grenadeGuideUp;
    public Transform grenadeGuideCrouch;
    public float timeResetGrenades;
    public float elapsedResetGrenades;
    /// <summary>
    /// Raised when a grenade starts and lowered after timeResetGrenades seconds. While it is
    /// raised, WeaponsControl skips every weapon branch, which gives a firing lockout after each
    /// throw.
    /// </summary>
    public bool checkResetGrenades;
    public float maxTimeThrowGrenade;
    public float elapsedGrenadeTime;

    [Header("Shoot Settings -------------")]
    public bool canShoot;
    /// <summary>
    /// Drives the animator's mgShoot and MgPos flags for weapons 0 and 7. It is raised on a shot
    /// and lowered when Shoot is released.
    /// </summary>
    private bool animMachineBase;
    private bool singleShotAnim;

    [Header("---Base MachineGun Settings---")]
    public int BaseMgLevel;
    public List<Transform> bulletSpawnPointsBaseMG;
    /// <summary>
    /// Raised whenever a shot starts or a delay method runs, and lowered on release or in the reset
    /// state.
    /// </summary>
    public bool firstShootDelay;
    private string BaseMgtagToUse;
    public string bulletTagBaseMG;
    public string bulletTagBaseMGLvl2;
    public string bulletTagBaseMGLvl3;
    public string bulletTagBaseMGLvl4;
    public string bulletTagBaseMGBackCam;
    /// <summary>
    /// Seconds between shots, indexed by BaseMgLevel. Every timeToNextShoot list follows this
    /// pattern, so each list needs an entry for every level its weapon can reach.
    /// </summary>
    public List<float> timeToNextShootBaseMg;
    private float elapsedBaseMg;
    public ParticleSystem baseMachineGunMuffle;

    [Header("---Lasergun Settings---")]
    public int LasergunLevel;
    public LaserScript laserScript;
    /// <summary>
    /// Receives LasergunLevel on every frame the laser is selected. Its LaserIsShooting flag
    /// mirrors whether the beam is being updated.
    /// </summary>
    public LaserZvalue LaserSettings;

    [Header("---Enemy Chaser Settings---")]
    public int ChaserLevel;
    public List<Transform> bulletSpawnPointsChaser;
    public string bulletTagChaser;
    public string bulletTagChaserLvl2;
    public string bulletTagChaserLvl3;
    public string bulletTagChaserLvl4;
    private string ChaserTagToUse;
    public List<float> timeToNextShootChaser;
    private float elapsedChaser;
    private bool pressingShootButtonChaser;
    public ParticleSystem ChaserGunMuffle;
    /// <summary>
    /// Candidate targets for chaser bullets. Inactive entries are pruned on each frame the chaser
    /// is selected, and the nearest remaining entry becomes bestTarget.
    /// </summary>
    public List<Transform> enemies;
    public Transform bestTarget;

    [Header("---Flame shot Settings---")]
    public int FlameshotLevel;
    public List<Transform> bulletSpawnPointsFlame;
    public string bulletTagFlame;
    public List<float> timeToNextShootFlame;
    public bool pressingShootButtonFlame;
    public float elapsedFlame;
    public float elapsedFlameBSlot;
    public float RecoveryGasTime;
    public float RecoveryGasTimeBSlot;
    public ParticleSystem FlameShotFire;
    /// <summary>
    /// Fuel for slot A. Firing drains it by GasDecreaseOnUse per second, and once it has been empty
    /// for RecoveryGasTime, RecoveryGas refills it to a fifth of the level's maximum.
    /// </summary>
    public float FlameShotCurrentGas;
    /// <summary>
    /// Fuel for slot B. It follows the same rules as slot A, with its own timer
    /// RecoveryGasTimeBSlot and its own coroutine.
    /// </summary>
    public float FlameShotCuurentGasBSlot;
    /// <summary>
    /// Chooses which of the two pools is drained and checked while firing. The other pool keeps its
    /// value and refills on its own timer.
    /// </summary>
    public bool usingBSlot;
    /// <summary>
    /// Indexed by FlameshotLevel, and used only to size the one-fifth refill.
    /// </summary>
    public List<float> FlameShotMaxGas;
    public float GasDecreaseOnUse;
    public GameObject gasFlameFx;
    /// <summary>
    /// True during RecoveryGas's one-second wait. It stops WeaponsControl from treating the pool as
    /// freshly emptied while the refill effect plays.
    /// </summary>
    public bool GasReset;
    public bool GasResetBSlot;
    public AudioSource GasResetSound;
    public FlameShot flameshotDamageScript;
    public GameObject fillSliderA;
    public GameObject fillSliderB;
    public Color fillOn;
    public Color fillYellow;
    public Color fillBlack;
    /// <summary>
    /// Seconds between each colour step of the fill-bar blink.
    /// </summary>
    public float colorTimer;
    public GameObject FireLight;
    /// <summary>
    /// Seconds of continuous flame firing before FireLight is switched on.
    /// </summary>
    public float timeToFireLightOn;
    private float elapsedTimeToFireLight;

    [Header("---Spread MG Settings---")]
    public int SpreadLevel;
    public List<Transform> bulletSpawnPointsSpread;
    public List<Transform> bulletSpawnHighLevelSpreadAdd;
    public string bulletTagSpread;
    public List<float> timeToNextShootSpread;
    private float elapsedSpread;
    /// <summary>
    /// Private and set only in ShootSpreadShoot, so the extra spread spawn points are appended at
    /// most once per component.
    /// </summary>
    private bool highlevelspwnpointsAdded;
    private bool pressingShootButtonSpread;
    public ParticleSystem SpreadGunMuffle;

    [Header("---Shotgun Settings---")]
    public int ShotgunLevel;
    public List<Transform> bulletSpawnPointsShotgun;
    public string bulletTagShotgun;
    public string bulletTagShotgunLvl2;
    private string ShotgunTagToUse;
    public List<float> timeToNextShootShotgun;
    private float elapsedShotgun;
    private bool pressingShootButtonShotgun;
    public ParticleSystem ShootGunMuffle;

    [Header("---Rocket Launcher Settings---")]
    public int RocketLevel;
    public List<Transform> bulletSpawnPointsRocket;
    public string bulletTagRocket;
    public string bulletTagRocketLvl2;
    public string bulletTagRocketLvl3;
    public string bulletTagRocketLvl4;
    private string BulletRocketToUse;
    public List<float> timeToNextShootRocket;
    private float elapsedRocket;
    private bool pressingShootButtonRocket;
    public ParticleSystem RocketLauncherMuffle;

    [Header("---Super MachineGun Settings---")]
    public int SuperMgLevel;
    public List<Transform> bulletSpawnPointsSuperMG;
    public string bulletTagSuperMG;
    public string bulletTagSuperMGLvl2;
    public string bulletTagSuperMGLvl3;
    public string bulletTagSuperMGLvl4;
    private string SuperMgTagToUse;
    /// <summary>
    /// Needs at least four entries, and SuperMachineGunMuffle needs the same. Start picks one entry
    /// from each by level band.
    /// </summary>
    public List<Material> SuperMgMaterial;
    public List<float> timeToNextShootSuperMg;
    private float elapsedSuperMg;
    public List<ParticleSystem> SuperMachineGunMuffle;
    public GameObject MachineGunModel;
    public ParticleSystem SuperMgMuffleToUse;

    [Header("---Reset Settings---")]
    public bool OnResetState;
    private bool LaserStartedShoot;
    /// <summary>
    /// Set when the reset state stops the laser. While it is true, the Shoot button cannot start
    /// the laser again.
    /// </summary>
    public bool resetLaserOnce;

    [Header("BioMutant Super Settings ------")]
    public CanvasGroup clockImg;
    public HighlightPlus.HighlightEffect highScript;
    /// <summary>
    /// Alpha change per second for the clock overlay's fade in and fade out.
    /// </summary>
    public float clockSpeed;
    public bool imgOn;
    public bool imgOff;
    public float distanceToA;
    public float effectValue;
    public float timeResetSuper;
    public ParticleSystem timeWarp;
    public AudioSource muntatSuperSound;
    /// <summary>
    /// The time scale that recovery climbs back to. SpawnGrenade sets it to 1, or to 1.2 in turbo
    /// mode, when the super starts.
    /// </summary>
    public float currentGameTime;
    public bool slow;
    public bool recoverTime;
    /// <summary>
    /// Rate of time-scale change per scaled second. Both the slow-down and the recovery use it.
    /// </summary>
    public float speedSlow;
    public float elapsedSlow;
    /// <summary>
    /// Seconds after the super starts before the highlight is removed and recovery begins.
    /// </summary>
    public float ResetSuperValueTime;
    public bool checkSuperTime;
    /// <summary>
    /// Added to run and jump speed per scaled second while time slows, and removed at the same rate
    /// while it recovers. At the end of recovery both speeds snap to 4.4 and 10.
    /// </summary>
    public float extraSpeedMutant;
    /// <summary>
    /// Makes SpawnGrenade exit for a BioMutant player until ResetMutantSuperrr clears it, which
    /// blocks both a second super and any grenade.
    /// </summary>
    public bool startSuper;
    /// <summary>
    /// Per-second rates for the five intervals that NerfTimeToWeapons and BuffTimeToWeapons change.
    /// The order is base machine gun, chaser, spread, shotgun, super machine gun, so the list needs
    /// at least five entries.
    /// </summary>
    public List<float> wpnTimers;
    public float nerfTimeAmmount;
    /// <summary>
    /// Reads the back-camera flag and the Rewired player, fills bombs to 10, and picks the super
    /// machine gun's material and muzzle effect by level band. Levels below 2 use index 0, 2 to 3
    /// use index 1, 4 to 5 use index 2, and 6 or more use index 3.
    /// </summary>
    void Start()
    {
        if (SettingsGamemanagger.Instance.isBackCamStage)
        {
            isBackCamLevel = true;
        }
        // moveScript must already be assigned here, so that both components drive the same Rewired
        // player.
        playerId = moveScript.playerId;
        player = ReInput.players.GetPlayer(playerId);

        currentBombs = 10;
        canShoot = true;
        if(SuperMgLevel < 2)
        {
            MachineGunModel.GetComponent<Renderer>().material = SuperMgMaterial[0];
            SuperMgMuffleToUse = SuperMachineGunMuffle[0];
        }
        if(SuperMgLevel >= 2 && SuperMgLevel < 4)
        {
            MachineGunModel.GetComponent<Renderer>().material = SuperMgMaterial[1];
            SuperMgMuffleToUse = SuperMachineGunMuffle[1];
        }
        if (SuperMgLevel >= 4 && SuperMgLevel < 6)
        {
            MachineGunModel.GetComponent<Renderer>().material = SuperMgMaterial[2];
            SuperMgMuffleToUse = SuperMachineGunMuffle[2];
        }
        if (SuperMgLevel >= 6)
        {
            MachineGunModel.GetComponent<Renderer>().material = SuperMgMaterial[3];
            SuperMgMuffleToUse = SuperMachineGunMuffle[3];
        }

    }

    /// <summary>
    /// The order matters. Grenade and super timers run first, then rotation tracking updates
    /// yRotComplete, then the Bomb button is read, then WeaponsControl runs, and last the grenade
    /// spawn point is moved for the next throw.
    /// </summary>
    void Update()
    {
        // Pausing freezes every timer and input read here, including the time-scale ramps.
        if (SettingsGamemanagger.Instance.onPause)
        {
            return;
        }
        // This method only ever clears the flag; Start is where this class sets it. A stage that
        // stops being back-camera therefore drops the flag immediately.
        if (isBackCamLevel && !SettingsGamemanagger.Instance.isBackCamStage)
        {
            isBackCamLevel = false;
        }
        // A timeout so that weapons cannot stay locked. The counter is zeroed on every frame
        // without a throw, so each throw starts counting from zero.
        if (throwGrenade)
        {
            elapsedGrenadeTime += Time.deltaTime;
            if(elapsedGrenadeTime >= maxTimeThrowGrenade)
            {
                throwGrenade = false;
                elapsedGrenadeTime = 0f;
            }
        }
        if (!throwGrenade)
        {
            elapsedGrenadeTime = 0f;
        }
        if (playerBioMutant)
        {
            // The clock overlay fades at clockSpeed alpha per second. Each direction switches
            // itself off once alpha reaches 1 or 0.
            if (imgOn)
            {
                clockImg.alpha += clockSpeed * Time.deltaTime;
                if(clockImg.alpha >= 1)
                {
                    imgOn = false;
                }
            }
            if (imgOff)
            {
                clockImg.alpha -= clockSpeed * Time.deltaTime;
                if (clockImg.alpha <= 0)
                {
                    imgOff = false;
                }
            }
            // Time.deltaTime is itself scaled, so each step shrinks as time slows. With speedSlow
            // 1 at 60 fps, the first frame lowers 1.0 to about 0.983. Slowing stops at 0.75, and
            // the fire intervals shrink only on frames where slow is still set.
            if (slow && !SettingsGamemanagger.Instance.onPause)
            {
                if (Time.timeScale > 0.75f)
                {
                    Time.timeScale -= speedSlow * Time.deltaTime;
                    moveScript.runSpeed += extraSpeedMutant * Time.deltaTime;
                    moveScript.jumpSpeed += extraSpeedMutant * Time.deltaTime;
                }
                if(Time.timeScale <= 0.75f)
                {
                    slow = false;
                }
                NerfTimeToWeapons();
            }
            // Recovery raises the time scale back toward currentGameTime and removes the speed
            // bonus. On arrival, the speeds snap to 4.4 and 10 and ResetMutantSuperrr runs one
            // scaled second later through Invoke.
            if (recoverTime && !SettingsGamemanagger.Instance.onPause)
            {
                if (Time.timeScale < currentGameTime)
                {
                    Time.timeScale += speedSlow * Time.deltaTime;
                    moveScript.runSpeed -= extraSpeedMutant * Time.deltaTime;
                    moveScript.jumpSpeed -= extraSpeedMutant * Time.deltaTime;
                    if (Time.timeScale >= currentGameTime)
                    { 
                        recoverTime = false;
                        moveScript.runSpeed = 4.4f;
                        moveScript.jumpSpeed = 10f;
                        Invoke("ResetMutantSuperrr", 1f);
                    }
                }
                // BuffTimeToWeapons runs on every recovering frame. It can end recovery early once
                // the base machine gun interval climbs to 0.11.
                BuffTimeToWeapons();
            }

            // elapsedSlow counts from the start of the super. After ResetSuperValueTime seconds,
            // the highlight goes and recovery begins, even if slowing has not yet reached 0.75.
            if (checkSuperTime)
            {
                elapsedSlow += Time.deltaTime;
                if(elapsedSlow >= ResetSuperValueTime)
                {
                    highScript.highlighted = false;
                    recoverTime = true;
                    checkSuperTime = false;
                }
            }
        }
        // The lockout counter keeps its overshoot through the modulo. checkResetGrenades drops in
        // the same step, and SpawnGrenade zeroes the counter before the next throw anyway.
        if (checkResetGrenades)
        {
            elapsedResetGrenades += Time.deltaTime;

            if (elapsedResetGrenades >= timeResetGrenades)
            {
                elapsedResetGrenades %= timeResetGrenades;
                checkResetGrenades = false;
            }
        }
        CharacterModelRotations();

        if (!OnResetState)
        {
            // A grenade needs Yrotation 0 or 1, a finished model turn and no transition lock.
            // throwGrenade keeps a second coroutine from starting while one is running.
            if (moveScript.Yrotation == 0 || moveScript.Yrotation == 1)
            {
                if (yRotComplete && !transitionUpDownAnim)
                {

                    if (player.GetButtonDown("Bomb") && currentBombs > 0)
                    {
                        if (!throwGrenade)
                        {
                            // Only the bomb count is checked before the coroutine starts. Its own
                            // guards may still exit without spending a bomb.
                            StartCoroutine("SpawnGrenade");
                        }
                    }
                }
            }
        }

        // This also runs in the reset state, because each weapon branch clears its own flags
        // there.
        WeaponsControl();
        if (OnResetState)
        {
            ResetCharStats();
        }

        // The spawn point follows the crouch guide only when crouching on the ground. In the air
        // or standing, it uses the upright guide.
        if (moveScript.buffCrouch && moveScript.ControllerGrounded)
        {
            grenadeSpawnPoint.transform.position = grenadeGuideCrouch.position;
        }
        else
        {
            grenadeSpawnPoint.transform.position = grenadeGuideUp.position;
        }

    }
    /// <summary>
    /// Lowers only one level's entry per weapon: base machine gun level 1, chaser level 2, spread
    /// level 1, shotgun level 0 and super machine gun level 3. Weapons at any other level keep
    /// their normal intervals. For example, wpnTimers[0] of 0.05 over one scaled second takes 0.1
    /// down to 0.05.
    /// </summary>
    void NerfTimeToWeapons()
    {
        timeToNextShootBaseMg[1] -= wpnTimers[0] * Time.deltaTime;
        timeToNextShootChaser[2] -= wpnTimers[1] * Time.deltaTime;
        timeToNextShootSpread[1] -= wpnTimers[2] * Time.deltaTime;
        timeToNextShootShotgun[0] -= wpnTimers[3] * Time.deltaTime;
        timeToNextShootSuperMg[3] -= wpnTimers[4] * Time.deltaTime;
    }
    /// <summary>
    /// Mirrors NerfTimeToWeapons, raising the same entries at the same rates. If the base machine
    /// gun entry has reached 0.11 while recovering, recovery ends at once, every entry and both
    /// speeds are written back to fixed values, and ResetMutantSuperrr is scheduled.
    /// </summary>
    void BuffTimeToWeapons()
    {
        if(timeToNextShootBaseMg[1] >= 0.11f)
        {
            if (recoverTime)
            {
                recoverTime = false;
                moveScript.runSpeed = 4.4f;
                moveScript.jumpSpeed = 10f;
                timeToNextShootBaseMg[1] = 0.1f;
                timeToNextShootChaser[2] = 0.15f;
                timeToNextShootSpread[1] = 0.3f;
                timeToNextShootShotgun[0] = 0.65f;
                timeToNextShootSuperMg[3] = 0.1f;
                Invoke("ResetMutantSuperrr", 1f);
            }
        }


        timeToNextShootBaseMg[1] += wpnTimers[0] * Time.deltaTime;
        timeToNextShootChaser[2] += wpnTimers[1] * Time.deltaTime;
        timeToNextShootSpread[1] += wpnTimers[2] * Time.deltaTime;
        timeToNextShootShotgun[0] += wpnTimers[3] * Time.deltaTime;
        timeToNextShootSuperMg[3] += wpnTimers[4] * Time.deltaTime;
    }
    /// <summary>
    /// Final clean-up of the super. It clears startSuper so the next Bomb press can start another,
    /// and writes the same fixed intervals and speeds as BuffTimeToWeapons, whatever the ramps left
    /// behind.
    /// </summary>
    void ResetMutantSuperrr()
    {
        startSuper = false;
        timeToNextShootBaseMg[1] = 0.1f;
        timeToNextShootChaser[2] = 0.15f;
        timeToNextShootSpread[1] = 0.3f;
        timeToNextShootShotgun[0] = 0.65f;
        timeToNextShootSuperMg[3] = 0.1f;
        moveScript.runSpeed = 4.4f;
        moveScript.jumpSpeed = 10f;
    }
    /// <summary>
    /// Refill for slot A. GasReset stays true during the one-second wait, and the pool is then set,
    /// not added to, a fifth of the level's maximum; a maximum of 50 gives 10.
    /// </summary>
    IEnumerator RecoveryGas()
    {
        GasReset = true;
        gasFlameFx.SetActive(true);
        GasResetSound.Play();
        yield return new WaitForSeconds(1f);      
        FlameShotCurrentGas = (FlameShotMaxGas[FlameshotLevel] / 5);
        GasReset = false;
    }
    /// <summary>
    /// Slot B version of RecoveryGas, with its own flag and pool. Both coroutines share gasFlameFx
    /// and GasResetSound.
    /// </summary>
    IEnumerator RecoveryGasBSlot()
    {
        GasResetBSlot = true;
        gasFlameFx.SetActive(true);
        GasResetSound.Play();
        yield return new WaitForSeconds(1f);
        FlameShotCuurentGasBSlot = (FlameShotMaxGas[FlameshotLevel] / 5);
        GasResetBSlot = false;
    }

    /// <summary>
    /// Blinks slot A's fill bar in seven steps colorTimer seconds apart, alternating black and
    /// yellow and ending black. With colorTimer 0.1 the blink lasts 0.7 seconds. WeaponsControl
    /// paints the bar yellow before starting it.
    /// </summary>
    IEnumerator ChangeFillSliderColorOnRefill()
    {
        yield return new WaitForSeconds(colorTimer);
        fillSliderA.GetComponent<Image>().color = fillBlack;
        yield return new WaitForSeconds(colorTimer);
        fillSliderA.GetComponent<Image>().color = fillYellow;
        yield return new WaitForSeconds(colorTimer);
        fillSliderA.GetComponent<Image>().color = fillBlack;
        yield return new WaitForSeconds(colorTimer);
        fillSliderA.GetComponent<Image>().color = fillYellow;
        yield return new WaitForSeconds(colorTimer);
        fillSliderA.GetComponent<Image>().color = fillBlack;
        yield return new WaitForSeconds(colorTimer);
        fillSliderA.GetComponent<Image>().color = fillYellow;
        yield return new WaitForSeconds(colorTimer);
        fillSliderA.GetComponent<Image>().color = fillBlack;
    }
    /// <summary>
    /// Slot B version of the blink. WeaponsControl starts it when the B pool empties while B is the
    /// active slot.
    /// </summary>
    IEnumerator ChangeFillSliderColorOnRefillB()
    {
        yield return new WaitForSeconds(colorTimer);
        fillSliderB.GetComponent<Image>().color = fillBlack;
        yield return new WaitForSeconds(colorTimer);
        fillSliderB.GetComponent<Image>().color = fillYellow;
        yield return new WaitForSeconds(colorTimer);
        fillSliderB.GetComponent<Image>().color = fillBlack;
        yield return new WaitForSeconds(colorTimer);
        fillSliderB.GetComponent<Image>().color = fillYellow;
        yield return new WaitForSeconds(colorTimer);
        fillSliderB.GetComponent<Image>().color = fillBlack;
        yield return new WaitForSeconds(colorTimer);
        fillSliderB.GetComponent<Image>().color = fillYellow;
        yield return new WaitForSeconds(colorTimer);
        fillSliderB.GetComponent<Image>().color = fillBlack;
    }
    /// <summary>
    /// Gas bookkeeping and grenade interruption run first, whatever weapon is selected. The firing
    /// branches run only when no grenade is being thrown or locked out. Each branch reads Shoot,
    /// fires when canShoot, yRotComplete and its guards allow, and counts its own elapsed timer to
    /// re-arm canShoot.
    /// </summary>
    private void WeaponsControl()
    {
        // The blink and the hiding of gasFlameFx happen once per emptying. After that, gasFlameFx
        // stays inactive until a refill switches it back on, so the guard fails on later frames.
        if (FlameShotCurrentGas <= 0)
        {
            if (!GasReset && gasFlameFx.activeInHierarchy && !usingBSlot)
            {
                if (fillSliderA != null)
                {
                    fillSliderA.GetComponent<Image>().color = fillYellow;
                    StartCoroutine("ChangeFillSliderColorOnRefill");
                }
                gasFlameFx.SetActive(false);
            }
            // With RecoveryGasTime 2, RecoveryGas starts two seconds after the pool empties, and
            // the modulo keeps the overshoot. The pool stays empty through the coroutine's
            // one-second wait, so this counter keeps running during that wait as well.
            elapsedFlame += Time.deltaTime;
            if(elapsedFlame >= RecoveryGasTime)
            {
                elapsedFlame %= RecoveryGasTime;
                StartCoroutine("RecoveryGas");
            }
        }
        if (FlameShotCuurentGasBSlot <= 0)
        {
            if (!GasResetBSlot && gasFlameFx.activeInHierarchy && usingBSlot)
            {
                if (fillSliderB != null)
                {
                    fillSliderB.GetComponent<Image>().color = fillYellow;
                    StartCoroutine("ChangeFillSliderColorOnRefillB");
                }
                gasFlameFx.SetActive(false);
            }
            elapsedFlameBSlot += Time.deltaTime;
            if (elapsedFlameBSlot >= RecoveryGasTimeBSlot)
            {
                elapsedFlameBSlot %= RecoveryGasTimeBSlot;
                StartCoroutine("RecoveryGasBSlot");
            }
        }
        // A throw cuts the flame off at once. This clears this player's fire-damage sound flag,
        // the fire light and the damage script's shooting flag, so the flame cannot keep running
        // under the throw.
        if (throwGrenade && currentWeapon == 3)
        {
            soundScript.StopCoroutine("FlameshotSound");
            pressingShootButtonFlame = false;
            FlameShotFire.Stop();
            soundScript.FlameshotSoundEnd();
            MasterAudio.AudioResources.FireDamaging[moveScript.playerId] = false;
            MasterAudio.AudioResources.StopFireDamage();
            FireLight.SetActive(false);
            flameshotDamageScript.isShooting = false;
        }
        // The same cut-off for the laser, with a zero disable delay. LaserStartedShoot is cleared
        // so that the next press enables the laser from scratch.
        if(throwGrenade && currentWeapon == 1)
        {
            laserScript.DisableLaserCaller(0f);
            LaserSettings.LaserIsShooting = false;
            soundScript.StopCoroutine("LaserSound");
            soundScript.LaserSoundEnd();
            moveScript.Shooting = false;
            LaserStartedShoot = false;
        }
        if (!throwGrenade && !checkResetGrenades)
        {
            if (currentWeapon == 0)
            {
                // The animator is fed last frame's animMachineBase before input is read, so the
                // animation trails the press by one frame.
                anim.SetBool("mgShoot", animMachineBase);
                anim.SetBool("MgPos", animMachineBase);
                anim.SetInteger("WeaponLevel", BaseMgLevel);

                if (!OnResetState)
                {
                    // Only the first shot needs the button press and canShoot together. After
                    // that, the timer below re-arms canShoot while the button is held, giving one
                    // shot per interval.
                    if (canShoot && player.GetButton("Shoot") && yRotComplete)
                    {
                        firstShootDelay = true;
                        moveScript.Shooting = true;
                        animMachineBase = true;
                        canShoot = false;
                        ShootBaseMachineGun();
                    }
                    // On release the timer keeps its remainder and canShoot stays false. A quick
                    // re-press still waits out the rest of the interval.
                    if (animMachineBase && !player.GetButton("Shoot"))
                    {
                        animMachineBase = false;
                        moveScript.Shooting = false;
                        firstShootDelay = false;
                        elapsedBaseMg %= timeToNextShootBaseMg[BaseMgLevel];
                    }
                    if (!canShoot)
                    {
                        // With an interval of 0.1, an accumulated 0.12 leaves 0.02, so the next
                        // shot is due after another 0.08 seconds.
                        elapsedBaseMg += Time.deltaTime;
                        if (elapsedBaseMg >= timeToNextShootBaseMg[BaseMgLevel])
                        {
                            elapsedBaseMg %= timeToNextShootBaseMg[BaseMgLevel];
                            canShoot = true;

                        }
                    }
                }
                if (OnResetState)
                {
                    animMachineBase = false;
                    moveScript.Shooting = false;
                    firstShootDelay = false;
                    elapsedBaseMg = 0f;
                }
            }
            if(currentWeapon == 1)
            {
                // The laser ignores yRotComplete and the interval lists, but it still needs
                // canShoot. ResetWeaponTimers clears canShoot, and ResetLaserTime restores it 0.1
                // seconds later.
                LaserSettings.LaserLevel = LasergunLevel;
                if (!OnResetState && canShoot && !throwGrenade)
                {
                    if (player.GetButton("Shoot") && !resetLaserOnce)
                    { 
                        
                        // EnableLaser and the laser sound start once per press. UpdateLaser then
                        // runs on every frame the button is held.
                        if (!LaserStartedShoot)
                        {
                            laserScript.EnableLaser();
                            soundScript.StartCoroutine("LaserSound");
                            moveScript.Shooting = true;
                            LaserStartedShoot = true;
                        }
                        if(LaserStartedShoot)
                        {
                            LaserSettings.LaserIsShooting = true;
                            laserScript.UpdateLaser();
                        }
                    }
                    // Release disables the laser after laserScript.disableDelay. The grenade and
                    // reset paths pass zero instead.
                    if (player.GetButtonUp("Shoot") && LaserStartedShoot)
                    {
                        LaserSettings.LaserIsShooting = false;
                        soundScript.StopCoroutine("LaserSound");
                        laserScript.DisableLaserCaller(laserScript.disableDelay);
                        soundScript.LaserSoundEnd();
                        moveScript.Shooting = false;
                        LaserStartedShoot = false;
                    }
                }
                if (OnResetState)
                {
                    // resetLaserOnce makes this clean-up run once per reset, and it also keeps the
                    // laser from restarting afterwards.
                    if (!resetLaserOnce)
                    {
                        laserScript.DisableLaserCaller(0f);
                        resetLaserOnce = true;
                        LaserSettings.LaserIsShooting = false;
                        soundScript.StopCoroutine("LaserSound");
                        soundScript.LaserSoundEnd();
                        MasterAudio.AudioResources.LaserDamaging[moveScript.playerId] = false;
                        MasterAudio.AudioResources.StopBigLaserSound();
                        moveScript.Shooting = false;
                        LaserStartedShoot = false;
                    }
                }


            }
            if (currentWeapon == 2)
            {
                anim.SetBool("PressingShoot", pressingShootButtonChaser);
                anim.SetInteger("WeaponLevel", ChaserLevel);
                // Iterates backwards, so RemoveAt never shifts entries that have not been visited
                // yet.
                for (int i = enemies.Count - 1; i >= 0; i--)
                {
                    if (!enemies[i].gameObject.activeInHierarchy)
                    {
                        enemies.RemoveAt(i);
                    }
                }
                if (!OnResetState)
                {
                    // The animator reads pressingShootButtonChaser on the next frame. Releasing
                    // the button also clears firstShootDelay.
                    if (player.GetButton("Shoot"))
                    {
                        pressingShootButtonChaser = true;
                    }
                    else
                    {
                        pressingShootButtonChaser = false;
                        firstShootDelay = false;
                    }

                    if (canShoot && player.GetButton("Shoot") && yRotComplete)
                    {
                        firstShootDelay = true;
                        moveScript.Shooting = true;
                        canShoot = false;
                        ShootEnemyChaser();
                    }

                    // Unlike the machine gun, the chaser clears moveScript.Shooting when the
                    // interval ends. Shooting therefore pulses once per shot while the button is
                    // held.
                    if (!canShoot)
                    {
                        elapsedChaser += Time.deltaTime;
                        if (elapsedChaser >= timeToNextShootChaser[ChaserLevel])
                        {
                            elapsedChaser %= timeToNextShootChaser[ChaserLevel];
                            canShoot = true;
                            moveScript.Shooting = false;
                        }
                    }
                }
                if (OnResetState)
                {
                    pressingShootButtonChaser = false;
                    firstShootDelay = false;
                    moveScript.Shooting = false;
                    elapsedChaser = 0f;
                }
            }
            if (currentWeapon == 3)
            {
                // The damage script follows the previous frame's pressing flag, because the flag
                // is updated further down.
                flameshotDamageScript.isShooting = pressingShootButtonFlame;

                if (!OnResetState)
                {
                    // Only the active slot can fire. The first frame of a press starts the fire
                    // effect and sound, and later frames drain gas at GasDecreaseOnUse per second;
                    // 40 gas draining at 20 per second lasts two seconds.
                    if (!usingBSlot && player.GetButton("Shoot") && FlameShotCurrentGas > 0 && !throwGrenade)
                    {
                        if (!pressingShootButtonFlame)
                        {
                            pressingShootButtonFlame = true;
                            FlameShotFire.Play();
                            soundScript.StartCoroutine("FlameshotSound");
                            moveScript.Shooting = true;
                        }
                        if (FlameShotCurrentGas > 0 && pressingShootButtonFlame)
                        {
                            FlameShotCurrentGas -= GasDecreaseOnUse * Time.deltaTime;
                            elapsedTimeToFireLight += Time.deltaTime;
                            // The light waits for timeToFireLightOn seconds of continuous firing.
                            // The counter is zeroed only when firing stops below.
                            if(elapsedTimeToFireLight >= timeToFireLightOn)
                            {
                                FireLight.SetActive(true);
                            }
                        }
                    }
                    if (usingBSlot && player.GetButton("Shoot") && FlameShotCuurentGasBSlot > 0 && !throwGrenade)
                    {
                        if (!pressingShootButtonFlame)
                        {
                            pressingShootButtonFlame = true;
                            FlameShotFire.Play();
                            soundScript.StartCoroutine("FlameshotSound");
                            moveScript.Shooting = true;
                        }
                        if (FlameShotCuurentGasBSlot > 0 && pressingShootButtonFlame)
                        {
                            FlameShotCuurentGasBSlot -= GasDecreaseOnUse * Time.deltaTime;
                            elapsedTimeToFireLight += Time.deltaTime;
                            if (elapsedTimeToFireLight >= timeToFireLightOn)
                            {
                                FireLight.SetActive(true);
                            }
                        }
                    }
                    // Firing stops when the button is released or the active pool runs dry.
                    // Zeroing elapsedTimeToFireLight makes the light wait again on the next press.
                    if ((!player.GetButton("Shoot") && pressingShootButtonFlame) || (FlameShotCurrentGas <= 0 && pressingShootButtonFlame && !usingBSlot) || (FlameShotCuurentGasBSlot <= 0 && pressingShootButtonFlame && usingBSlot))
                    {
                        soundScript.StopCoroutine("FlameshotSound");
                        pressingShootButtonFlame = false;
                        FlameShotFire.Stop();
                        soundScript.FlameshotSoundEnd();
                        MasterAudio.AudioResources.FireDamaging[moveScript.playerId] = false;
                        MasterAudio.AudioResources.StopFireDamage();
                        elapsedTimeToFireLight = 0f;
                        FireLight.SetActive(false);
                    }
                }
                if(OnResetState)
                {
                    soundScript.StopCoroutine("FlameshotSound");
                    pressingShootButtonFlame = false;
                    FlameShotFire.Stop();
                    soundScript.FlameshotSoundEnd();
                    MasterAudio.AudioResources.FireDamaging[moveScript.playerId] = false;
                    MasterAudio.AudioResources.StopFireDamage();
                    moveScript.Shooting = false;
                }
                // While not firing, this player's entry in the shared FireDamaging array is
                // cleared, and the fire-damage sound stopped. Only player ids 0 and 1 are handled
                // here.
                if(!pressingShootButtonFlame)
                {
                    if (moveScript.playerId == 0 && MasterAudio.AudioResources.FireDamaging[0])
                     {
                         MasterAudio.AudioResources.FireDamaging[0] = false;
                         MasterAudio.AudioResources.StopFireDamage();
                     }
                    if (moveScript.playerId == 1 && MasterAudio.AudioResources.FireDamaging[1])
                    {
                        MasterAudio.AudioResources.FireDamaging[1] = false;
                        MasterAudio.AudioResources.StopFireDamage();
                    }
                }
            }
            if (currentWeapon == 4)
            {
                // Uses the same press, fire and re-arm pattern as the chaser, driven by
                // SpreadLevel and its interval list.
                anim.SetBool("PressingShoot", pressingShootButtonSpread);
                anim.SetInteger("WeaponLevel", SpreadLevel);
                if (!OnResetState)
                {
                    if (player.GetButton("Shoot"))
                    {
                        pressingShootButtonSpread = true;
                    }
                    else
                    {
                        pressingShootButtonSpread = false;
                        firstShootDelay = false;
                    }
                    if (canShoot && player.GetButton("Shoot") && yRotComplete)
                    {
                        firstShootDelay = true;
                        moveScript.Shooting = true;
                        canShoot = false;
                        ShootSpreadShoot();
                    }

                    if (!canShoot)
                    {
                        elapsedSpread += Time.deltaTime;
                        if (elapsedSpread >= timeToNextShootSpread[SpreadLevel])
                        {
                            elapsedSpread %= timeToNextShootSpread[SpreadLevel];
                            canShoot = true;
                            moveScript.Shooting = false;
                        }
                    }
                }
                if (OnResetState)
                {
                    pressingShootButtonSpread = false;
                    firstShootDelay = false;
                    moveScript.Shooting = false;
                    elapsedSpread = 0f;
                }
            }
            if (currentWeapon == 5)
            {
                // Uses the same pattern again with ShotgunLevel. ShootShotgun can shorten the wait
                // by presetting elapsedShotgun when a shot is refused.
                anim.SetBool("PressingShoot", pressingShootButtonShotgun);
                anim.SetInteger("WeaponLevel", ShotgunLevel);
                if (!OnResetState)
                {
                    if (player.GetButton("Shoot"))
                    {
                        pressingShootButtonShotgun = true;
                    }
                    else
                    {
                        pressingShootButtonShotgun = false;
                        firstShootDelay = false;
                    }

                    if (canShoot && player.GetButton("Shoot") && yRotComplete)
                    {
                        firstShootDelay = true;
                        moveScript.Shooting = true;
                        canShoot = false;
                        ShootShotgun();
                    }

                    if (!canShoot)
                    {
                        elapsedShotgun += Time.deltaTime;
                        if (elapsedShotgun >= timeToNextShootShotgun[ShotgunLevel])
                        {
                            elapsedShotgun %= timeToNextShootShotgun[ShotgunLevel];
                            canShoot = true;
                            moveScript.Shooting = false;
                        }
                    }
                }
                if (OnResetState)
                {
                    pressingShootButtonShotgun = false;
                    firstShootDelay = false;
                    moveScript.Shooting = false;
                    elapsedShotgun = 0f;
                }
            }
            if (currentWeapon == 6)
            {
                // Uses the same pattern with RocketLevel. A refused shot in ShootRocketLauncher
                // presets elapsedRocket to 0.4.
                anim.SetBool("PressingShoot", pressingShootButtonRocket);
                anim.SetInteger("WeaponLevel", RocketLevel);
                if (!OnResetState)
                {
                    if (player.GetButton("Shoot"))
                    {
                        pressingShootButtonRocket = true;
                    }
                    else
                    {
                        pressingShootButtonRocket = false;
                        firstShootDelay = false;
                    }

                    if (canShoot && player.GetButton("Shoot") && yRotComplete)
                    {
                        firstShootDelay = true;
                        moveScript.Shooting = true;
                        canShoot = false;
                        ShootRocketLauncher();
                    }

                    if (!canShoot)
                    {
                        elapsedRocket += Time.deltaTime;
                        if (elapsedRocket >= timeToNextShootRocket[RocketLevel])
                        {
                            elapsedRocket %= timeToNextShootRocket[RocketLevel];
                            canShoot = true;
                            moveScript.Shooting = false;
                        }
                    }
                }
                if (OnResetState)
                {
                    pressingShootButtonRocket = false;
                    firstShootDelay = false;
                    elapsedRocket = 0f;
                    moveScript.Shooting = false;
                }
            }
            if (currentWeapon == 7)
            {
                // This branch has no yRotComplete check of its own; ShootSuperMachineGun checks it
                // instead. Releasing Shoot re-arms canShoot at once, so a fresh press fires
                // without waiting out the rest of the interval, unlike weapon 0.
                anim.SetBool("mgShoot", animMachineBase);
                anim.SetBool("MgPos", animMachineBase);
                anim.SetInteger("WeaponLevel", SuperMgLevel);

                if (!OnResetState)
                {
                    if (canShoot && player.GetButton("Shoot"))
                    {
                        firstShootDelay = true;
                        moveScript.Shooting = true;
                        animMachineBase = true;
                        canShoot = false;
                        ShootSuperMachineGun();
                    }
                    if (animMachineBase && !player.GetButton("Shoot"))
                    {
                        animMachineBase = false;
                        moveScript.Shooting = false;
                        firstShootDelay = false;
                        elapsedSuperMg %= timeToNextShootSuperMg[SuperMgLevel];
                        canShoot = true;
                    }
                    if (!canShoot)
                    {
                        elapsedSuperMg += Time.deltaTime;
                        if (elapsedSuperMg >= timeToNextShootSuperMg[SuperMgLevel])
                        {
                            elapsedSuperMg %= timeToNextShootSuperMg[SuperMgLevel];
                            canShoot = true;

                        }
                    }
                }
                if (OnResetState)
                {
                    animMachineBase = false;
                    moveScript.Shooting = false;
                    firstShootDelay = false;
                    elapsedSuperMg = 0f;
                }
            }
        }

    }
    /// <summary>
    /// Tracks aiming up through the vertical axis, starts the transition lock when the player
    /// presses down in the air after aiming up, and derives yRotComplete from the model's rotation.
    /// An axis value of exactly 0.2 neither advances nor resets the hold timer.
    /// </summary>
    private void CharacterModelRotations()
    {
        if (!buffedUp)
        {
            if (player.GetAxisRaw("MoveVertical") > 0.2f)
            {
                elapsedUp += Time.deltaTime;

                if (elapsedUp >= 0.1f)
                {
                    buffedUp = true;
                }
            }
            if (player.GetAxisRaw("MoveVertical") < 0.2f && elapsedUp > 0)
            {
                elapsedUp = 0f;
            }
        }
        if (buffedUp)
        {
            if (moveScript.ControllerGrounded && player.GetAxisRaw("MoveVertical") < 0.2f)
            {
                buffedUp = false;
            }
            if (!moveScript.ControllerGrounded && player.GetAxisRaw("MoveVertical") < -0.2f)
            {
                transitionUpDownAnim = true;
            }
        }
        // The lock ends in three ways. Landing clears it at once, a modelYrotation of 1 clears it
        // after 0.2 seconds, and during a falling stage it clears 0.2 seconds after the stick
        // leaves the down position. These Invoke calls repeat on every frame their condition
        // holds, and all queued calls perform the same reset.
        if (transitionUpDownAnim)
        {
            if (moveScript.ControllerGrounded)
            {
                Invoke("ResetTransitionUpDownPunish", 0f);
            }
            if (modelYrotation == 1)
            {
                Invoke("ResetTransitionUpDownPunish", 0.2f);
            }
            if (moveScript.fallingStage)
            {
                print("im fallin stage");
                if (player.GetAxisRaw("MoveVertical") > -0.2f)
                {
                    Invoke("ResetTransitionUpDownPunish", 0.2f);
                }
            }

        }


        // rotation.y is a quaternion component, not an angle. Only the two narrow bands and the
        // exact value 1 count as a finished turn.
        modelYrotation = characterModel.transform.rotation.y;
        if ((modelYrotation < -0.7f && modelYrotation > -0.71f) || (modelYrotation > 0.7f && modelYrotation < 0.71f) || modelYrotation == 1)
        {
            yRotComplete = true;
        }
        else
        {
            yRotComplete = false;
        }
    }
    /// <summary>
    /// Shows only the chosen model and resets the machine gun animation flags. An index outside
    /// allWeapons throws ArgumentOutOfRangeException, and by then every model has already been
    /// hidden.
    /// </summary>
    public void StartGetWeapon(int numberOfWeapon)
    {
        foreach (GameObject t in allWeapons)
        {
            t.SetActive(false);
        }
        animMachineBase = false;
        singleShotAnim = false;
        allWeapons[numberOfWeapon].SetActive(true);
    }

    public void ResetCharStats()
    {

    }

    /// <summary>
    /// The guards come first. The player must face the side Yrotation reports, unless the vertical
    /// axis is at or above 0.2; the model turn must be finished; there must be no transition lock;
    /// and for a BioMutant player no super may already be running. An exit here spends no bomb. For
    /// a BioMutant player the throw also starts the time-slow super, and Update drives it from
    /// there.
    /// </summary>
    private IEnumerator SpawnGrenade()
    {
        if ((!moveScript.lookLeft && moveScript.Yrotation != 0 && player.GetAxisRaw("MoveVertical") < 0.2f) || (moveScript.lookLeft && moveScript.Yrotation != 1 && player.GetAxisRaw("MoveVertical") < 0.2f))
        {
            yield break;
        }
        if (!yRotComplete)
        {
            yield break;
        }
        if (transitionUpDownAnim)
        {
            yield break;
        }
        if(playerBioMutant && startSuper)
        {
            yield break;
        }
        if (playerBioMutant)
        {
            if (!SettingsGamemanagger.Instance.turboMode)
            {
                currentGameTime = 1f;
            }
            if (SettingsGamemanagger.Instance.turboMode)
            {
                currentGameTime = 1.2f;
            }
            startSuper = true;
            elapsedSlow = 0f;
            slow = true;
            checkSuperTime = true;
            muntatSuperSound.Play();
            // The clock and warp placement differ only by camera layout. Back-camera levels add 90
            // degrees of y to the clock's rotation and stretch the warp further along z.
            if (!moveScript.backCamLevel)
            {
                clockImg.transform.localPosition = new Vector3(0.03f, 2.62f, 0.093f);
                clockImg.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
                timeWarp.gameObject.transform.localScale = new Vector3(256.7394f, 256.7394f, 5.134789f);
            }
            if (moveScript.backCamLevel)
            {
                clockImg.transform.localPosition = new Vector3(0.03f, 2.62f, 0f);
                clockImg.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 90));
                timeWarp.gameObject.transform.localScale = new Vector3(256.7394f, 256.7394f, 15f);
            }
            timeWarp.Play();
            imgOn = true;
            highScript.highlighted = true;
        }
        // The bomb is spent and the count shown here, before the wait, even if ShotGrenade never
        // spawns a grenade later.
        moveScript.onGrenadeAnimation = true;
        anim.SetTrigger("grenade");
        elapsedResetGrenades = 0f;
        checkResetGrenades = true;
        throwGrenade = true;
        currentBombs--;
        dataScript.UpdateBombs(currentBombs);
        moveScript.Shooting = true;
        moveScript.throwGrenade = true;
        // WaitForSeconds uses scaled time, so during the slowed super this wait lasts longer in
        // real time.
        yield return new WaitForSeconds(timeToNextGrenade * 2f);
        if (playerBioMutant)
        {
            if (!moveScript.backCamLevel)
            {
                // effectValue is the player's position across the camera's span, measured from its
                // limit. A camera at x 10 with maxXdistance 8 gives a limit of 2 and a span of 16,
                // so a player at x 6 gets 4 / 16 = 0.25.
                float totalDisZ = moveScript.cameraScript.maxXdistance * 2;
                float XguideMapRightLimit = moveScript.cameraScript.gameObject.transform.position.x - moveScript.cameraScript.maxXdistance;
                distanceToA = Mathf.Abs(XguideMapRightLimit - transform.position.x);
                effectValue = distanceToA / totalDisZ;
                CameraPlay.DropWater(effectValue, 0.5f, 1.5f, 2f);
                MasterAudio.AudioResources.PlayMutantSuper();
            }
            if (moveScript.backCamLevel)
            {
                // Back-camera version of the same ratio, measured along z using moveScript's z
                // limits instead of the camera's x distance.
                float totalDisZ = moveScript.XRightLimitZ * 2;
                float XguideMapRightLimit = moveScript.cameraScript.gameObject.transform.position.z - moveScript.XleftLimitZ;
                distanceToA = Mathf.Abs(XguideMapRightLimit - transform.position.z);
                effectValue = distanceToA / totalDisZ;
                CameraPlay.DropWater(effectValue, 0.5f, 1.5f, 2f);
                MasterAudio.AudioResources.PlayMutantSuper();
            }
        }
        if (playerBioMutant)
        {
            // The mutant throw holds throwGrenade, and with it the weapon lockout, for another
            // timeResetSuper seconds, unless Update's maxTimeThrowGrenade timeout drops it first.
            yield return new WaitForSeconds(timeResetSuper);
        }
        moveScript.Shooting = false;
        moveScript.throwGrenade = false;
        throwGrenade = false;
        // Only the mutant path clears onGrenadeAnimation here. Otherwise ShotGrenade clears it
        // when a grenade spawns.
        if (playerBioMutant)
        {
            imgOff = true;
            imgOn = false;
            moveScript.onGrenadeAnimation = false;
        }


    }
    void BaseMachineGunDelay()
    {
        firstShootDelay = true;
    }
    /// <summary>
    /// Fires the selected weapon's shot directly, bypassing canShoot and the timers. Weapons 0, 1,
    /// 3 and 7 are ignored here.
    /// </summary>
    void SpreadShootDelay()
    {
        firstShootDelay = true;
        if (currentWeapon == 2)
        {
            ShootEnemyChaser();
        }
        if (currentWeapon == 4)
        {
            ShootSpreadShoot();
        }
        if (currentWeapon == 5)
        {
            ShootShotgun();
        }
        if (currentWeapon == 6)
        {
            ShootRocketLauncher();
        }
    }
    /// <summary>
    /// Clears the transition lock together with the up-aim state. Aiming up must then be held for
    /// another 0.1 seconds before the lock can start again.
    /// </summary>
    void ResetTransitionUpDownPunish()
    {
        transitionUpDownAnim = false;
        elapsedUp = 0f;
        buffedUp = false;
    }
    /// <summary>
    /// Places a pooled grenade at the spawn point and gives it the player's facing and ownership.
    /// The same facing, turn and transition guards as SpawnGrenade are checked again at release
    /// time, and a failed guard leaves the fetched grenade inactive.
    /// </summary>
    public void ShotGrenade()
    {
        GameObject grenade1 = ObjectPooler.SharedInstance.GetPooledObject(grenadeTagToUse);
        if (grenade1 != null)
        {
            if ((!moveScript.lookLeft && moveScript.Yrotation != 0 && player.GetAxisRaw("MoveVertical") < 0.2f) || (moveScript.lookLeft && moveScript.Yrotation != 1 && player.GetAxisRaw("MoveVertical") < 0.2f))
            {
                return;
            }
            if (!yRotComplete)
            {
                return;
            }
            if (transitionUpDownAnim)
            {
                return;
            }
            grenade1.transform.position = grenadeSpawnPoint.transform.position;
            grenade1.transform.rotation = grenadeSpawnPoint.transform.rotation;
            Grenade gre = grenade1.GetComponent<Grenade>();
            gre.lookLeft = moveScript.lookLeft;
            gre.hitboxOwner = gameObject;
            grenade1.SetActive(true);
            moveScript.onGrenadeAnimation = false;
        }
    }
    // ----------------------------------------------------BASE MACHINE GUN-------------------------------------------------------------------
    void ShootBaseMachineGun()
    {
        // Each spawn point fetches its own pooled bullet. A null from the pool skips only that
        // point, but a failed guard returns and abandons the remaining points for this shot.
        foreach (Transform y in bulletSpawnPointsBaseMG)
        {
            // Back-camera levels use one tag at every level. Otherwise the tag follows
            // BaseMgLevel.
            if (!isBackCamLevel)
            {
                if (BaseMgLevel == 0)
                {
                    BaseMgtagToUse = bulletTagBaseMG;
                }
                if (BaseMgLevel == 1)
                {
                    BaseMgtagToUse = bulletTagBaseMGLvl2;
                }
                if (BaseMgLevel == 2)
                {
                    BaseMgtagToUse = bulletTagBaseMGLvl4;
                }
            }
            if (isBackCamLevel)
            {
                BaseMgtagToUse = bulletTagBaseMGBackCam;
            }

            GameObject butbftm = ObjectPooler.SharedInstance.GetPooledObject(BaseMgtagToUse);

            if (butbftm != null)
            {
                // These prints only report which shot condition failed. The checks that actually
                // stop the shot follow them.
                if (!moveScript.lookLeft && moveScript.Yrotation != 0 && player.GetAxisRaw("MoveVertical") < 0.2f)
                {
                    print("requisito 1 mal");
                }
                if (moveScript.lookLeft && moveScript.Yrotation != 1 && player.GetAxisRaw("MoveVertical") < 0.2f)
                {
                    print("requisito 2 mal");
                }
                if (!yRotComplete)
                {
                    print("requisito 3 mal");
                }
                if (transitionUpDownAnim)
                {
                    print("requisito 4 mal");
                }
                if ((!moveScript.lookLeft && moveScript.Yrotation != 0 && player.GetAxisRaw("MoveVertical") < 0.2f) || (moveScript.lookLeft && moveScript.Yrotation != 1 && player.GetAxisRaw("MoveVertical") < 0.2f))
                {
                    return;
                }

                if (!yRotComplete)
                {
                    return;
                }
                if (transitionUpDownAnim)
                {
                    return;
                }
                butbftm.transform.position = y.transform.position;
                butbftm.transform.rotation = y.transform.rotation;
                butbftm.SetActive(true);
                BaseMgBullet basMG = butbftm.GetComponent<BaseMgBullet>();
                basMG.hitboxOwner = gameObject;
                // myZSpawnPos records the depth the bullet started at. Back-camera levels add
                // mgBulletZplus to it.
                if (!isBackCamLevel)
                {
                    basMG.myZSpawnPos = transform.position.z;
                }
                if (isBackCamLevel)
                {
                    basMG.myZSpawnPos = transform.position.z + mgBulletZplus;
                }
                // Sound and muzzle flash play once per bullet spawned, so several spawn points
                // trigger them several times in one shot.
                soundScript.BaseMachineGunShot(BaseMgLevel);
                baseMachineGunMuffle.Play();
            }
        }
    }

    // -------------------------------ENEMY CHASER----------------------------------------
    void ShootEnemyChaser()
    {
        foreach (Transform y in bulletSpawnPointsChaser)
        {
            if (ChaserLevel == 0)
            {
                ChaserTagToUse = bulletTagChaserLvl3;
            }
            if (ChaserLevel > 0)
            {
                ChaserTagToUse = bulletTagChaserLvl4;
            }

            GameObject enemich = ObjectPooler.SharedInstance.GetPooledObject(ChaserTagToUse);

            if (enemich != null)
            {
                if ((!moveScript.lookLeft && moveScript.Yrotation != 0 && player.GetAxisRaw("MoveVertical") < 0.2f) || (moveScript.lookLeft && moveScript.Yrotation != 1 && player.GetAxisRaw("MoveVertical") < 0.2f))
                {
                    // Setting the timer to 0.15 on a refused shot brings the re-arm forward. With
                    // an interval of 0.3, only 0.15 seconds remain.
                    elapsedChaser = 0.15f;
                    return;
                }

                if (!yRotComplete)
                {
                    elapsedChaser = 0.15f;
                    return;
                }
                if (transitionUpDownAnim)
                {
                    return;
                }
                // Finds the nearest enemy by squared distance, which ranks targets the same as
                // true distance without a square root. An empty list leaves bestTarget null, and
                // the bullet gets no target.
                bestTarget = null;
                float closestDistanceSqr = Mathf.Infinity;
                Vector3 currentPos = transform.position;
                foreach (Transform t in enemies)
                {
                    Vector3 directionToTarget = t.position - currentPos;
                    float dSqrToTarget = directionToTarget.sqrMagnitude;
                    if (dSqrToTarget < closestDistanceSqr)
                    {
                        closestDistanceSqr = dSqrToTarget;
                        bestTarget = t;
                    }
                }

                anim.SetTrigger("ChaserShoot");
                enemich.transform.position = y.transform.position;
                enemich.transform.rotation = y.transform.rotation;
                enemich.SetActive(true);
                ChaserBullet chooback = enemich.GetComponent<ChaserBullet>();
                chooback.hitboxOwner = gameObject;
                if (bestTarget == null)
                {
                    chooback.enemyTarget = null;
                }
                if (bestTarget != null)
                {
                    chooback.enemyTarget = bestTarget;
                }
                if (!isBackCamLevel)
                {
                    chooback.myZSpawnPos = transform.position.z;
                }
                if (isBackCamLevel)
                {
                    chooback.myZSpawnPos = transform.position.z + mgBulletZplus;
                }
                soundScript.EnemyChaserShot(ChaserLevel);
                ChaserGunMuffle.Play();
            }
        }
    }
    void ShootSuperMachineGun()
    {
        foreach (Transform y in bulletSpawnPointsSuperMG)
        {
            if (SuperMgLevel == 0)
            {
                SuperMgTagToUse = bulletTagSuperMG;
            }
            if (SuperMgLevel == 1)
            {
                SuperMgTagToUse = bulletTagSuperMGLvl2;
            }
            if (SuperMgLevel == 2)
            {
                SuperMgTagToUse = bulletTagSuperMGLvl3;
            }
            if (SuperMgLevel == 3)
            {
                SuperMgTagToUse = bulletTagSuperMGLvl4;
            }

            // Guards are checked only after the pool returns a bullet. An exhausted pool therefore
            // skips points silently instead of returning.
            GameObject butbftm = ObjectPooler.SharedInstance.GetPooledObject(SuperMgTagToUse);

            if (butbftm != null)
            {
                if ((!moveScript.lookLeft && moveScript.Yrotation != 0 && player.GetAxisRaw("MoveVertical") < 0.2f) || (moveScript.lookLeft && moveScript.Yrotation != 1 && player.GetAxisRaw("MoveVertical") < 0.2f))
                {
                    return;
                }

                if (!yRotComplete)
                {
                    return;
                }
                if (transitionUpDownAnim)
                {
                    return;
                }
                butbftm.transform.position = y.transform.position;
                butbftm.transform.rotation = y.transform.rotation;
                butbftm.SetActive(true);
                BaseMgBullet basMG = butbftm.GetComponent<BaseMgBullet>();
                basMG.hitboxOwner = gameObject;

                if (!isBackCamLevel)
                {
                    basMG.myZSpawnPos = transform.position.z;
                }
                if (isBackCamLevel)
                {
                    basMG.myZSpawnPos = transform.position.z + mgBulletZplus;
                }

                soundScript.SuperMachineGunShot(SuperMgLevel);

                // The muzzle effect follows the current level directly for levels 0 to 3. Start,
                // by contrast, chooses SuperMgMuffleToUse by level band.
                if(SuperMgLevel == 0)
                {
                    SuperMachineGunMuffle[0].Play();
                }
                if (SuperMgLevel == 1)
                {
                    SuperMachineGunMuffle[1].Play();
                }
                if (SuperMgLevel == 2)
                {
                    SuperMachineGunMuffle[2].Play();
                }
                if (SuperMgLevel == 3)
                {
                    SuperMachineGunMuffle[3].Play();
                }
            }
        }
    }
    void ShootSpreadShoot()
    {
        if (!isBackCamLevel)
        {
            // The extra spawn points are appended the first time a level of 1 or more fires. The
            // Contains check on the first extra point also prevents a second append if the list
            // already holds them.
            if (!highlevelspwnpointsAdded)
            {
                if (SpreadLevel >= 1)
                {
                    if (!bulletSpawnPointsSpread.Contains(bulletSpawnHighLevelSpreadAdd[0]))
                    {
                        for (int x = 0; x < bulletSpawnHighLevelSpreadAdd.Count; x++)
                        {
                            bulletSpawnPointsSpread.Add(bulletSpawnHighLevelSpreadAdd[x]);
                        }
                        highlevelspwnpointsAdded = true;
                    }
                }
            }
            // Every front-camera spawn point draws from the single bulletTagSpread pool, whatever
            // the level.
            foreach (Transform y in bulletSpawnPointsSpread)
            {
                GameObject butbftm = ObjectPooler.SharedInstance.GetPooledObject(bulletTagSpread);

                if (butbftm != null)
                {
                    if ((!moveScript.lookLeft && moveScript.Yrotation != 0 && player.GetAxisRaw("MoveVertical") < 0.2f) || (moveScript.lookLeft && moveScript.Yrotation != 1 && player.GetAxisRaw("MoveVertical") < 0.2f))
                    {
                        elapsedSpread = 0.15f;
                        return;
                    }
                    if (!yRotComplete)
                    {
                        elapsedSpread = 0.15f;
                        return;
                    }
                    if (transitionUpDownAnim)
                    {
                        return;
                    }
                    anim.SetTrigger("SpreadShoot");
                    butbftm.transform.position = y.transform.position;
                    butbftm.transform.rotation = y.transform.rotation;
                    butbftm.SetActive(true);
                    BaseMgBullet basMG = butbftm.GetComponent<BaseMgBullet>();
                    basMG.hitboxOwner = gameObject;
                    // Front-camera spread bullets record the player's depth. The back-camera ones
                    // below record their own spawner's depth instead.
                    basMG.myZSpawnPos = transform.position.z;
                    soundScript.SpreadShot(SpreadLevel);
                    SpreadGunMuffle.Play();
                }
            }
        }
        if (isBackCamLevel)
        {
            foreach (Transform z in SpreadSpawnersBackCam)
            {
                GameObject BackCamBullet = ObjectPooler.SharedInstance.GetPooledObject(spreadBulletTagCamBack);
                if (BackCamBullet != null)
                {
                    if ((!moveScript.lookLeft && moveScript.Yrotation != 0 && player.GetAxisRaw("MoveVertical") < 0.2f) || (moveScript.lookLeft && moveScript.Yrotation != 1 && player.GetAxisRaw("MoveVertical") < 0.2f))
                    {
                        elapsedSpread = 0.15f;
                        return;
                    }
                    if (!yRotComplete)
                    {
                        elapsedSpread = 0.15f;
                        return;
                    }
                    if (transitionUpDownAnim)
                    {
                        return;
                    }
                    anim.SetTrigger("SpreadShoot");
                    BackCamBullet.transform.position = z.transform.position;
                    BackCamBullet.transform.rotation = z.transform.rotation;
                    BackCamBullet.SetActive(true);
                    BaseMgBullet basMG = BackCamBullet.GetComponent<BaseMgBullet>();
                    basMG.hitboxOwner = gameObject;
                    basMG.myZSpawnPos = z.transform.position.z;
                    soundScript.SpreadShot(SpreadLevel);
                    SpreadGunMuffle.Play();
                }
            }
            // At level 1 or more, back-camera shots add the second set of spawners, drawing on the
            // same pool tag.
            if (SpreadLevel >= 1)
            {
                foreach (Transform z in SpreadSpawnersBackCamLvl2)
                {
                    GameObject BackCamBullet = ObjectPooler.SharedInstance.GetPooledObject(spreadBulletTagCamBack);
                    if (BackCamBullet != null)
                    {
                        if ((!moveScript.lookLeft && moveScript.Yrotation != 0 && player.GetAxisRaw("MoveVertical") < 0.2f) || (moveScript.lookLeft && moveScript.Yrotation != 1 && player.GetAxisRaw("MoveVertical") < 0.2f))
                        {
                            elapsedSpread = 0.15f;
                            return;
                        }
                        if (!yRotComplete)
                        {
                            elapsedSpread = 0.15f;
                            return;
                        }
                        if (transitionUpDownAnim)
                        {
                            return;
                        }
                        anim.SetTrigger("SpreadShoot");
                        BackCamBullet.transform.position = z.transform.position;
                        BackCamBullet.transform.rotation = z.transform.rotation;
                        BackCamBullet.SetActive(true);
                        BaseMgBullet basMG = BackCamBullet.GetComponent<BaseMgBullet>();
                        basMG.hitboxOwner = gameObject;
                        basMG.myZSpawnPos = z.transform.position.z;
                        soundScript.SpreadShot(SpreadLevel);
                        SpreadGunMuffle.Play();
                    }
                }
            }
        }

    }
    void ShootRocketLauncher()
    {
        foreach (Transform z in bulletSpawnPointsRocket)
        {
            if (RocketLevel < 2)
            {
                BulletRocketToUse = bulletTagRocket;
            }
            if (RocketLevel == 2)
            {
                BulletRocketToUse = bulletTagRocketLvl2;
            }

            GameObject butbftm = ObjectPooler.SharedInstance.GetPooledObject(BulletRocketToUse);
            if (butbftm != null)
            {
                if ((!moveScript.lookLeft && moveScript.Yrotation != 0 && player.GetAxisRaw("MoveVertical") < 0.2f) || (moveScript.lookLeft && moveScript.Yrotation != 1 && player.GetAxisRaw("MoveVertical") < 0.2f))
                {
                    // A refused shot leaves 0.4 seconds already counted, which shortens the wait
                    // before canShoot returns.
                    elapsedRocket = 0.4f;
                    return;
                }
                if (!yRotComplete)
                {
                    elapsedRocket = 0.4f;
                    return;
                }
                if (transitionUpDownAnim)
                {
                    return;
                }
                anim.SetTrigger("rocketShoot");
                butbftm.transform.position = z.transform.position;
                butbftm.transform.rotation = z.transform.rotation;
                butbftm.SetActive(true);
                RocketLauncherBullet rockyBullt = butbftm.GetComponent<RocketLauncherBullet>();
                // The rocket records the player's depth, with no back-camera offset.
                rockyBullt.hitboxOwner = gameObject;
                rockyBullt.myZSpawnPos = transform.position.z;
                soundScript.RocketLauncherShot(RocketLevel);
                RocketLauncherMuffle.Play();
            }
        }
    }
    void ShootShotgun()
    {
        foreach (Transform z in bulletSpawnPointsShotgun)
        {
            // Every shotgun level uses the same tag. Level 2 instead raises the bullet's Damage to
            // 8.
            ShotgunTagToUse = bulletTagShotgunLvl2;
            GameObject butbftm = ObjectPooler.SharedInstance.GetPooledObject(ShotgunTagToUse);
            if (butbftm != null)
            {
                if ((!moveScript.lookLeft && moveScript.Yrotation != 0 && player.GetAxisRaw("MoveVertical") < 0.2f) || (moveScript.lookLeft && moveScript.Yrotation != 1 && player.GetAxisRaw("MoveVertical") < 0.2f))
                {
                    elapsedShotgun = 0.3f;
                    return;
                }

                if (!yRotComplete)
                {
                    elapsedShotgun = 0.3f;
                    return;
                }
                if (transitionUpDownAnim)
                {
                    return;
                }
                anim.SetTrigger("rocketShoot");
                butbftm.transform.position = z.transform.position;
                butbftm.transform.rotation = z.transform.rotation;
                // Pooled bullets keep their collider from their last use, so the centre is set on
                // every shot. It is shifted one unit along local x on back-camera levels and
                // zeroed otherwise.
                if (isBackCamLevel)
                {
                    butbftm.GetComponent<BoxCollider>().center = new Vector3(-1, 0, 0);
                }
                if (!isBackCamLevel)
                {
                    butbftm.GetComponent<BoxCollider>().center = new Vector3(0, 0, 0);
                }
                butbftm.SetActive(true);
                ShotgunBullet rockyBullt = butbftm.GetComponent<ShotgunBullet>();
                if(ShotgunLevel == 2)
                {
                    rockyBullt.Damage = 8f;
                }
                rockyBullt.hitboxOwner = gameObject;
                rockyBullt.myZSpawnPos = transform.position.z;
                soundScript.ShotGunShot(ShotgunLevel);
                ShootGunMuffle.Play();
            }
        }
    }
    /// <summary>
    /// Preloads each weapon's elapsed timer, so the first shot after a reset needs less than a full
    /// interval; a rocket interval of 0.8 with 0.55 preloaded leaves 0.25. canShoot is cleared. The
    /// laser has no timer of its own, so ResetLaserTime re-arms it 0.1 seconds later.
    /// </summary>
    public void ResetWeaponTimers()
    {
        elapsedBaseMg = 0f;
        elapsedChaser = 0.2f;
        elapsedGrenade = 0f;
        elapsedRocket = 0.55f;
        elapsedShotgun = 0.5f;
        elapsedSpread = 0.38f;
        elapsedSuperMg = 0f;
        canShoot = false;
        if(currentWeapon == 1)
        {
            Invoke("ResetLaserTime", 0.1f);
        }
    }
    /// <summary>
    /// Called only through Invoke from ResetWeaponTimers while the laser is selected.
    /// </summary>
    void ResetLaserTime()
    {
        canShoot = true;
    }
    /// <summary>
    /// Stops the flame's effect, sound, light and damage flag, clears this player's shared
    /// fire-damage sound entry, and also clears throwGrenade. moveScript.Shooting is left as it is.
    /// </summary>
    public void CleanFire()
    {
        soundScript.StopCoroutine("FlameshotSound");
        pressingShootButtonFlame = false;
        FlameShotFire.Stop();
        soundScript.FlameshotSoundEnd();
        MasterAudio.AudioResources.FireDamaging[moveScript.playerId] = false;
        MasterAudio.AudioResources.StopFireDamage();
        FireLight.SetActive(false);
        flameshotDamageScript.isShooting = false;
        throwGrenade = false;
    }
    /// <summary>
    /// Disabling the object stops the flame effects and the shared fire-sound state, which would
    /// otherwise keep running.
    /// </summary>
    private void OnDisable()
    {
        CleanFire();
    }
}
