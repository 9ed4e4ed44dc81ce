/*
 * Runs a scripted street sequence for a boss stage, driven by flags polled in Update. As the main
 * camera scrolls right, thresholds on its x position knock cars, side fences and a bridge toward
 * target transforms and switch fire effects on and off. MovingCars then starts a cinematic: the
 * camera moves to preLaserPos, GoNextCam moves it to PreLaserPos2, and GoFight starts a laser
 * tug-of-war in which PlayerPush lowers pushForce while it climbs back toward LaserPushForce.
 * LaserFightEnded raises setCamera again, so the first camera branch runs its fightEnded path and
 * hands off to recover2dCam. Most public methods only set flags or start Invoke timers; Update
 * moves objects each frame with MoveTowards and RotateTowards until they match their targets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Expects a Stage1Boss on the same GameObject and a Camera plus CamPlataforma on mainCamera, since
/// several methods fetch these with GetComponent on every use.
/// </summary>
public class LeviathanStreetAssistant : MonoBehaviour
{
    public GameObject mainCamera;
    /// <summary>
    /// Each of these flags is set once by DestroyThings, or by the finalDestroys block inside it,
    /// and nothing here clears it, so Update keeps steering the object toward its target every
    /// frame after that.
    /// </summary>
    [Header("Destroyed Stuff  -----------")]
    public bool carsL0Destroyed;
    public bool carsL1Destroyed;
    public bool carsL2Destroyed;
    public bool carsL3Destroyed;
    public bool carsL4Destroyed;
    public bool Fences0Destroyed;
    public bool Fences1Destroyed;
    public bool Fences2Destroyed;
    public bool bridgeDestroyed;
    public bool car9Destroyed;
    public bool car10Destroyed;
    [Header("Destroy Settings -----------")]
    public List<GameObject> carsL;
    public List<Transform> carsLTarget;
    public float carMoveSpeed;
    public float carMoveRotSpeed;
    public List<GameObject> FencesLeft;  //FENCES
    /// <summary>
    /// Every left fence turns toward this one shared rotation, and every right fence toward
    /// fenceRightRot; the lists only pick which objects move.
    /// </summary>
    public Quaternion fenceLeftRot;
    public List<GameObject> FencesRight;
    public Quaternion fenceRightRot;
    public float fenceSideRotSpeed;
    /// <summary>
    /// Camera x positions at which each car, and each side-fence pair in fenceSideImpact, is
    /// knocked over.
    /// </summary>
    public List<float> carsLImpact;
    public List<float> fenceSideImpact;
    public List<BoxCollider> carsLBc;
    public float bridgeImpact;
    public GameObject bridgeObj;
    public Transform bridgeTarget;
    public float bridgeMoveSpeed;
    public float bridgeRotSpeed;
    public List<GameObject> FencesGold;
    [Header("Fence Settings -----------")]
    public GameObject fence1;
    public Health fence1Hp;
    public GameObject fence2;
    public Health fence2Hp;
    public GameObject fence3;
    public Health fence3Hp;
    /// <summary>
    /// Also used as the fall rotation for fenceAmbulancia after the ambulance explodes.
    /// </summary>
    public Quaternion fenceDropRot;
    /// <summary>
    /// Indexed 0 to 2 in the same order as fence1, fence2 and fence3; each collider is disabled
    /// when its fence's HP first reaches zero.
    /// </summary>
    public List<BoxCollider> fencesBc;
    /// <summary>
    /// Set by ActivateFences and cleared only once fence3 has finished falling.
    /// </summary>
    public bool checkFences;
    private bool fence1Death;
    private bool fence2Death;
    private bool fence3Death;
    public float fenceRotSpeed;
    [Header("Push Settings -----------")]
    public GameObject car;
    public GameObject ambulance;
    public Transform carTargetPos;
    public Transform ambulanceTargetPos;
    public float carSpeed;
    public float ambulanceSpeed;
    public float ambulanceRotSpeed;
    public bool moveCars;
    /// <summary>
    /// Vertical speed added to the ambulance's local translation during the fight, in units per
    /// second.
    /// </summary>
    public float pushYambulanceFix;
    [Header("Fire Settings -----------")]
    public List<ParticleSystem> fires1;
    public List<ParticleSystem> fires2;
    public List<ParticleSystem> fires3;
    /// <summary>
    /// Camera x thresholds for the three fire stages; each stage stops the previous stage's
    /// particle list.
    /// </summary>
    public List<float> firesStartPosX;
    public bool fire1On;
    public bool fire2On;
    public bool fire3On;
    [Header("PreLaser Settings -----------")]
    public Transform preLaserPos;
    public bool setCamera;
    public float camSpeed;
    public float camRotSpeed;
    public Transform PreLaserPos2;
    public bool setCameraSecondPos;
    public float camSpeed2;
    public float camRotSpeed2;
    public GameObject truck;
    public Transform truckPosOnFight;
    [Header("Laser Fight Settings -----------")]
    public LaserScript laserPosScript;
    public LaserStartIxlator lasergoexScript;
    public GameObject laserEndPoint;
    /// <summary>
    /// Ceiling that pushForce rises toward during the fight; the gap LaserPushForce minus pushForce
    /// drives the slider.
    /// </summary>
    public float LaserPushForce;
    /// <summary>
    /// Current force moving the ambulance toward ambulanceMaxPosFight; PlayerPush lowers it, and
    /// Update raises it again and keeps it at least 0.25.
    /// </summary>
    public float pushForce;
    public float AmmountIncreaseLaserForce;
    public bool PushAmbulance;
    public float PlayerForce;
    /// <summary>
    /// Amount removed from pushForce per PlayerPush call: all of PlayerForce for one pusher, half
    /// for two.
    /// </summary>
    private float ammountForce;
    public int activePlayers;
    public GameObject Pushp1;
    public GameObject Pushp2;
    /// <summary>
    /// Filled by PlayersOff with the players who were active at that moment; used later to turn
    /// them back on and to find them by playerId.
    /// </summary>
    public List<GameObject> CurrentPlayers = new List<GameObject>();
    public List<GameObject> PushPlayers = new List<GameObject>();
    public Transform ambulanceMaxPosFight;
    /// <summary>
    /// Set when the ambulance reaches ambulanceMaxPosFight; read after the fight to decide whether
    /// PlayersDeadLife runs.
    /// </summary>
    public bool killPlayers;
    public GameObject canvasFight;
    public Slider fightSlider;
    public float sliderValue;
    public Image sliderFillColor;
    public Color RedColor;
    public Color YellowColor;
    public Color GreenColor;
    public GameObject mirrorCity;
    public bool wonFightPush;
    [Header("Laser Fight Fix Settings -----------")]
    public bool checkFix;
    public float timeToFix;
    public float elapsedFixTime;
    [Header("Post Laser Fight Settings -----------")]
    private bool fightEnded;
    public float camRecoverySpeed;
    public float camRotRecoverySpeed;
    public bool recover2dCam;
    public Transform camRecovery2dPos;
    public GameObject car9;
    public GameObject car10;
    public Transform ambulanceFinalPos;
    public bool moveAmbulanceToFinalPos;
    public GameObject car7;
    public Transform car9FinalPos;
    public Transform car10FinalPos;
    public BoxCollider car7Bc;
    public BoxCollider car10bc;
    /// <summary>
    /// Set by HitGroundToEnd; until then the car9 and car10 thresholds in DestroyThings are
    /// skipped.
    /// </summary>
    private bool finalDestroys;
    public GameObject parteTrasera;
    public GameObject parteDelantera;
    public Transform traseraTarget;
    public Transform delanteraTarget;
    public float moveSpeedPartes;
    public GameObject fenceAmbulancia;
    private bool explodeAmbulancia;
    public ParticleSystem explotionAmbulancia;
    public AudioSource explodeAmbulanciaSound;
    [Header("Optimize Camera Settings -----------")]
    public List<GameObject> ObjectsOff;
    public List<ChangeMaterialColors> scriptsFences;
    [Header("Sound Settings -----------")]
    public List<AudioClip> cartelesClipOnGround;
    public List<AudioClip> carsClipsMovingHit;
    public AudioClip fencesOpenClip;
    public AudioClip bridgeMovingHitClip;
    public AudioClip ambulanceHittedClip;
    public AudioSource DestroyedSound;
    public AudioSource DestroyedSound2;
    public AudioSource destroyedSound3;
    public List<GameObject> FireLastCar;
    public List<AudioClip> deadPlayersClips;
    public AudioSource deadPlayers;
    public AudioSource deadPlayers2;
    public bool player1IsHere;
    private bool player2isHere;
    public List<ParticleSystem> sparksImpacts;  //5 last cars, car9 and car10
    public CanvasStoryModeManagger p1canvasRank;
    public CanvasStoryModeManagger p2canvasRank;

    /// <summary>
    /// Sets PlayerForce by difficulty: 1 gives 0.04 and 0 gives 0.0525; any other value keeps the
    /// Inspector value.
    /// </summary>
    void Start()
    {
        if (SettingsGamemanagger.Instance.gameDifficulty == 1)
        {
            PlayerForce = 0.04f;
        }
        if (SettingsGamemanagger.Instance.gameDifficulty == 0)
        {
            PlayerForce = 0.0525f;
        }
    }

    /// <summary>
    /// The branches run in order each frame; DestroyThings runs before the movement branches, so an
    /// object flagged this frame starts moving in the same frame.
    /// </summary>
    void Update()
    {
        // Below x 168 none of the threshold checks in DestroyThings run, even if a threshold value
        // is lower than 168.
        if (mainCamera.transform.position.x > 168f)
        {
            DestroyThings();
        }
        if (moveCars)
        {
            car.transform.position = Vector3.MoveTowards(car.transform.position, carTargetPos.position, carSpeed * Time.deltaTime);
            ambulance.transform.position = Vector3.MoveTowards(ambulance.transform.position, ambulanceTargetPos.position, ambulanceSpeed * Time.deltaTime);
            // Rotation speeds are scaled by 100 into degrees per second; for example,
            // ambulanceRotSpeed 0.5 gives 50 degrees per second, or about 0.83 degrees per frame
            // at 60 fps.
            float step = ambulanceRotSpeed * 100 * Time.deltaTime;
            ambulance.transform.rotation = Quaternion.RotateTowards(ambulance.transform.rotation, ambulanceTargetPos.rotation, step);

            // MoveTowards and RotateTowards land exactly on the target once it is within one step,
            // and Unity's == on Vector3 and Quaternion is an approximate test, so this arrival
            // check is reached.
            if (car.transform.position == carTargetPos.position && ambulance.transform.position == ambulanceTargetPos.position && ambulance.transform.rotation == ambulanceTargetPos.rotation)
            {
                moveCars = false;
            }
        }
        // Set by LaserFightEnded and never cleared, so the two ambulance halves and
        // fenceAmbulancia are steered every frame, even after they have arrived.
        if (explodeAmbulancia)
        {
            parteTrasera.transform.position = Vector3.MoveTowards(parteTrasera.transform.position, traseraTarget.position, moveSpeedPartes * Time.deltaTime);
            parteDelantera.transform.position = Vector3.MoveTowards(parteDelantera.transform.position, delanteraTarget.position, moveSpeedPartes * Time.deltaTime);
            float backStep = ambulanceRotSpeed * 200 * Time.deltaTime;
            parteTrasera.transform.rotation = Quaternion.RotateTowards(parteTrasera.transform.rotation, traseraTarget.rotation, backStep);
            float fenceDropStep = fenceSideRotSpeed * 100 * Time.deltaTime;
            fenceAmbulancia.transform.rotation = Quaternion.RotateTowards(fenceAmbulancia.transform.rotation, fenceDropRot, fenceDropStep);
        }
        if(checkFences)
        {
            // The death flag lets the collider be disabled only on the first frame HP is zero or
            // below, while the rotation below continues on every later frame.
            if(fence1Hp.CurrentHp <= 0 && fence1Death == false)
            {
                fence1Death = true;
                fencesBc[0].enabled = false;
            }
            if(fence1Death)
            {
                float rotStep = fenceRotSpeed * 100 * Time.deltaTime;
                fence1.transform.rotation = Quaternion.RotateTowards(fence1.transform.rotation, fenceDropRot, rotStep);
            }
            if(fence2Hp.CurrentHp <= 0 && fence2Death == false)
            {
                fence2Death = true;
                fencesBc[1].enabled = false;
            }
            if(fence2Death)
            {
                float rotStep = fenceRotSpeed * 100 * Time.deltaTime;
                fence2.transform.rotation = Quaternion.RotateTowards(fence2.transform.rotation, fenceDropRot, rotStep);
            }
            if(fence3Hp.CurrentHp <= 0 && fence3Death == false)
            {
                fence3Death = true;
                fencesBc[2].enabled = false;
            }
            if(fence3Death)
            {
                float rotStep = fenceRotSpeed * 100 * Time.deltaTime;
                fence3.transform.rotation = Quaternion.RotateTowards(fence3.transform.rotation, fenceDropRot, rotStep);
                // Only fence3's landing ends polling; fence1 and fence2 keep turning only while
                // checkFences is still true.
                if(fence3.transform.rotation == fenceDropRot)
                {
                    checkFences = false;
                }
            }
        }
        // Cars 0 to 4 share carMoveSpeed and carMoveRotSpeed and each heads to its own carsLTarget
        // entry.
        if(carsL0Destroyed)
        {
            carsL[0].transform.position = Vector3.MoveTowards(carsL[0].transform.position, carsLTarget[0].position, carMoveSpeed * Time.deltaTime);
            float step = carMoveRotSpeed * 100 * Time.deltaTime;
            carsL[0].transform.rotation = Quaternion.RotateTowards(carsL[0].transform.rotation, carsLTarget[0].rotation, step);
        }
        if(carsL1Destroyed)
        {
            carsL[1].transform.position = Vector3.MoveTowards(carsL[1].transform.position, carsLTarget[1].position, carMoveSpeed * Time.deltaTime);
            float step = carMoveRotSpeed * 100 * Time.deltaTime;
            carsL[1].transform.rotation = Quaternion.RotateTowards(carsL[1].transform.rotation, carsLTarget[1].rotation, step);
        }
        if(carsL2Destroyed)
        {
            carsL[2].transform.position = Vector3.MoveTowards(carsL[2].transform.position, carsLTarget[2].position, carMoveSpeed * Time.deltaTime);
            float step = carMoveRotSpeed * 100 * Time.deltaTime;
            carsL[2].transform.rotation = Quaternion.RotateTowards(carsL[2].transform.rotation, carsLTarget[2].rotation, step);
        }
        if(carsL3Destroyed)
        {
            carsL[3].transform.position = Vector3.MoveTowards(carsL[3].transform.position, carsLTarget[3].position, carMoveSpeed * Time.deltaTime);
            float step = carMoveRotSpeed * 100 * Time.deltaTime;
            carsL[3].transform.rotation = Quaternion.RotateTowards(carsL[3].transform.rotation, carsLTarget[3].rotation, step);
        }
        if(carsL4Destroyed)
        {
            carsL[4].transform.position = Vector3.MoveTowards(carsL[4].transform.position, carsLTarget[4].position, carMoveSpeed * Time.deltaTime);
            float step = carMoveRotSpeed * 100 * Time.deltaTime;
            carsL[4].transform.rotation = Quaternion.RotateTowards(carsL[4].transform.rotation, carsLTarget[4].rotation, step);
        }
        // Forcing fence1's HP to zero links this side-fence pair to fence1: while checkFences is
        // on, the next frame's fence check drops fence1 too. Fences1 and Fences2 do the same for
        // fence2 and fence3.
        if(Fences0Destroyed)
        {
            float step = fenceSideRotSpeed * 100 * Time.deltaTime;
            FencesLeft[0].transform.rotation = Quaternion.RotateTowards(FencesLeft[0].transform.rotation, fenceLeftRot, step);
            FencesRight[0].transform.rotation = Quaternion.RotateTowards(FencesRight[0].transform.rotation, fenceRightRot, step);
            fence1Hp.CurrentHp = 0;
        }
        if(Fences1Destroyed)
        {
            float step = fenceSideRotSpeed * 100 * Time.deltaTime;
            FencesLeft[1].transform.rotation = Quaternion.RotateTowards(FencesLeft[1].transform.rotation, fenceLeftRot, step);
            FencesRight[1].transform.rotation = Quaternion.RotateTowards(FencesRight[1].transform.rotation, fenceRightRot, step);
            fence2Hp.CurrentHp = 0;
        }
        if(Fences2Destroyed)
        {
            float step = fenceSideRotSpeed * 100 * Time.deltaTime;
            FencesLeft[2].transform.rotation = Quaternion.RotateTowards(FencesLeft[2].transform.rotation, fenceLeftRot, step);
            FencesRight[2].transform.rotation = Quaternion.RotateTowards(FencesRight[2].transform.rotation, fenceRightRot, step);
            fence3Hp.CurrentHp = 0;
        }
        if(bridgeDestroyed)
        {
            bridgeObj.transform.position = Vector3.MoveTowards(bridgeObj.transform.position, bridgeTarget.position, bridgeMoveSpeed * Time.deltaTime);
            float step = bridgeRotSpeed * 100 * Time.deltaTime;
            bridgeObj.transform.rotation = Quaternion.RotateTowards(bridgeObj.transform.rotation, bridgeTarget.rotation, step);
        }
        // car9Destroyed moves car7, not car9, to car9FinalPos; car9 itself is only hidden later in
        // the recover2dCam branch.
        if(car9Destroyed)
        {
            car7.transform.position = Vector3.MoveTowards(car7.transform.position, car9FinalPos.position, carMoveSpeed * Time.deltaTime);
            float step = carMoveRotSpeed * 100 * Time.deltaTime;
            car7.transform.rotation = Quaternion.RotateTowards(car7.transform.rotation, car9FinalPos.rotation, step);
        }
        if(car10Destroyed)
        {
            car10.transform.position = Vector3.MoveTowards(car10.transform.position, car10FinalPos.position, carMoveSpeed * Time.deltaTime);
            float step = carMoveRotSpeed * 100 * Time.deltaTime;
            car10.transform.rotation = Quaternion.RotateTowards(car10.transform.rotation, car10FinalPos.rotation, step);
        }
        if(setCamera)
        {
            // Field of view shrinks by 2 degrees per second and snaps to 30 once below 30.1; from
            // 40 this takes about 5 seconds.
            if(mainCamera.GetComponent<Camera>().fieldOfView > 30)
            {
                mainCamera.GetComponent<Camera>().fieldOfView -= 2 * Time.deltaTime;
            }
            if(mainCamera.GetComponent<Camera>().fieldOfView < 30.1)
            {
                mainCamera.GetComponent<Camera>().fieldOfView = 30;
            }
            mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, preLaserPos.position, camSpeed * Time.deltaTime);
            float step = camRotSpeed * 100 * Time.deltaTime;
            mainCamera.transform.rotation = Quaternion.RotateTowards(mainCamera.transform.rotation, preLaserPos.rotation, step);

            // Arrival is handled two ways: before the fight it sets up the pushers and schedules
            // the second camera move, and after LaserFightEnded it restores the players and starts
            // the 2D camera recovery.
            if (mainCamera.transform.position == preLaserPos.position && mainCamera.transform.rotation == preLaserPos.rotation)
            {
                print("estoy en posicion de ataque");
                if(!fightEnded)
                {
                    // player1IsHere and player2isHere are set by PlayersOff, which runs 2 seconds
                    // after MovingCars, so an earlier arrival sees them still false.
                    if(player1IsHere == true)
                    {
                        Pushp1.SetActive(true);
                        Pushp1.transform.parent = ambulance.transform;
                    }
                    if(player2isHere == true)
                    {
                        Pushp2.SetActive(true);
                        Pushp2.transform.parent = ambulance.transform;
                    }
                    
                    truck.transform.position = truckPosOnFight.position;
                    // Clearing setCamera makes this arrival block run once per approach.
                    Invoke("GoNextCam", 2f);
                    setCamera = false;
                }
                if(fightEnded)
                {
                    Pushp1.SetActive(false);
                    Pushp2.SetActive(false);
                    setCamera = false;
                    recover2dCam = true;
                    // Both outcomes re-enable the players and release the PlayersOnZone wall and
                    // collider; only the killPlayers outcome then also takes a life through
                    // PlayersDeadLife.
                    if(!killPlayers)
                    {
                        foreach(GameObject CurrentPlayer in CurrentPlayers)
                        {
                            CurrentPlayer.SetActive(true);
                            CurrentPlayer.GetComponent<PlayerWeapon>().enabled = true;
                            CurrentPlayer.GetComponent<PlayerMovement>().enabled = true;
                        }
                        GetComponent<Stage1Boss>().zoner.GetComponent<PlayersOnZone>().check = false;
                        GetComponent<Stage1Boss>().zoner.GetComponent<PlayersOnZone>().invisibleWall.enabled = false;
                        GetComponent<Stage1Boss>().zoner.GetComponent<PlayersOnZone>().ambulanciaCollider.enabled = false;
                    }

                    if(killPlayers)
                    {
                        GetComponent<Stage1Boss>().zoner.GetComponent<PlayersOnZone>().check = false;
                        GetComponent<Stage1Boss>().zoner.GetComponent<PlayersOnZone>().invisibleWall.enabled = false;
                        GetComponent<Stage1Boss>().zoner.GetComponent<PlayersOnZone>().ambulanciaCollider.enabled = false;
                        foreach(GameObject CurrentPlayer in CurrentPlayers)
                        {
                            CurrentPlayer.SetActive(true);
                            CurrentPlayer.GetComponent<PlayerWeapon>().enabled = true;
                            CurrentPlayer.GetComponent<PlayerMovement>().enabled = true;
                        }
                        PlayersDeadLife();
                    }
                }
            }
        }
        if(setCameraSecondPos)
        {
            mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, PreLaserPos2.position, camSpeed2 * Time.deltaTime);
            float step = camRotSpeed2 * 100 * Time.deltaTime;
            mainCamera.transform.rotation = Quaternion.RotateTowards(mainCamera.transform.rotation, PreLaserPos2.rotation, step);

            if (mainCamera.transform.position == PreLaserPos2.position && mainCamera.transform.rotation == PreLaserPos2.rotation)
            {
                setCameraSecondPos = false;
                // GoFight is scheduled here and also by the checkFix timer started on the next
                // line, so it can run twice; each call reapplies the same settings.
                Invoke("GoFight", 2f);
                checkFix = true;
            }
        }
        if(recover2dCam)
        {
            mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, camRecovery2dPos.position, camRecoverySpeed * Time.deltaTime);
            float step = camRotRecoverySpeed * 100 * Time.deltaTime;
            mainCamera.transform.rotation = Quaternion.RotateTowards(mainCamera.transform.rotation, camRecovery2dPos.rotation, step);

            // On arrival, car9 and the fire objects in FireLastCar are hidden and the recovery
            // stops.
            if (mainCamera.transform.position == camRecovery2dPos.position && mainCamera.transform.rotation == camRecovery2dPos.rotation)
            {
                car9.SetActive(false);
                foreach(GameObject fire in FireLastCar)
                {
                    fire.SetActive(false);
                }
                recover2dCam = false;
            }
        }
        if(PushAmbulance)
        {
            // Once the fight is won, sliderValue stops being recalculated, so it keeps its last
            // value and the colour checks below stay on that value.
            if(wonFightPush == false)
            {
                // For example, with LaserPushForce 1.5 and pushForce 0.9 the value is 0.6, which
                // is yellow. At or below 0.45 it is red, above 0.85 it is green, and above 1.2 the
                // fight is won.
                sliderValue = LaserPushForce - pushForce;
                fightSlider.value = sliderValue;
            }
            if(wonFightPush == true)
            {
                fightSlider.value = fightSlider.maxValue;
            }
            if(sliderValue <= 0.45f)
            {
                sliderFillColor.color = RedColor;
            }
            if(sliderValue > 0.45f && sliderValue <= 0.85f)
            {
                sliderFillColor.color = YellowColor;
            }
            if(sliderValue > 0.85f)
            {
                sliderFillColor.color = GreenColor;
            }
            if(sliderValue > 1.2f)
            {
                wonFightPush = true;
                print("ganeee");
            }
            if(ambulance.transform.position.x <= ambulanceMaxPosFight.position.x && wonFightPush == false)
            {
                // Transform.Translate uses local space by default, so the ambulance moves along
                // its own x axis at pushForce units per second until it passes
                // ambulanceMaxPosFight's world x.
                ambulance.transform.Translate(pushForce * Time.deltaTime, pushYambulanceFix * Time.deltaTime, 0f);
            }
            if(pushForce < LaserPushForce)
            {
                // Can overshoot LaserPushForce by up to one frame's increment, because the check
                // happens before the addition.
                pushForce += AmmountIncreaseLaserForce * Time.deltaTime;
            }
            if(pushForce < 0.25f)
            {
                pushForce = 0.25f;
                sliderValue = 1.25f;
            }
            // killPlayers works as a one-shot guard, so the death voices play only once per fight.
            if(ambulance.transform.position.x >= ambulanceMaxPosFight.position.x && killPlayers == false)
            {
                killPlayers = true;
                CheckDeadPlayersVoices();
            }
        }

        if(moveAmbulanceToFinalPos)
        {
            // Moves at three times ambulanceSpeed and turns at 200 times ambulanceRotSpeed degrees
            // per second.
            ambulance.transform.position = Vector3.MoveTowards(ambulance.transform.position, ambulanceFinalPos.position, ambulanceSpeed * 3 * Time.deltaTime);
            float step = ambulanceRotSpeed * 200 * Time.deltaTime;
            ambulance.transform.rotation = Quaternion.RotateTowards(ambulance.transform.rotation, ambulanceFinalPos.rotation, step);
        }

        if(checkFix == true)
        {
            elapsedFixTime += Time.deltaTime;
            // elapsedFixTime keeps adding up from its current value; it is not reset in this
            // class.
            if(elapsedFixTime >= timeToFix)
            {
                Invoke("GoFight", 2f);
                checkFix = false;
            }
        }
    }

    /// <summary>
    /// Plays a death line for each player who is not game over. The character names "Ray", "Asuna"
    /// and "Z" map to clips 0, 1 and 2; any other name replays whatever clip the source already
    /// had.
    /// </summary>
    void CheckDeadPlayersVoices()
    {
        if(SettingsGamemanagger.Instance.p1GameOver == false)
        {
            if(SettingsGamemanagger.Instance.p1Character == "Ray")
            {
                deadPlayers.clip = deadPlayersClips[0];
            }
            if(SettingsGamemanagger.Instance.p1Character == "Asuna")
            {
                deadPlayers.clip = deadPlayersClips[1];
            }
            if(SettingsGamemanagger.Instance.p1Character == "Z")
            {
                deadPlayers.clip = deadPlayersClips[2];
            }
            deadPlayers.Play();
        }
        if(SettingsGamemanagger.Instance.p2GameOver == false)
        {
            if(SettingsGamemanagger.Instance.p2Character == "Ray")
            {
                deadPlayers2.clip = deadPlayersClips[0];
            }
            if(SettingsGamemanagger.Instance.p2Character == "Asuna")
            {
                deadPlayers2.clip = deadPlayersClips[1];
            }
            if(SettingsGamemanagger.Instance.p2Character == "Z")
            {
                deadPlayers2.clip = deadPlayersClips[2];
            }
            deadPlayers2.Play();
        }
    }

    /// <summary>
    /// Takes one life from each player present. Each avatar in CurrentPlayers is matched to its
    /// player by Health.playerId, whatever order FindGameObjectsWithTag returned them in.
    /// </summary>
    void PlayersDeadLife()
    {
        if(player1IsHere == true)
        {
            // The global life count is lowered first and then copied into Health, pushed to the
            // PlayerData display, and followed by a respawn.
            SettingsGamemanagger.Instance.player1Lives -= 1;
            PlayerById(0).GetComponent<Health>().Lives = SettingsGamemanagger.Instance.player1Lives;
            int lives = PlayerById(0).GetComponent<Health>().Lives;
            PlayerById(0).GetComponent<PlayerData>().UpdateLives(lives);
            PlayerById(0).GetComponent<PlayerDeath>().PlayerRespawn();
            if(SettingsGamemanagger.Instance.storyMode)
            {
                p1canvasRank.Newp1Death();
            }
        }
        if(player2isHere == true)
        {
            
            // Player 2's life count is lowered whatever p1GameOver says; both branches below then
            // apply it to the avatar found by playerId 1.
            SettingsGamemanagger.Instance.player2Lives -= 1;
            if(SettingsGamemanagger.Instance.p1GameOver == false)
            {
                PlayerById(1).GetComponent<Health>().Lives = SettingsGamemanagger.Instance.player2Lives;
                int lives = PlayerById(1).GetComponent<Health>().Lives;
                PlayerById(1).GetComponent<PlayerData>().UpdateLives(lives);
                PlayerById(1).GetComponent<PlayerDeath>().PlayerRespawn();
                if(SettingsGamemanagger.Instance.storyMode)
                {
                    p2canvasRank.Newp1Death();
                }
            }
            if(SettingsGamemanagger.Instance.p1GameOver == true)
            {
                PlayerById(1).GetComponent<Health>().Lives = SettingsGamemanagger.Instance.player2Lives;
                int lives = PlayerById(1).GetComponent<Health>().Lives;
                PlayerById(1).GetComponent<PlayerData>().UpdateLives(lives);
                PlayerById(1).GetComponent<PlayerDeath>().PlayerRespawn();
                if(SettingsGamemanagger.Instance.storyMode)
                {
                    p2canvasRank.Newp1Death();
                }
            }
        }
    }

    /// <summary>
    /// Linear search returning the first player whose Health.playerId matches, or null when none
    /// does.
    /// </summary>
    private GameObject PlayerById(int id)
    {
        foreach(GameObject p in CurrentPlayers)
        {
            if(p.GetComponent<Health>().playerId == id)
            {
                return p;
            }
        }
        return null;
    }

    /// <summary>
    /// Starts the cinematic: the car and ambulance slide to their marks, the camera heads to
    /// preLaserPos, and players are swapped for push avatars 2 seconds later. Time scale is reset
    /// to 1, or to 1.2 in turbo mode.
    /// </summary>
    public void MovingCars()
    {
        moveCars = true;
        mainCamera.GetComponent<CamPlataforma>().camBigShake();
        GetComponent<Stage1Boss>().anim.SetBool("Attack", false);
        setCamera = true;
        Invoke("PlayersOff", 2f);
        mirrorCity.SetActive(true);
        foreach(GameObject objOff in ObjectsOff)
        {
            Destroy(objOff);
        }
        if(SettingsGamemanagger.Instance.turboMode == false)
        {
            Time.timeScale = 1;
        }
        if(SettingsGamemanagger.Instance.turboMode == true)
        {
            Time.timeScale = 1.2f;
        }
    }

    public void PlayersOff()
    {
        // FindGameObjectsWithTag finds only active objects, so the players must be captured here,
        // before they are deactivated below; the list is what lets them be turned back on after
        // the fight.
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
        activePlayers = CurrentPlayers.Count;
        for(int i = 0; i < CurrentPlayers.Count; i ++)
        {
            // playerId 0 marks player 1 and playerId 1 marks player 2; any other id counts toward
            // activePlayers but sets no flag.
            int a = CurrentPlayers[i].GetComponent<Health>().playerId;
            print(a);
            if(a == 0)
            {
                player1IsHere = true;
            }
            if(a == 1)
            {
                player2isHere = true;
            }
        }
        foreach(GameObject CurrentPlayer in CurrentPlayers)
        {
            CurrentPlayer.SetActive(false);
        }
        if(player1IsHere == true)
        {
            Pushp1.SetActive(true);
            Pushp1.transform.parent = ambulance.transform;
        }
        if(player2isHere == true)
        {
            Pushp2.SetActive(true);
            Pushp2.transform.parent = ambulance.transform;
        }

    }

    /// <summary>
    /// Parenting laserEndPoint to the ambulance makes the beam's end follow the ambulance as it is
    /// pushed back and forth.
    /// </summary>
    void GoFight()
    {
        laserPosScript.endPoint = laserEndPoint;
        lasergoexScript.laserDuration = 10f;
        GetComponent<Stage1Boss>().anim.SetInteger("NumAttack", 3);
        GetComponent<Stage1Boss>().anim.SetBool("Attack", true);
        GetComponent<Stage1Boss>().laserFight = true;
        laserEndPoint.transform.parent = ambulance.transform;
        print("go Fight ejecutado");
    }
    void GoNextCam()
    {
        setCameraSecondPos = true;
    }

    /// <summary>
    /// Turns on all fence colliders and colour scripts and starts the per-frame HP polling in
    /// Update.
    /// </summary>
    public void ActivateFences()
    {
        foreach(BoxCollider fenceBc in fencesBc)
        {
            fenceBc.enabled = true;
        }
        checkFences = true;
        foreach(ChangeMaterialColors scriptFence in scriptsFences)
        {
            scriptFence.enabled = true;
        }
    }

    void DestroyThings() //method that controls the destruction events
    {
        // Each check fires only once because of its flag; if the camera jumps past several
        // thresholds, they all fire in the same frame, and every MovedCarHit restarts the same
        // DestroyedSound.
        if(mainCamera.transform.position.x >= carsLImpact[0] && carsL0Destroyed == false)
        {
            carsL0Destroyed = true;
            carsLBc[0].enabled = false;
            MovedCarHit();
            sparksImpacts[0].Play();
        }
        if(mainCamera.transform.position.x >= carsLImpact[1] && carsL1Destroyed == false)
        {
            carsL1Destroyed = true;
            carsLBc[1].enabled = false;
            MovedCarHit();
            sparksImpacts[1].Play();
        }
        if(mainCamera.transform.position.x >= carsLImpact[2] && carsL2Destroyed == false)
        {
            carsL2Destroyed = true;
            carsLBc[2].enabled = false;
            MovedCarHit();
            sparksImpacts[2].Play();
        }
        if(mainCamera.transform.position.x >= carsLImpact[3] && carsL3Destroyed == false)
        {
            carsL3Destroyed = true;
            carsLBc[3].enabled = false;
            MovedCarHit();
            sparksImpacts[3].Play();
        }
        if(mainCamera.transform.position.x >= carsLImpact[4] && carsL4Destroyed == false)
        {
            carsL4Destroyed = true;
            carsLBc[4].enabled = false;
            MovedCarHit();
            sparksImpacts[4].Play();
        }
        if(mainCamera.transform.position.x >= fenceSideImpact[0] && Fences0Destroyed == false)
        {
            Fences0Destroyed = true;
            OpenedFence();
        }
        if(mainCamera.transform.position.x >= fenceSideImpact[1] && Fences1Destroyed == false)
        {
            Fences1Destroyed = true;
            OpenedFence();
        }
        if(mainCamera.transform.position.x >= fenceSideImpact[2] && Fences2Destroyed == false)
        {
            Fences2Destroyed = true;
            OpenedFence();
        }
        if(mainCamera.transform.position.x >= bridgeImpact && bridgeDestroyed == false)
        {
            bridgeDestroyed = true;
            // Reparenting carteles[2] to the bridge makes it fall together with the bridge.
            GetComponent<Stage1Boss>().carteles[2].transform.parent = bridgeObj.transform;
            GetComponent<Stage1Boss>().dropCarteles = false;
            DestroyedBrigePlaySound();
        }
        // Each fireNOn flag is set inside its loop, so an empty list leaves the flag false and the
        // stage is checked again on every frame.
        if(mainCamera.transform.position.x >=  firesStartPosX[0] && fire1On == false)
        {
            foreach(ParticleSystem fire in fires1)
            {
                fire.Play();
                fire1On = true;
            }
        }
        if(mainCamera.transform.position.x >= firesStartPosX[1] && fire2On == false)
        {
            foreach(ParticleSystem fire in fires1)
            {
                fire.Stop();
            }
            foreach(ParticleSystem fire in fires2)
            {
                fire.Play();
                fire2On = true;
            }
        }
        if(mainCamera.transform.position.x >= firesStartPosX[2] && fire3On == false)
        {
            foreach(ParticleSystem fire in fires2)
            {
                fire.Stop();
            }
            foreach(ParticleSystem fire in fires3)
            {
                fire.Play();
                fire3On = true;
            }
        }
        if(finalDestroys)
        {
            // These thresholds are fixed at x 295 and 299 rather than read from a list; they use
            // sparksImpacts entries 5 and 6.
            if(mainCamera.transform.position.x > 295f && car9Destroyed == false)
            {
                car9Destroyed = true;
                car7Bc.enabled = false;
                MovedCarHit();
                sparksImpacts[5].Play();
            }
            if(mainCamera.transform.position.x > 299f && car10Destroyed == false)
            {
                car10Destroyed = true;
                car10bc.enabled = false;
                MovedCarHit();
                sparksImpacts[6].Play();
            }
        }
    }

    public void PlayerPush()
    {
        // Counts the active "PlayerPush" objects on each call. With one pusher, or none, the full
        // PlayerForce is removed; with two, each press removes half, so on difficulty 0 that is
        // 0.02625. A lower pushForce raises the slider value.
        PushPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("PlayerPush"));
        if(PushPlayers.Count < 2)
        {
            ammountForce = PlayerForce;
        }
        if(PushPlayers.Count > 1)
        {
            ammountForce = PlayerForce / 2;
        }
        pushForce -= ammountForce;

    }

    /// <summary>
    /// Ends the push loop and raises setCamera with fightEnded, so the camera returns to
    /// preLaserPos and runs the post-fight branch there; it also starts the ambulance explosion
    /// movement in Update.
    /// </summary>
    public void LaserFightEnded()
    {
        PushAmbulance = false;
        fightEnded = true;
        setCamera = true;
        GetComponent<Stage1Boss>().currentAttack = 9;
        GetComponent<Stage1Boss>().stay = true;
        GetComponent<Stage1Boss>().anim.SetInteger("NumAttack", 9);
        GetComponent<Stage1Boss>().anim.SetBool("Attack", false);
        Pushp1.GetComponent<PlayerPush>().canPush = false;
        Pushp2.GetComponent<PlayerPush>().canPush = false;
        canvasFight.SetActive(false);
        explodeAmbulancia = true;
        explotionAmbulancia.Play();
        explodeAmbulanciaSound.Play();
        mainCamera.GetComponent<CamPlataforma>().camBigShake();
        print("FIGHT FIN");
    }
    /// <summary>
    /// Enables the car9 and car10 thresholds and resumes the boss 3 seconds later through
    /// ReStartMatch.
    /// </summary>
    public void HitGroundToEnd()
    {
        mainCamera.GetComponent<CamPlataforma>().camBigShake();
        finalDestroys = true;
        Invoke("ReStartMatch", 3f);
    }
    private void ReStartMatch()
    {
        // Clearing stay, which LaserFightEnded set, is what lets the boss move again.
        GetComponent<Stage1Boss>().anim.SetBool("PreEnd", true);
        GetComponent<Stage1Boss>().walkTimeToAttack = 7.25f;
        GetComponent<Stage1Boss>().stay = false;
    }

    public void CartelOnGround()
    {
        // Random.Range with int arguments excludes the maximum, so any index it returns is valid
        // as long as the list is not empty.
        int RndClip = UnityEngine.Random.Range(0, cartelesClipOnGround.Count);
        DestroyedSound.clip = cartelesClipOnGround[RndClip];
        DestroyedSound.pitch = .3f;
        DestroyedSound.Play();
    }
    /// <summary>
    /// Uses a second AudioSource so it can overlap CartelOnGround instead of cutting it off;
    /// CartelOnGroundC uses a third.
    /// </summary>
    public void CartelOnGroundB()
    {
        int RndClip = UnityEngine.Random.Range(0, cartelesClipOnGround.Count);
        DestroyedSound2.clip = cartelesClipOnGround[RndClip];
        DestroyedSound2.pitch = .3f;
        DestroyedSound2.Play();
    }
    public void CartelOnGroundC()
    {
        int RndClip = UnityEngine.Random.Range(0, cartelesClipOnGround.Count);
        destroyedSound3.clip = cartelesClipOnGround[RndClip];
        destroyedSound3.pitch = .3f;
        destroyedSound3.Play();
    }
    void OpenedFence()
    {
        DestroyedSound.pitch = .8f;
        DestroyedSound.clip = fencesOpenClip;
        DestroyedSound.Play();
    }
    void MovedCarHit()
    {
        // Pitch is set only for clips 0 and 1; any other index keeps the pitch left by the last
        // sound played on DestroyedSound, such as 0.3 or 0.8.
        int RndClip = UnityEngine.Random.Range(0, carsClipsMovingHit.Count);
        DestroyedSound.clip = carsClipsMovingHit[RndClip];
        if(RndClip == 0)
        {
            DestroyedSound.pitch = 1;
        }
        if(RndClip == 1)
        {
            DestroyedSound.pitch = .8f;
        }
        DestroyedSound.Play();
    }
    void DestroyedBrigePlaySound()
    {
        // Uses the same clips as MovedCarHit but plays clip 0 lower, at pitch 0.7.
        int RndClip = UnityEngine.Random.Range(0, carsClipsMovingHit.Count);
        DestroyedSound.clip = carsClipsMovingHit[RndClip];
        if(RndClip == 0)
        {
            DestroyedSound.pitch = .7f;
        }
        if(RndClip == 1)
        {
            DestroyedSound.pitch = .8f;
        }
        DestroyedSound.Play();
    }
    void DestroyedAmbulanceOnHit()
    {
        // Pitch is not set here, so the clip plays at whatever pitch DestroyedSound was left at.
        DestroyedSound.clip = ambulanceHittedClip;
        DestroyedSound.Play();
    }
    
}
