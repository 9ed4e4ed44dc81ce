/*
 * Runs a two-boss fight with a robot and an alien as a sequence of stages, each driven by a flag
 * that Update polls every frame until its camera move or check is done. The stages run in this
 * order: a 2D intro, a first-person round, a return to 2D, a second first-person round, and a last
 * 2D stage that loops bomb waves. Public methods such as StartAlienIntro, StartFps1, ReturnTo2d,
 * StartFps2, ReturnToLastFight and LastAttackSync are entry points for the boss scripts, and each
 * one sets the next flag. Freeze and wake steps share the disablePlayers list. The fight ends only
 * when both robotIsDead and alienIsDead are true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static MasterAudio;

public class BossFightManagger : MonoBehaviour{


    [Header("General Settings -----------")]
    public Robotst3 robotScript;
    public AlienSt3 alienScript;
    public GameObject AlienModel2d;
    public GameObject robotModel2d;
    public GameObject BossesCanvas;
    /// <summary>
    /// Read by Update and StartRobotIntro to fill the bars, and doubled in StartMusic when more
    /// than one player is found.
    /// </summary>
    public Health robotHp, alienHp;

    public Slider robotSlider, alienSlider;

    public GameObject alienSliderObj, mainCamera;
    public AudioSource fightMusic;
    public CamPlataforma camScript;

    /// <summary>
    /// While true, Update copies both bosses' CurrentHp onto the sliders every frame. StartMusic
    /// switches it on once the refill animation and HP scaling are done.
    /// </summary>
    public bool countBossesLife;
    /// <summary>
    /// Applied to the camera's farClipPlane in StartRobotIntro, not to its fieldOfView.
    /// </summary>
    public float newFov;

    /// <summary>
    /// Invisible bounds toggled as a group. They are on during 2D stages and off while the camera
    /// travels into or plays a first-person stage.
    /// </summary>
    public List<GameObject> limitsBoxesMap;

    [Header("Intro Settings -----------")]
    public ElevatorManaggerStage3 oldmusicScript;
    public Transform alienIntroPos;
    public float camSpeed;
    /// <summary>
    /// Set by StartAlienIntro. Update then slides the camera to alienIntroPos and clears the flag
    /// on arrival.
    /// </summary>
    bool moveCam;

    public bool refillRobot, refillAlien;
    /// <summary>
    /// Running fill values for the bar animation. They start at 0 and grow by refillAmmount per
    /// second; for example 50 per second fills a bar with maxValue 100 in 2 seconds.
    /// </summary>
    float currentSliderValueRobot, currentSliderValueAlien;
    public float refillAmmount;

    [Header("Cicle1 Settings -----------")]
    public Transform camCicle1Pos;
    public bool goCicle1;

    public Quaternion CamCicle1Rot;
    /// <summary>
    /// Multiplied by 100 to get degrees per second, so 0.5 turns the camera 50 degrees each second
    /// toward CamCicle1Rot.
    /// </summary>
    public float cicle1RotSpeed;

    [Header("Fps 1 Settings -----------")]
    public bool checkPlayersIdle;

    public Transform fps1PositionCam, prefps1Pos;
    public float camSpeedFps1;
    /// <summary>
    /// Players frozen for a first-person stage. Reactivate2dChars reads it to give control back,
    /// and StartFpsss and Fps2Init lift its members to yBuff. StartFps2 clears it before the second
    /// freeze.
    /// </summary>
    public List<GameObject> disablePlayers;
    public bool goForFps1Cam;

    public GameObject walls3dRoom, modelsfps1P1, modelsfpsP2;
    public GameObject p1DamageTargets, p2DamageTargets, robotDamageTargets, p1fpsHitbox, p2fpsHitbox;

    [Header("Fps 1 Continue Fix -----------")]
    public GameObject continuep1Canvas;
    public GameObject continuep2Canvas;
    public GameObject p1FpsController;
    public GameObject p2FpsController;
    /// <summary>
    /// World Y that frozen players are placed at when a first-person room is built. Their X and Z
    /// are kept.
    /// </summary>
    public float yBuff;

    public Transform RobotFpsPos;
    /// <summary>
    /// A point in fightMusic playback, in seconds, that must be reached before the first-person
    /// round starts. Start picks it from turboMode.
    /// </summary>
    public float fightMusicTimer;
    /// <summary>
    /// Set once all players are frozen. Update then waits for the music to pass fightMusicTimer
    /// before calling StartFpsss.
    /// </summary>
    public bool checkSongTimer;
    public bool keepCameraCenter;

    [Header("2d Continue Fight -----------")]
    public bool return2dCam;
    public Transform camPos2dNew;
    /// <summary>
    /// descreaseCamFov is degrees of field of view removed per second while the camera returns to
    /// 2D, down to the 30 floor.
    /// </summary>
    public float camSpeedReturn, camSpeedReturnRot, descreaseCamFov;
    /// <summary>
    /// increaseCamSpeed is added to camSpeedReturn every second once the rotation has matched. The
    /// raised speed is kept in the field, so the last 2D return starts from it.
    /// </summary>
    public float timerWallsOff, timerChars2dOn, increaseCamSpeed;

    [Header("Fps2 Fight -----------")]
    public Transform camFps2PrePos;
    public Transform camFps2Pos;
    public float camFps2Speed, camFps2Rot;
    public bool goForFps2;
    public bool reCheckPlayersIdle;
    /// <summary>
    /// Written with fightMusic.time on every frame that reCheckPlayersIdle is set.
    /// </summary>
    public float musicCurrentTime;
    /// <summary>
    /// Rotations applied to the P1 and P2 first-person models in Fps2Init.
    /// </summary>
    public Quaternion currentRotationp1, currentRotationp2;
    /// <summary>
    /// Indices 0 and 1 are adjusted for player one and 2 and 3 for player two, so the list needs
    /// four entries when player two's character is "Z".
    /// </summary>
    public List<GameObject> ZfpsModels;

    [Header("Last2d settings -----------")]
    public bool go2dLastPos;

    [Header("Bosses dead settings -----------")]
    public bool robotIsDead;
    public bool alienIsDead;
    /// <summary>
    /// Latches the ending so it runs once. From then on Update only applies the music fade and
    /// returns.
    /// </summary>
    public bool executeOnce;
    public List<GameObject> charactersOff;
    public GameObject endingManagger;
    /// <summary>
    /// Once set, fightMusic loses 0.2 volume per second, so a full-volume track is silent after 5
    /// seconds. This keeps running after the ending latch.
    /// </summary>
    public bool fadeMusic;
    /// <summary>
    /// Enabled at the end of the last 2D camera return, and disabled again by the ending block.
    /// </summary>
    public bool checklastFightBossesHp;
    /// <summary>
    /// Stops the robot explosion effect and sound from starting again on later frames while its HP
    /// stays at or below 0.
    /// </summary>
    public bool oneExplotion;
    public GameObject robotSliderObj;

    /// <summary>
    /// Refreshed from every active object tagged "Player" each time it is needed, so its contents
    /// can change between calls.
    /// </summary>
    public List<GameObject> CurrentPlayers = new List<GameObject>();

    public GameObject lightFirefpsP1, lightFirefpsP2;


    // Start is called before the first frame update
    void Start()
    {
        // The robot intro begins 4 seconds after the scene loads, and everything else chains from
        // it.
        Invoke("StartRobotIntro", 4f);
        // Both continue screens are switched to fixed spawn points for this fight.
        continuep1Canvas.GetComponent<ContinueCanvas>().useFixedSpawn = true;
        continuep2Canvas.GetComponent<ContinueCanvas>().useFixedSpawn = true;

        // The two checks are exclusive, so fightMusicTimer is always 39 without turbo mode and 36
        // with it.
        if(SettingsGamemanagger.Instance.turboMode == false)
        {
            fightMusicTimer = 39f;
        }

        if (SettingsGamemanagger.Instance.turboMode == true)
        {
            fightMusicTimer = 36f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Ending block: it halts every boss and manager coroutine, disables both boss scripts,
        // hides all players and extra characters, turns the room walls on, hides the boss bars and
        // activates the ending object.
        if (robotIsDead && alienIsDead && !executeOnce)
        {
            executeOnce = true;

            checklastFightBossesHp = false;

            //stop any routine working
            alienScript.StopAllCoroutines();
            robotScript.StopAllCoroutines();
            // This also ends a running LastAttackSync loop, since each of its restarts is started
            // on this component.
            StopAllCoroutines();

            //disaling bosses scripts
            alienScript.enabled = false;
            robotScript.enabled = false;

            // Only active tagged objects are found, so players already hidden stay as they are.
            CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));

            foreach (GameObject Player in CurrentPlayers)
            {
                Player.SetActive(false);
            }

            //disable garb
            foreach (GameObject sCharacter in charactersOff)
            {
                sCharacter.SetActive(false);
            }

            WallsONNN();

            BossesCanvas.SetActive(false);

            endingManagger.SetActive(true);

        }

        if (fadeMusic)
        {
            fightMusic.volume -= 0.2f * Time.deltaTime; 
        }

        // After the ending, none of the stage logic below runs again.
        if (executeOnce)
            return;


        if (countBossesLife == true)
        {
            robotSlider.value = robotHp.CurrentHp;
            alienSlider.value = alienHp.CurrentHp;
        }

        // Alien intro camera move. oldmusicScript is re-enabled with songDown set on every frame
        // of the move, and the limit boxes come back on arrival.
        if(moveCam == true)
        {
            mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, alienIntroPos.position, camSpeed * Time.deltaTime);
            oldmusicScript.enabled = true;
            oldmusicScript.songDown = true;
            // Unity's Vector3 equality is approximate, and MoveTowards lands exactly on the
            // target, so this test passes on the frame the camera arrives.
            if (mainCamera.transform.position == alienIntroPos.position)
            {
                moveCam = false;

                foreach(GameObject limit in limitsBoxesMap)
                {
                    limit.SetActive(true);
                }
            }
        }

        //fill bosses hp bar
        if(refillRobot == true)
        {
            // The slider shows the previous frame's value, and the flag clears as soon as the
            // running value reaches maxValue. StartMusic later sets the bar to full.
            robotSlider.value = currentSliderValueRobot;

            if(currentSliderValueRobot < robotSlider.maxValue)
            {
                currentSliderValueRobot += refillAmmount * Time.deltaTime; 
            }

            if (currentSliderValueRobot >= robotSlider.maxValue)
            {
                refillRobot = false;
            }
        }

        if (refillAlien == true)
        {
            alienSlider.value = currentSliderValueAlien;

            if (currentSliderValueAlien < alienSlider.maxValue)
            {
                currentSliderValueAlien += refillAmmount * Time.deltaTime;
            }

            if (currentSliderValueAlien >= alienSlider.maxValue)
            {
                refillAlien = false;
            }
        }


        //move camera cicle1 position
        if (goCicle1 == true)
        {
            // The first cycle's camera moves at a fixed 1 unit per second. Only reaching the
            // position clears goCicle1, so if the rotation has not finished by then it stops
            // short.
            mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, camCicle1Pos.position, 1f * Time.deltaTime);

            var valuespeed = cicle1RotSpeed * 100f * Time.deltaTime;
            mainCamera.transform.rotation = Quaternion.RotateTowards(mainCamera.transform.rotation, CamCicle1Rot, valuespeed);

            if (mainCamera.transform.position == camCicle1Pos.position)
                goCicle1 = false;
        }

        //first check if players are grounded, then disable their controls.
        if(checkPlayersIdle == true)
        {
            //getplayers
            CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));

            // A player counts as frozen only when alive and grounded. Its animator is rebound and
            // updated at time 0 to reset its pose, then movement and weapon scripts are disabled.
            foreach (GameObject p1 in CurrentPlayers)
            {
                // if they dont have free speed or jumping off
                if (p1.GetComponent<Health>().dead == false && p1.GetComponent<PlayerMovement>().ControllerGrounded == true )
                {
                    p1.GetComponent<PlayerMovement>().anim.Rebind();
                    p1.GetComponent<PlayerMovement>().anim.Update(0);
                    p1.GetComponent<PlayerMovement>().enabled = false;
                    p1.GetComponent<PlayerWeapon>().OnResetState = true;
                    p1.GetComponent<PlayerWeapon>().enabled = false;

                    // The Contains check keeps a player from being added twice across frames. The
                    // completion check runs on every frame a frozen player is seen, so it also
                    // passes once a player on a continue screen leaves play.
                    if (!disablePlayers.Contains(p1))
                    {
                        disablePlayers.Add(p1);
                    }

                    //once done, check if those players are visually disable, if so, stop this routine and activate cameramovemment
                    if (disablePlayers.Count == CurrentPlayers.Count && continuep1Canvas.activeInHierarchy == false && continuep2Canvas.activeInHierarchy == false)
                    {
                        checkPlayersIdle = false;
                        checkSongTimer = true;
                    }
                }
            }
        }

        // The round starts only once the music reaches the threshold with no continue screen open.
        // A continue screen opening here just delays the start.
        if (checkSongTimer == true && fightMusic.time >= fightMusicTimer && continuep1Canvas.activeInHierarchy == false && continuep2Canvas.activeInHierarchy == false)
        {
            StartFpsss();
            checkSongTimer = false;
        }

        //fps1camfight mode
        if (goForFps1Cam == true)
        {
            // On every frame of the camera move, looping laser and fire sounds are stopped, limit
            // boxes are kept off, and each frozen player's flame and laser sounds are ended.
            if (MasterAudio.AudioResources.BigLaserImpact.isPlaying == true || MasterAudio.AudioResources.fireBurning.isPlaying == true)
            {
                MasterAudio.AudioResources.KillFireandLaserSounds();
            }

            foreach (GameObject limit in limitsBoxesMap)
            {
                limit.SetActive(false);
            }

            foreach (GameObject Dplayers in disablePlayers)
            {
                Dplayers.GetComponent<PlayerSounds>().FlameshotSoundEnd();
                Dplayers.GetComponent<PlayerSounds>().LaserSoundEnd();
            }

            mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, fps1PositionCam.position, camSpeedFps1 * Time.deltaTime);

            if (mainCamera.transform.position == fps1PositionCam.position)
            {
                // On arrival, the player first-person controllers and the robot's shooting start,
                // and the alien begins its roar routine.
                goForFps1Cam = false;
                WakeUpPlayers();
                alienScript.StartCoroutine("RoarFps");
            }
        }

        // Set from outside. It pulls the camera back to the first-person anchor at camSpeedFps1
        // and clears itself there.
        if(keepCameraCenter == true)
        {
            mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, fps1PositionCam.position, camSpeedFps1 * Time.deltaTime);

            if (mainCamera.transform.position == fps1PositionCam.position)
                keepCameraCenter = false;
        }

        if(return2dCam == true)
        {
            // The FOV is trimmed until it is no longer above 30. It can dip slightly under, which
            // is why the arrival test accepts anything below 30.05 and then snaps the value to
            // exactly 30.
            if (mainCamera.GetComponent<Camera>().fieldOfView > 30f)
            {
                mainCamera.GetComponent<Camera>().fieldOfView -= descreaseCamFov * Time.deltaTime;
            }

            mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, camPos2dNew.position, camSpeedReturn * Time.deltaTime);

            var valuespeed = camSpeedReturnRot * 100f * Time.deltaTime;
            mainCamera.transform.rotation = Quaternion.RotateTowards(mainCamera.transform.rotation, camPos2dNew.rotation, valuespeed);

            // Once the rotation matches, the move speed keeps growing, so the camera's last
            // stretch of travel speeds up.
            if(mainCamera.transform.rotation == camPos2dNew.rotation)
            {
                camSpeedReturn += increaseCamSpeed * Time.deltaTime;
            }

            // The 2D fight resumes only when position, rotation and FOV have all settled. Players
            // get control back, the robot starts dropping bombs, the bounds return and the global
            // first-person mode is turned off.
            if (mainCamera.transform.position == camPos2dNew.position && mainCamera.transform.rotation == camPos2dNew.rotation && mainCamera.GetComponent<Camera>().fieldOfView < (30 + 0.05f))
            {
                return2dCam = false;
                mainCamera.GetComponent<Camera>().fieldOfView = 30;
                
                Reactivate2dChars();
                robotScript.StartCoroutine("DropBombs");

                foreach (GameObject limit in limitsBoxesMap)
                {
                    limit.SetActive(true);
                }

                SettingsGamemanagger.Instance.isFpsPlayMode = false;
            }
            
        }

       
//second  round//
        if (reCheckPlayersIdle == true)
        {
            musicCurrentTime = fightMusic.time;
            //getplayers
            CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));

            // The same freeze pass as the first round. Because StartFps2 emptied disablePlayers,
            // every player must be frozen again before Fps2Init runs, and unlike the first round
            // there is no wait on the music.
            foreach (GameObject p1 in CurrentPlayers)
            {
                // if they dont have free speed or jumping off
                if (p1.GetComponent<Health>().dead == false && p1.GetComponent<PlayerMovement>().ControllerGrounded == true)
                {
                    p1.GetComponent<PlayerMovement>().anim.Rebind();
                    p1.GetComponent<PlayerMovement>().anim.Update(0);
                    p1.GetComponent<PlayerMovement>().enabled = false;
                    p1.GetComponent<PlayerWeapon>().OnResetState = true;
                    p1.GetComponent<PlayerWeapon>().enabled = false;

                    if (!disablePlayers.Contains(p1))
                    {
                        disablePlayers.Add(p1);
                    }

                    //once done, check if those players are visually disable, if so, stop this routine and activate cameramovemment
                    if (disablePlayers.Count == CurrentPlayers.Count && continuep1Canvas.activeInHierarchy == false && continuep2Canvas.activeInHierarchy == false)
                    {
                        reCheckPlayersIdle = false;
                        Fps2Init();          
                    }
                }
            }
        }


        if (goForFps2 == true)
        {
            mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, camFps2Pos.position, camFps2Speed * Time.deltaTime);

            var valuespeed = camFps2Rot * 100f * Time.deltaTime;
            mainCamera.transform.rotation = Quaternion.RotateTowards(mainCamera.transform.rotation, camFps2Pos.rotation, valuespeed);

            // RotateTowards moves at camFps2Rot times 100 degrees per second. Both position and
            // rotation must match before the round starts.
            if (mainCamera.transform.position == camFps2Pos.position && mainCamera.transform.rotation == camFps2Pos.rotation)
            {
                goForFps2 = false;
                // The near clip plane goes back from the 3.6 set in Fps2Init to 0.01 for
                // first-person play, and the player controllers follow one second later.
                mainCamera.GetComponent<Camera>().nearClipPlane = 0.01f;
                robotScript.StartCoroutine("Fps2RobotRoutine");
                Invoke("WakeUpPlayers2", 1);
            }
        }

//last 2d
        if(go2dLastPos == true)
        {
            // This repeats the return2dCam move toward camPos2dNew. On arrival it arms the robot's
            // last head attack and the final HP checks instead of dropping bombs.
            if (mainCamera.GetComponent<Camera>().fieldOfView > 30f)
            {
                mainCamera.GetComponent<Camera>().fieldOfView -= descreaseCamFov * Time.deltaTime;
            }

            mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, camPos2dNew.position, camSpeedReturn * Time.deltaTime);

            var valuespeed = camSpeedReturnRot * 100f * Time.deltaTime;
            mainCamera.transform.rotation = Quaternion.RotateTowards(mainCamera.transform.rotation, camPos2dNew.rotation, valuespeed);

            if (mainCamera.transform.rotation == camPos2dNew.rotation)
            {
                camSpeedReturn += increaseCamSpeed * Time.deltaTime;
            }

            if (mainCamera.transform.position == camPos2dNew.position && mainCamera.transform.rotation == camPos2dNew.rotation && mainCamera.GetComponent<Camera>().fieldOfView < (30 + 0.05f))
            {
                go2dLastPos = false;
                mainCamera.GetComponent<Camera>().fieldOfView = 30;

                Reactivate2dChars();
                robotScript.rotHeadLastAttack = true;

                foreach (GameObject limit in limitsBoxesMap)
                {
                    limit.SetActive(true);
                }

                SettingsGamemanagger.Instance.isFpsPlayMode = false;
                checklastFightBossesHp = true;
            }
        }

        // Each boss bar is hidden the first frame its HP is at or below 0, at any stage before the
        // ending.
        if(alienScript.hpScript.CurrentHp <= 0 && alienSliderObj.activeInHierarchy == true)
        {
            alienSliderObj.SetActive(false);
        }

        if (robotScript.robotHp.CurrentHp <= 0 &&  robotSliderObj.activeInHierarchy == true)
        {
            robotSliderObj.SetActive(false);
        }


        if (checklastFightBossesHp == true)
        {
            if(alienScript.hpScript.CurrentHp <= 0)
            {
                // The alien's dead2d bool is set on every frame while its HP is at or below 0.
                alienScript.anim.SetBool("dead2d", true);
            }

            if(robotScript.robotHp.CurrentHp <= 0 && oneExplotion == false)
            {
                oneExplotion = true;
                robotScript.explotionFx.Play();
                robotScript.soundScript.ExplotionPlay();
            }
        }

    }

    void StartRobotIntro()
    {
        robotScript.StartIntro();
        // The bar maximums are taken from the bosses' HP at this moment. The robot bar then fills
        // from 0 through the refill animation.
        robotSlider.maxValue = robotHp.CurrentHp;
        robotSlider.value = 0;

        alienSlider.maxValue = alienHp.CurrentHp;
        alienSlider.value = 0;

        BossesCanvas.SetActive(true);

        refillRobot = true;

        // Uses newFov as the far clip distance.
        mainCamera.GetComponent<Camera>().farClipPlane = newFov;
    }

    public void StartAlienIntro()
    {
        //start music and move camera
        
        oldmusicScript.enabled = true;
        oldmusicScript.songDown = true;
        // Unparenting the camera lets Update move it in world space without a parent transform
        // carrying it.
        mainCamera.transform.parent = null;
        moveCam = true;
        AlienModel2d.SetActive(true);
        StartCoroutine("StartMusic");
    }

    /// <summary>
    /// Intro timeline after StartAlienIntro: at 2 seconds the alien bar appears and fills, at 5 the
    /// cycle-one camera move starts, at 8 the music and HP setup run, and at 11 the alien's first
    /// cycle begins.
    /// </summary>
    IEnumerator StartMusic()
    {
        yield return new WaitForSeconds(2f);
        alienSliderObj.SetActive(true);
        refillAlien = true;

        yield return new WaitForSeconds(3f);
        goCicle1 = true;

        yield return new WaitForSeconds(3f);
        fightMusic.Play();

        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
        // With two players, bar maximums and HP are doubled; for example, a robot with 100 HP goes
        // to 200, with a bar maximum of 200.
        if (CurrentPlayers.Count >1)
        {
            robotSlider.maxValue = (robotSlider.maxValue) * 2;
            alienSlider.maxValue = (alienSlider.maxValue) * 2;

            robotHp.CurrentHp = (robotHp.CurrentHp) * 2f;
            alienHp.CurrentHp = (alienHp.CurrentHp) * 2f;

        }

        // The bars are set to full here, whatever the refill animation reached, and the shields
        // drop so the bosses can take damage.
        robotSlider.value = robotSlider.maxValue;
        alienSlider.value = alienSlider.maxValue;
        robotHp.shieldOn = false;
        alienHp.shieldOn = false;

        countBossesLife = true;

        yield return new WaitForSeconds(3f);
        alienScript.StartCycle1(); 
    }

    public void StartForcejeo()
    {
        StartCoroutine("CicleA");
    }

    /// <summary>
    /// Four camera shakes at 0, 1, 2 and 3 seconds, with the robot crash started alongside the
    /// first.
    /// </summary>
    IEnumerator CicleA()
    {
        camScript.camNormalShake();
        robotScript.RobotCrashed();
        yield return new WaitForSeconds(1f);
        camScript.camNormalShake();
        yield return new WaitForSeconds(1f);
        camScript.camNormalShake();
        yield return new WaitForSeconds(1f);
        camScript.camNormalShake();
    }
    public void RobotExploded()
    {
        //activate alien attack
        alienScript.EndCycle1();
    }

    public void RobotRevive()
    {
        //activate robot Shooting attack
       
        robotScript.RobotStartCycle2();
    }

    public void StartFps1()
    {
        // The freeze check is armed 4 seconds after the call.
        Invoke("SincronizeFpsA", 4f);
    }

    void SincronizeFpsA()
    {
        checkPlayersIdle = true;
    }

    /// <summary>
    /// Builds the first-person room: it brings a slowed time scale up to 1 or 1.2 depending on
    /// turbo mode (it never lowers it), snaps the camera to its pre-position, raises frozen
    /// players, and sets up per-player models and targets.
    /// </summary>
    void StartFpsss()
    {
        if (SettingsGamemanagger.Instance.turboMode == false && Time.timeScale < 1f)
        {
            Time.timeScale = 1f;
        }

        if (SettingsGamemanagger.Instance.turboMode == true && Time.timeScale < 1.2f)
        {
            Time.timeScale = 1.2f;
        }

        mainCamera.transform.position = prefps1Pos.position;
        mainCamera.transform.rotation = prefps1Pos.rotation;

        checkPlayersIdle = false;

        walls3dRoom.SetActive(true);

        foreach (GameObject limit in limitsBoxesMap)
        {
            limit.SetActive(false);
        }

        foreach (GameObject dPlayers in disablePlayers)
        {
            dPlayers.transform.position = new Vector3(dPlayers.transform.position.x, yBuff, dPlayers.transform.position.z);
        }

        // Models and hitboxes are shown only for players still in the game. The damage target
        // offsets swap: (-1, -0.35, 2) and (0.2, -0.4, 2) trade between P1 and P2 depending on
        // which one is out.
        if (SettingsGamemanagger.Instance.p1GameOver == false)
        {
            modelsfps1P1.SetActive(true);
            p1DamageTargets.transform.localPosition = new Vector3(-1f, -0.35f, 2);
            p1fpsHitbox.SetActive(true);
        }

        if (SettingsGamemanagger.Instance.p1GameOver==true)
        {
            modelsfps1P1.SetActive(false);
            p1DamageTargets.transform.localPosition = new Vector3(0.2f, -0.4f, 2);
            p1fpsHitbox.SetActive(false);
        }

        if (SettingsGamemanagger.Instance.p2GameOver == false)
        {
            modelsfpsP2.SetActive(true);
            p2DamageTargets.transform.localPosition = new Vector3(0.2f, -0.4f, 2);
            p2fpsHitbox.SetActive(true);
        }

        if (SettingsGamemanagger.Instance.p2GameOver == true)
        {
            
            p2DamageTargets.transform.localPosition = new Vector3(-1f, -0.35f, 2);
            p2fpsHitbox.SetActive(false);
        }
        
        // The robot is moved to its first-person spot, and the camera gets a near clip of 0.01 and
        // a 40 degree FOV before it starts travelling.
        robotScript.gameObject.transform.position = RobotFpsPos.position;
        mainCamera.GetComponent<Camera>().nearClipPlane = 0.01f;
        mainCamera.GetComponent<Camera>().fieldOfView = 40f;
        SettingsGamemanagger.Instance.isFpsPlayMode = true;
        goForFps1Cam = true;
    }

    /// <summary>
    /// Called when the first-person camera arrives. It shows the controllers of players still in
    /// the game, then starts the robot's first-person fight and its shooting routine.
    /// </summary>
    void WakeUpPlayers()
    {
        if (SettingsGamemanagger.Instance.p1GameOver == false)
        {
            p1FpsController.SetActive(true);
        }
        
        if (SettingsGamemanagger.Instance.p2GameOver == false)
        {
            // P2's controller is placed at local X 0.1 and Y 0 before being shown, keeping its
            // local Z.
            p2FpsController.transform.localPosition = new Vector3(0.1f, 0, p2FpsController.transform.localPosition.z);

            p2FpsController.SetActive(true);
        }
       
        robotScript.fps1Fight = true;
        robotScript.StartCoroutine("FpsShoot");
    }

    /// <summary>
    /// Ends the first round: the robot goes back to 2D, the camera jumps to a fixed world point and
    /// return2dCam takes over, and controllers and fire lights are hidden. WallsOfff runs after
    /// timerWallsOff seconds.
    /// </summary>
    public void ReturnTo2d()
    {
        robotScript.RetunTo2dFight();
        mainCamera.transform.position = new Vector3(184.9187f, 4.2f, -2.59f);
        return2dCam = true;

        p1FpsController.SetActive(false);
        lightFirefpsP1.SetActive(false);
        p2FpsController.SetActive(false);
        lightFirefpsP2.SetActive(false);
        Invoke("WallsOfff", timerWallsOff);
    }

    /// <summary>
    /// Tears down the room and places every active player at X 177, Y 0 with their Z kept, then
    /// re-enables the bounds.
    /// </summary>
    public void WallsOfff()
    {
        modelsfps1P1.SetActive(false);
        modelsfpsP2.SetActive(false);
        walls3dRoom.SetActive(false);

        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
        foreach(GameObject Player in CurrentPlayers)
        {
            Player.transform.position = new Vector3(177, 0, Player.transform.position.z);
        }

        //reactivate players position and limit boxes
        foreach (GameObject limit in limitsBoxesMap)
        {
            limit.SetActive(true);
        }
    }

    /// <summary>
    /// The same teardown as WallsOfff, but players are placed at X 170.
    /// </summary>
    public void WallsOfff2()
    {
        modelsfps1P1.SetActive(false);
        modelsfpsP2.SetActive(false);
        walls3dRoom.SetActive(false);

        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
        foreach (GameObject Player in CurrentPlayers)
        {
            Player.transform.position = new Vector3(170, 0, Player.transform.position.z);
        }

        //reactivate players position and limit boxes
        foreach (GameObject limit in limitsBoxesMap)
        {
            limit.SetActive(true);
        }
    }

    /// <summary>
    /// Re-enables movement and weapons for every player frozen in the last freeze pass, clearing
    /// the grenade animation flag and the weapon reset state.
    /// </summary>
    void Reactivate2dChars()
    {
        foreach (GameObject Dplayers in disablePlayers)
        {
            Dplayers.GetComponent<PlayerMovement>().enabled = true;
            Dplayers.GetComponent<PlayerMovement>().onGrenadeAnimation = false;
            Dplayers.GetComponent<PlayerWeapon>().enabled = true;
            Dplayers.GetComponent<PlayerWeapon>().OnResetState = false;
        }
    }

    /// <summary>
    /// Clearing the list first makes the next freeze pass count players from zero.
    /// </summary>
    public void StartFps2()
    {
        disablePlayers.Clear();
        reCheckPlayersIdle = true;
    }

    /// <summary>
    /// Builds the second first-person room with the same time-scale floor as StartFpsss. It places
    /// the alien and the robot damage targets at fixed spots, sets up per-player models and
    /// targets, and starts the camera move with goForFps2.
    /// </summary>
    void Fps2Init()
    {
        if (SettingsGamemanagger.Instance.turboMode == false && Time.timeScale < 1f)
        {
            Time.timeScale = 1f;
        }

        if (SettingsGamemanagger.Instance.turboMode == true && Time.timeScale < 1.2f)
        {
            Time.timeScale = 1.2f;
        }

        foreach (GameObject limit in limitsBoxesMap)
        {
            limit.SetActive(false);
        }

        walls3dRoom.SetActive(true);

        mainCamera.transform.position = camFps2PrePos.position;
        mainCamera.transform.rotation = camFps2PrePos.rotation;

        alienScript.gameObject.transform.position = new Vector3(168.32f, 2.29f, 1.5f);

        // Clearing the flag here stops the freeze pass even though Update also cleared it just
        // before the call.
        reCheckPlayersIdle = false;

        robotDamageTargets.transform.localPosition = new Vector3(-2.13f, 1.38f, 11.12f);

        //set fps models and damagetargets p1
        if (SettingsGamemanagger.Instance.p1GameOver == false)
        {
            // Both players' first-person models stand at the same X, with P1 at Z -2.22 and P2 at
            // Z -3.1.
            modelsfps1P1.transform.position = new Vector3(161.1155f, 0, -2.22f);
            modelsfps1P1.transform.rotation = currentRotationp1;
            modelsfps1P1.SetActive(true);

            p1DamageTargets.transform.localPosition = new Vector3(-0.771f, -0.35f, 3.18f);
            p1fpsHitbox.SetActive(true);
            p1fpsHitbox.transform.localPosition = new Vector3(-0.771f, -0.35f, 3.18f);

            // For character "Z", the two first-person models are lowered by 0.3 and flattened to
            // 0.9 depth.
            if(SettingsGamemanagger.Instance.p1Character == "Z")
            {
                ZfpsModels[0].transform.localPosition = new Vector3(0, -0.3f, 0);
                ZfpsModels[0].transform.localScale = new Vector3(1, 1, 0.9f);

                ZfpsModels[1].transform.localPosition = new Vector3(0, -0.3f, 0);
                ZfpsModels[1].transform.localScale = new Vector3(1, 1, 0.9f);
            }
        }

        if (SettingsGamemanagger.Instance.p1GameOver == true)
        {
            modelsfps1P1.SetActive(false);

            // The damage target offsets swap here as well: (-0.771, -0.35, 3.18) and (0.1, -0.35,
            // 2.95) trade between P1 and P2 when one of them is out.
            p1DamageTargets.transform.localPosition = new Vector3(0.1f, -0.35f, 2.95f);
            p1fpsHitbox.SetActive(false);
        }

       

        //p2
        if (SettingsGamemanagger.Instance.p2GameOver == false)
        {
            modelsfpsP2.transform.position = new Vector3(161.1155f, 0, -3.1f);
            modelsfpsP2.transform.rotation = currentRotationp2;
            modelsfpsP2.SetActive(true);

            p2DamageTargets.transform.localPosition = new Vector3(0.1f, -0.35f, 2.95f);
            p2fpsHitbox.SetActive(true);
            p2fpsHitbox.transform.localPosition = new Vector3(0.1f, -0.35f, 2.95f);

            if (SettingsGamemanagger.Instance.p2Character == "Z")
            {
                ZfpsModels[2].transform.localPosition = new Vector3(0, -0.3f, 0);
                ZfpsModels[2].transform.localScale = new Vector3(1, 1, 0.9f);

                ZfpsModels[3].transform.localPosition = new Vector3(0, -0.3f, 0);
                ZfpsModels[3].transform.localScale = new Vector3(1, 1, 0.9f);
            }
        }

        if (SettingsGamemanagger.Instance.p2GameOver == true)
        {
            p2DamageTargets.transform.localPosition = new Vector3(-0.771f, -0.35f, 3.18f);
            p2fpsHitbox.SetActive(false);
        }


        Invoke("WallsONNN", 1f);

        //avoid problems with player falling down map thanks to wall invisible
        foreach (GameObject dPlayers2 in disablePlayers)
        {
            dPlayers2.transform.position = new Vector3(dPlayers2.transform.position.x, yBuff, dPlayers2.transform.position.z);
        }


        // A 3.6 near clip is kept during the camera's travel and reset to 0.01 when it arrives.
        mainCamera.GetComponent<Camera>().nearClipPlane = 3.4f + 0.2f;
        goForFps2 = true;

        SettingsGamemanagger.Instance.isFpsPlayMode = true;
    }

    void WallsONNN()
    {
        walls3dRoom.SetActive(true);
    }

    /// <summary>
    /// Shows the first-person controllers of players still in the game, one second after the
    /// second-round camera arrives. P1 is placed at local X 0 and P2 at 0.1, with Y 0 and Z kept.
    /// </summary>
    void WakeUpPlayers2()
    {
        if (SettingsGamemanagger.Instance.p1GameOver == false)
        {
            p1FpsController.transform.localPosition = new Vector3(0, 0, p1FpsController.transform.localPosition.z);
            p1FpsController.SetActive(true);
        }
        
        if (SettingsGamemanagger.Instance.p2GameOver == false)
        {
            p2FpsController.transform.localPosition = new Vector3(0.1f, 0, p2FpsController.transform.localPosition.z);
            p2FpsController.SetActive(true);
        }
    }

    /// <summary>
    /// Must be started with StartCoroutine by the caller. It hides the controllers and fire lights,
    /// snaps the camera to the second-round pre-position and flattens the alien model to Z 0. After
    /// 2 seconds it starts the last 2D camera return, and 1 second later it clears the room walls.
    /// </summary>
    public IEnumerator ReturnToLastFight()
    {
        p1FpsController.SetActive(false);
        p2FpsController.SetActive(false);
        lightFirefpsP1.SetActive(false);
        lightFirefpsP2.SetActive(false);

        mainCamera.transform.position = camFps2PrePos.position;
        mainCamera.transform.rotation = camFps2PrePos.rotation;

        AlienModel2d.transform.position = new Vector3(AlienModel2d.transform.position.x, AlienModel2d.transform.position.y, 0);

        robotScript.soundScript.SmokeSoundPlay();


        yield return new WaitForSeconds(2f);
        go2dLastPos = true;

        yield return new WaitForSeconds(1f);
        WallsOfff2();
    }

    /// <summary>
    /// Bomb and roar loop for the last stage. Five waves are spaced 10.5 seconds apart, starting
    /// after 1 second, and each is followed 4 seconds later by a 0.5 second alien roar pulse. The
    /// pattern restarts about 53.5 seconds in, counting in scaled time.
    /// </summary>
    public IEnumerator LastAttackSync()
    {
        yield return new WaitForSeconds(1f);
        // A wave is skipped once the robot's HP reaches 0, but the loop's timing carries on.
        if (robotScript.robotHp.CurrentHp > 0f)
        {
            robotScript.StartCoroutine("DropBombsLast1");
        }
      

        yield return new WaitForSeconds(4f);
        if(alienScript.hpScript.CurrentHp > 0f)
        {
            alienScript.anim.SetBool("LoopRoar", true);
        }
        
        yield return new WaitForSeconds(0.5f);
        // LoopRoar is cleared even when the alien is dead, so the bool is never left set.
        alienScript.anim.SetBool("LoopRoar", false);

      

        yield return new WaitForSeconds(6f);
        if (robotScript.robotHp.CurrentHp > 0f)
        {
            robotScript.StartCoroutine("DropBombsLast2");
        }
        
        yield return new WaitForSeconds(4f);
        if (alienScript.hpScript.CurrentHp > 0f)
        {
            alienScript.anim.SetBool("LoopRoar", true);
        }

        yield return new WaitForSeconds(0.5f);
        alienScript.anim.SetBool("LoopRoar", false);

      

        yield return new WaitForSeconds(6f);
        if (robotScript.robotHp.CurrentHp > 0f)
        {
            robotScript.StartCoroutine("DropBombsLast3");
        }
      
        yield return new WaitForSeconds(4f);
        if (alienScript.hpScript.CurrentHp > 0f)
        {
            alienScript.anim.SetBool("LoopRoar", true);
        }

        yield return new WaitForSeconds(0.5f);
        alienScript.anim.SetBool("LoopRoar", false);

       
        yield return new WaitForSeconds(6f);
        if (robotScript.robotHp.CurrentHp > 0f)
        {
            robotScript.StartCoroutine("DropBombsLast4");
        }
       
        yield return new WaitForSeconds(4f);
        if (alienScript.hpScript.CurrentHp > 0f)
        {
            alienScript.anim.SetBool("LoopRoar", true);
        }

        yield return new WaitForSeconds(0.5f);
        alienScript.anim.SetBool("LoopRoar", false);

       

        yield return new WaitForSeconds(6f);
        if (robotScript.robotHp.CurrentHp > 0f)
        {
            robotScript.StartCoroutine("DropBombsLast5");
        }
     
        yield return new WaitForSeconds(4f);
        if (alienScript.hpScript.CurrentHp > 0f)
        {
            alienScript.anim.SetBool("LoopRoar", true);
        }

        yield return new WaitForSeconds(0.5f);
        alienScript.anim.SetBool("LoopRoar", false);

        

        yield return new WaitForSeconds(6f);

        // The loop restarts by name on this component and runs until a StopAllCoroutines here,
        // such as the one in the ending block, ends it.
        StartCoroutine("LastAttackSync");
    }
}
