/*
 * Runs a two-player boss fight as a chain of phases, each driven by a boolean flag that Update
 * checks every frame. Each phase clears its own flag and sets the next, either directly or through
 * Invoke and a coroutine. The order is: the camera flies through four intro waypoints, then the
 * boss sweeps a back laser, then gathers and spreads the laser-wall emitters, then the camera
 * swings to the front while six laser walls fire, and last the camera moves to a side view and
 * Stage2BossPartB is enabled. The player list is refreshed by tag at several points and told about
 * each camera change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Playables;

public class Stage2BossSheBot : MonoBehaviour
{
    [Header("General Settings -----------")]
    public GameObject MainCamera;
    public Animator anim;
    public GameObject model3D;
    public bool onIntro;
    public bool onBackPos;
    public bool onFrontPos;
    public Stage2BossSound soundScript;
    public List<GameObject> limitWalls;
    public Transform upBackPos;

    [Header("Movement Settings -----------")]
    public float speedX;
    public float rotSpeed;
    public Quaternion leftRot2D, rightRot2D;
    public bool moveEspalda;

    [Header("Levitate Settings -----------")]
    bool Up;
    public Transform YposMin,YposMax;
    public float Yspeed;
    public bool levitateWallLasers;

    [Header("Camera Settings -----------")]
    public bool playerBackPosition;
    public bool playerSidePosition, playersFrontPosition, introPosition;
    public Transform camBackPosition, cam2dPosition,camFrontPosition;
    public List<Transform> camIntroPosition;
    public List<float> camMoveSpeeds, camRotSpeed;
    public float cam2DNear;
    public float cam3dBackNear;
    public GameObject cam3dHelmetAndCanvas;
    /// <summary>
    /// Index of the intro waypoint the camera is heading to. It only grows, from 0 to 3, so
    /// camIntroPosition needs at least four entries.
    /// </summary>
    int currentIntroPosition;

    [Header("BackAttack Laser Settings --")]
    public bool attackBLaser;
    public Quaternion leftRotationBLaser;
    public Quaternion rightRotationBLaser;
    public Quaternion startRotationBLaser;
    public float speedBLaser;
    public bool goLeft;
    public float TimeAttackBLaser;
    /// <summary>
    /// Seconds spent in the back-laser attack. It is reset to 0 once it reaches TimeAttackBLaser.
    /// </summary>
    float elapsedBLaser;
    public GameObject BLaserModel;
    public List<GameObject> LasersBLaser;
    public GameObject visor;
    public Color visorNormalColor, visorBLaserColor;
    public GameObject BLlight;
    public Color lightWhite, lightBlue;
    public bool goWhite;
    public float timeChangeColor;
    public Slider blaserSlider;
    public float ammountBlLaser;
    public TMP_Text XvalueBlLaser, yvalueBlLaser, zvalueBlLaser;
    /// <summary>
    /// Base number for the X/Y/Z readouts. StartBackLaserAttack sets it to 235, and the sweep shows
    /// it with small fixed offsets.
    /// </summary>
    int textValue;
    /// <summary>
    /// Set when the back-laser attack ends. It is cleared only once the model is back at its start
    /// rotation and the slider has refilled to at least 6.
    /// </summary>
    bool prepareRedLasersAttack;
    /// <summary>
    /// Turns the laser model toward startRotationBLaser during the three seconds between the end of
    /// the intro and StartBackLaserAttack.
    /// </summary>
    bool center3dModel;
    public float playersSpeedToZ;
    public bool moveTheCameraOnBack;
    public Transform camDwnMove;
    public float camDwnSpeed;
    public bool upcamDwnMove;

    [Header("Pre LasersGrid Settings --")]
    public TMP_Text TargetText;
    public bool preLasersWallCenter;
    public bool allPreLasersToPos;
    public float laserWallCenterSpeed;
    public float laserWallMassSpeed;
    public Transform laserWallIntroCenterPos;
    public List<Transform> laserWallSpawners;
    public List<GameObject> LaserWallSuperMass;
    public float timeAllReadyWallLaser;
    /// <summary>
    /// Seconds since the emitters started spreading. The camera moves on at timeAllReadyWallLaser
    /// whether or not the emitters have arrived.
    /// </summary>
    float elapsedReadyWallLaser;
    public Transform weaponSpawner;
    public GameObject WallLlight;
    public Color lightOrange;
    public Color lightYellow;
    public bool goOrange;
    public float timeChangeColorWall;
    public bool setCameraOnFrontWall;
    bool useOrangeLight;
    public Transform cam3dModelPosBack;
    bool visorOrange;
    public Color lightOrangevisor;
    public Color lightYellowvisor;

    [Header("LasersGrid Settings --")]
    public List<GameObject> laserWalls;
    public float nextWallTime;
    public List<float> laserWallSpeed;
    /// <summary>
    /// Index of the next laser wall to fire. The coroutine raises it to 5, so laserWalls and
    /// laserWallSpeed need six entries each.
    /// </summary>
    int currentWall;
    public ScrollStage stageControl;

    /// <summary>
    /// Refilled from the "Player" tag during the intro, the front-camera move and the side-camera
    /// arrival. The coroutine uses whatever list was stored last.
    /// </summary>
    public List<GameObject> CurrentPlayers = new List<GameObject>();

    public CanvasGroup alphap1, alphap2;
    // Start is called before the first frame update
    void Start()
    {
        //set camera
        MainCamera.transform.position = camIntroPosition[0].position;
        MainCamera.transform.rotation = camIntroPosition[0].rotation;
        MainCamera.GetComponent<Camera>().fieldOfView = 30;
        MainCamera.GetComponent<Camera>().nearClipPlane = cam3dBackNear;
        cam3dHelmetAndCanvas.SetActive(true);
        foreach (GameObject wall in limitWalls)
        {
            wall.SetActive(false);
        }
        soundScript.PlayJetSound();
        alphap1.alpha = 0;
        alphap2.alpha = 0;
        // The shared settings singleton is told that the bike uses its back camera. The flag is
        // cleared when the laser walls begin.
        SettingsGamemanagger.Instance.isBikeBackCam = true;
    }

    // Update is called once per frame
    void Update()
    {
        // While the intro runs, the players are looked up again every frame and each one is sent
        // BikerReceiveInfoFromBoss.
        if (onIntro)
        {
            //get players
            CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));

            //send info to players
            foreach (GameObject player in CurrentPlayers)
            {
                player.GetComponent<playerBikeHitbox>().BikerReceiveInfoFromBoss();
            }

            //intro animation
            MainCamera.transform.position = Vector3.MoveTowards(MainCamera.transform.position, camIntroPosition[currentIntroPosition].position, camMoveSpeeds[0] * Time.deltaTime);
            // The speed is scaled by 100, so a camRotSpeed[0] of 1 turns the camera at 100 degrees
            // per second.
            float step = camRotSpeed[0] * 100 * Time.deltaTime;
            MainCamera.transform.rotation = Quaternion.RotateTowards(MainCamera.transform.rotation, camIntroPosition[currentIntroPosition].rotation, step);

            // Exact equality works here because MoveTowards lands on the target once the remaining
            // distance is shorter than one step. The index stops at 3, the last waypoint.
            if (MainCamera.transform.position == camIntroPosition[currentIntroPosition].position && currentIntroPosition < 3)
            {
                currentIntroPosition += 1;
            }

            // Reaching waypoint 3 ends the intro. The model starts centering, the camera starts
            // its back bob, and the laser attack is scheduled.
            if (MainCamera.transform.position == camIntroPosition[3].position)
            {
                onIntro = false;
                center3dModel = true;
                onBackPos = true;

                //send info to players
                CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));

                foreach (GameObject player in CurrentPlayers)
                {
                    player.GetComponent<playerBikeHitbox>().BikerReceiveInfoFromBoss();
                }

                moveTheCameraOnBack = true;
                // The three-second delay gives center3dModel time to turn the laser model to its
                // start rotation.
                Invoke("StartBackLaserAttack", 3);
            }
        }

        // Moves the camera back and forth between camDwnMove and intro waypoint 3. upcamDwnMove
        // picks the direction, and the bob runs until the laser-wall setup clears
        // moveTheCameraOnBack.
        if (moveTheCameraOnBack)
        {
            //move cam down
            if (!upcamDwnMove)
            {
                MainCamera.transform.position = Vector3.MoveTowards(MainCamera.transform.position, camDwnMove.position, (camDwnSpeed) * Time.deltaTime);

                if(MainCamera.transform.position == camDwnMove.position)
                {
                    upcamDwnMove = true;
                }
            }

            //move cam front
            if (upcamDwnMove)
            {
                MainCamera.transform.position = Vector3.MoveTowards(MainCamera.transform.position, camIntroPosition[3].position, (camDwnSpeed) * Time.deltaTime);

                if (MainCamera.transform.position == camIntroPosition[3].position)
                {
                    upcamDwnMove = false;
                }
            }
        }

        if (center3dModel)
        {
            // The factor is 200, against 100 in the sweep, so centering turns twice as fast as the
            // attack swing.
            float ste = speedBLaser * 200 * Time.deltaTime;
            BLaserModel.transform.rotation = Quaternion.RotateTowards(BLaserModel.transform.rotation, startRotationBLaser, ste);
        }

        if (attackBLaser)
        {
            // The slider starts at TimeAttackBLaser. With ammountBlLaser at 1 it drains about one
            // unit per second and is near empty when the timer ends.
            blaserSlider.value -= ammountBlLaser * Time.deltaTime;

            //colours
            if (goWhite)
            {
                // Lerp only closes in on the target. The flip relies on Unity's Color equality,
                // which accepts colors that are close enough.
                BLlight.GetComponent<Light>().color = Color.Lerp(BLlight.GetComponent<Light>().color, lightWhite, (timeChangeColor) * Time.deltaTime);
                if (BLlight.GetComponent<Light>().color == lightWhite)
                {
                    goWhite = false;
                }
            }
            // This is a separate if rather than an else, so the frame that sets goWhite to false
            // also starts fading back toward blue.
            if (!goWhite)
            {
                BLlight.GetComponent<Light>().color = Color.Lerp(BLlight.GetComponent<Light>().color, lightBlue, (timeChangeColor) * Time.deltaTime);
                if (BLlight.GetComponent<Light>().color == lightBlue)
                {
                    goWhite = true;
                }
            }

            // With textValue 235, the left swing shows X 0.240, Y 0.242 and Z 0.246, and the right
            // swing shows 0.230, 0.228 and 0.224.
            if (goLeft)
            {
                int r = textValue + 5;
                int s = textValue + 7;
                int t = textValue + 11;
                XvalueBlLaser.text = "X 0." + r.ToString();
                yvalueBlLaser.text = "Y 0." + s.ToString();
                zvalueBlLaser.text = "Z 0." + t.ToString();

                float step = speedBLaser * 100 * Time.deltaTime;
                BLaserModel.transform.rotation = Quaternion.RotateTowards(BLaserModel.transform.rotation, leftRotationBLaser, step);

                // Unity's quaternion equality allows tiny differences, so the swing flips once the
                // model reaches the left limit.
                if(BLaserModel.transform.rotation == leftRotationBLaser)
                {
                    goLeft = false;
                }
            }
            if (!goLeft)
            {
                int r = textValue - 5;
                int s = textValue - 7;
                int t = textValue - 11;
                XvalueBlLaser.text = "X 0." + r.ToString();
                yvalueBlLaser.text = "Y 0." + s.ToString();
                zvalueBlLaser.text = "Z 0." + t.ToString();

                float step = speedBLaser * 100 * Time.deltaTime;
                BLaserModel.transform.rotation = Quaternion.RotateTowards(BLaserModel.transform.rotation, rightRotationBLaser, step);

                if (BLaserModel.transform.rotation == rightRotationBLaser)
                {
                    goLeft = true;
                }
            }

            elapsedBLaser += Time.deltaTime;
            // When the timer runs out, the first laser's playersHitted list is cleared, all lasers
            // are hidden, the visor and light are reset, and the readouts switch to an
            // announcement.
            if (elapsedBLaser >= TimeAttackBLaser)
            {
                attackBLaser = false;
                elapsedBLaser = 0;
                LasersBLaser[0].GetComponent<Hovl_Laser>().playersHitted.Clear();
                foreach (GameObject Laser in LasersBLaser)
                {
                    Laser.SetActive(false);
                }

                visor.GetComponent<MeshRenderer>().material.color = visorNormalColor;
                BLlight.SetActive(false);

                //change attack
                prepareRedLasersAttack = true;
                TargetText.text = "STARTING";
                XvalueBlLaser.text = "MULTIPLE";
                yvalueBlLaser.text = "LASER";
                zvalueBlLaser.text = "ATTACK...";
            }
        }

        if (prepareRedLasersAttack)
        {
            // The slider refills at twice its drain rate. The next phase waits for a value of at
            // least 6, so the slider's maximum must allow 6.
            blaserSlider.value += ammountBlLaser * 2 * Time.deltaTime;
            float step = speedBLaser * 100 * Time.deltaTime;
            BLaserModel.transform.rotation = Quaternion.RotateTowards(BLaserModel.transform.rotation, startRotationBLaser, step);

            if (BLaserModel.transform.rotation == startRotationBLaser && blaserSlider.value >= 6)
            {
                prepareRedLasersAttack = false;
                PreLaserWallStartSet();
            }
        }

        // While the emitters gather at the center, the visor color pulses between orange and
        // yellow in the same two-way fade as the laser light.
        if (preLasersWallCenter)
        {
            //visor color
            if (visorOrange)
            {
                visor.GetComponent<MeshRenderer>().material.color = Color.Lerp(visor.GetComponent<MeshRenderer>().material.color, lightOrangevisor, (timeChangeColorWall) * Time.deltaTime);
                if (visor.GetComponent<MeshRenderer>().material.color == lightOrangevisor)
                {
                    visorOrange = false;
                }
            }
            if (!visorOrange)
            {
                visor.GetComponent<MeshRenderer>().material.color = Color.Lerp(visor.GetComponent<MeshRenderer>().material.color, lightYellowvisor, (timeChangeColorWall) * Time.deltaTime);
                if (visor.GetComponent<MeshRenderer>().material.color == lightYellowvisor)
                {
                    visorOrange = true;
                }
            }

            for (int i = 0; i < LaserWallSuperMass.Count; i++)
            {
                LaserWallSuperMass[i].transform.position = Vector3.MoveTowards(LaserWallSuperMass[i].transform.position, laserWallIntroCenterPos.position, 
                    (laserWallCenterSpeed) * Time.deltaTime);
            }

            // Only the first emitter is checked. All of them start at weaponSpawner and move at
            // the same speed, so they reach the center on the same frame.
            if (LaserWallSuperMass[0].transform.position == laserWallIntroCenterPos.position)
            {
                preLasersWallCenter = false;
                allPreLasersToPos = true;
                soundScript.PlayOpenWallPoints();
            }
        }

        if (allPreLasersToPos)
        {
            for (int i = 0; i < LaserWallSuperMass.Count; i++)
            {
                // Emitter i flies to spawner i, so laserWallSpawners needs at least as many
                // entries as LaserWallSuperMass.
                LaserWallSuperMass[i].transform.position = Vector3.MoveTowards(LaserWallSuperMass[i].transform.position, 
                    laserWallSpawners[i].position, (laserWallMassSpeed) * Time.deltaTime);
            }

            elapsedReadyWallLaser += Time.deltaTime;
            if(elapsedReadyWallLaser >= timeAllReadyWallLaser)
            {
                // The helmet and canvas object is unparented before ModelsOnOff hides it 0.1
                // seconds later.
                cam3dHelmetAndCanvas.transform.parent = null;

                allPreLasersToPos = false;
                elapsedReadyWallLaser = 0;
                setCameraOnFrontWall = true;
                useOrangeLight = true;
                WallLlight.SetActive(true);
                Invoke("ModelsOnOff", 0.1f);
                // Stopping the back bob here keeps it from fighting the front-camera move, which
                // writes the camera position in the same frame.
                moveTheCameraOnBack = false;

                soundScript.StopJetSound();
                SettingsGamemanagger.Instance.isBikeBackCam = false;
                SettingsGamemanagger.Instance.isBikeFrontCam = true;
            }
        }

        //change colour
        if (useOrangeLight)
        {
            if (goOrange)
            {
                WallLlight.GetComponent<Light>().color = Color.Lerp(WallLlight.GetComponent<Light>().color, lightOrange, (timeChangeColorWall) * Time.deltaTime);
                if (WallLlight.GetComponent<Light>().color == lightOrange)
                {
                    goOrange = false;
                }
            }
            if (!goOrange)
            {
                WallLlight.GetComponent<Light>().color = Color.Lerp(WallLlight.GetComponent<Light>().color, lightYellow, (timeChangeColorWall) * Time.deltaTime);
                if (WallLlight.GetComponent<Light>().color == lightYellow)
                {
                    goOrange = true;
                }
            }
        }

        // Both the front-camera move and its rotation use index 1 of the speed lists. The players
        // are sent BikerReceiveInfo2 on every frame of the move.
        if (setCameraOnFrontWall)
        {
            //get players
            CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));

            //send info to players
            foreach (GameObject player in CurrentPlayers)
            {
                player.GetComponent<playerBikeHitbox>().BikerReceiveInfo2();
            }

            MainCamera.transform.position = Vector3.MoveTowards(MainCamera.transform.position, camFrontPosition.position, camMoveSpeeds[1] * Time.deltaTime);
            float step = camRotSpeed[1] * 100 * Time.deltaTime;
            MainCamera.transform.rotation = Quaternion.RotateTowards(MainCamera.transform.rotation, camFrontPosition.rotation, step);

            if (MainCamera.transform.position == camFrontPosition.position && MainCamera.transform.rotation == camFrontPosition.rotation)
            {
                // The near clip goes to 3 for the front view, and the wall attack starts only
                // after the camera has reached both the position and the rotation.
                MainCamera.GetComponent<Camera>().nearClipPlane = 3;
                setCameraOnFrontWall = false;
                StartCoroutine("LaserWallsAttack");
            }
        }

        // The model bobs between YposMin and YposMax only while it is active, which happens only
        // after Model3dOn runs.
        if (levitateWallLasers)
        {
            if (model3D.activeInHierarchy)
            {
                if (Up)
                {
                    model3D.transform.position = Vector3.MoveTowards(model3D.transform.position, YposMax.position, Yspeed * Time.deltaTime);
                    if (model3D.transform.position == YposMax.position)
                    {
                        Up = false;
                    }
                }
                if (!Up)
                {
                    model3D.transform.position = Vector3.MoveTowards(model3D.transform.position, YposMin.position, Yspeed * Time.deltaTime);
                    if (model3D.transform.position == YposMin.position)
                    {
                        Up = true;
                    }
                }
            }
        }

        // Movement uses camMoveSpeeds[0] and rotation uses camRotSpeed[1]. The field of view grows
        // by one degree per frame, whatever the frame time, so going from 30 to 34 takes four
        // frames.
        if (playerSidePosition)
        {
            MainCamera.transform.position = Vector3.MoveTowards(MainCamera.transform.position, cam2dPosition.position, camMoveSpeeds[0] * Time.deltaTime);
            float step = camRotSpeed[1] * 100 * Time.deltaTime;

            if (MainCamera.GetComponent<Camera>().fieldOfView < 34)
            {
                MainCamera.GetComponent<Camera>().fieldOfView += 1;
            }
            MainCamera.transform.rotation = Quaternion.RotateTowards(MainCamera.transform.rotation, cam2dPosition.rotation, step);

            // On arrival, levitation stops, the root snaps to upBackPos, the limit walls turn on,
            // the players get bikerReceiveInformation3, the model is hidden and Stage2BossPartB
            // takes over.
            if (MainCamera.transform.position == cam2dPosition.position && MainCamera.transform.rotation == cam2dPosition.rotation)
            {
                playerSidePosition = false;
                levitateWallLasers = false;
                transform.position = upBackPos.position;
                model3D.transform.position = transform.position;

                //get players
                CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
                //activate limit walls
                foreach (GameObject wall in limitWalls)
                {
                    wall.SetActive(true);
                }

                //send info to players
                foreach (GameObject player in CurrentPlayers)
                {
                    player.GetComponent<playerBikeHitbox>().bikerReceiveInformation3();
                }

                model3D.SetActive(false);
                GetComponent<Stage2BossPartB>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Called by Invoke three seconds after the intro. It stops the centering, starts the sweep and
    /// fills the slider to the attack length so that it drains in step with the timer.
    /// </summary>
    void StartBackLaserAttack()
    {
        center3dModel = false;
        attackBLaser = true;
        BLaserModel.GetComponent<Animator>().SetBool("Shoot", true);
        blaserSlider.value = TimeAttackBLaser;
        foreach (GameObject Laser in LasersBLaser)
        {
            Laser.SetActive(true);
        }
        visor.GetComponent<MeshRenderer>().material.color = visorBLaserColor;
        BLlight.SetActive(true);
        goWhite = true;

        textValue = 235;
        XvalueBlLaser.text = "X 0." + textValue.ToString();
        yvalueBlLaser.text = "Y 0." + textValue.ToString();
        zvalueBlLaser.text = "Z 0." + textValue.ToString();

        soundScript.PlayBackLaserSound();
    }

    /// <summary>
    /// Every emitter is placed at weaponSpawner before it is shown. That shared start is what lets
    /// the centering phase check only the first one.
    /// </summary>
    void PreLaserWallStartSet()
    {
        preLasersWallCenter = true;
        BLaserModel.GetComponent<Animator>().SetBool("Shoot", true);

        foreach (GameObject Laser in LaserWallSuperMass)
        {
            Laser.transform.position = weaponSpawner.position;
            Laser.SetActive(true);
        }
        soundScript.PlayWallLaserSound();
    }

    /// <summary>
    /// Runs 0.1 seconds after the emitters are ready. It hides the helmet view, and Model3dOn runs
    /// one second later.
    /// </summary>
    void ModelsOnOff()
    {
        cam3dHelmetAndCanvas.SetActive(false);
        Invoke("Model3dOn", 1);
    }

    /// <summary>
    /// The model appears at cam3dModelPosBack and starts levitating. Up is still false at this
    /// point, so the bob begins downward.
    /// </summary>
    void Model3dOn()
    {
        model3D.SetActive(true);
        model3D.transform.position = cam3dModelPosBack.position;
        levitateWallLasers = true;
    }

    /// <summary>
    /// After one second, six walls are shown nextWallTime apart, each given the speed at its own
    /// index in laserWallSpeed. The attack sound plays only with the first wall.
    /// </summary>
    IEnumerator LaserWallsAttack()
    {
        yield return new WaitForSeconds(1);
        //1
        laserWalls[currentWall].SetActive(true);
        laserWalls[currentWall].GetComponent<LaserWallAttack>().WallSpeed = laserWallSpeed[currentWall];
        soundScript.WallLaserAttack();
        yield return new WaitForSeconds(nextWallTime);
        //2
        currentWall += 1;
        laserWalls[currentWall].SetActive(true);
        laserWalls[currentWall].GetComponent<LaserWallAttack>().WallSpeed = laserWallSpeed[currentWall];
        yield return new WaitForSeconds(nextWallTime);
        //3
        currentWall += 1;
        laserWalls[currentWall].SetActive(true);
        laserWalls[currentWall].GetComponent<LaserWallAttack>().WallSpeed = laserWallSpeed[currentWall];
        yield return new WaitForSeconds(nextWallTime);
        //4
        currentWall += 1;
        laserWalls[currentWall].SetActive(true);
        laserWalls[currentWall].GetComponent<LaserWallAttack>().WallSpeed = laserWallSpeed[currentWall];
        yield return new WaitForSeconds(nextWallTime);
        //5
        currentWall += 1;
        laserWalls[currentWall].SetActive(true);
        laserWalls[currentWall].GetComponent<LaserWallAttack>().WallSpeed = laserWallSpeed[currentWall];
        yield return new WaitForSeconds(nextWallTime);
        //6
        currentWall += 1;
        laserWalls[currentWall].SetActive(true);
        laserWalls[currentWall].GetComponent<LaserWallAttack>().WallSpeed = laserWallSpeed[currentWall];

        // Once the sixth wall is out, the emitters and the wall light are turned off.
        foreach (GameObject Laser in LaserWallSuperMass)
        {
            Laser.SetActive(false);
        }
        WallLlight.SetActive(false);

        // Waits nextWallTime plus one second before stopping the attack sound, then waits two more
        // seconds before moving the players.
        yield return new WaitForSeconds(nextWallTime + 1);
        soundScript.WallLaserAttackStop();
        yield return new WaitForSeconds(2);

        //set position
        foreach (GameObject player in CurrentPlayers)
        {
            player.GetComponent<playerBikeHitbox>().moveScript.goTo0onX = true;
            player.GetComponent<playerBikeHitbox>().moveScript.goTo5onX = false;
            player.GetComponent<playerBikeHitbox>().moveScript.returnposition = true;
        }

        //move camera
        playerSidePosition = true;

        Invoke("SpeedLevel", 1);
        SettingsGamemanagger.Instance.isBikeFrontCam = false;

        print("END COROUTINE");

    }

    /// <summary>
    /// Sets the stage scroll speed to -20, turns off the right walls and brings both player panels
    /// up to 0.4 alpha, which were hidden at Start. The camera's near clip is changed half a second
    /// later.
    /// </summary>
    void SpeedLevel()
    {
        stageControl.speedX = -20;
        stageControl.TurnOffRightWalls();
        Invoke("CamFixView", 0.5f);
        alphap1.alpha = 0.4f;
        alphap2.alpha = 0.4f;
    }

    /// <summary>
    /// Last step of the sequence: the near clip is set to 10.6 for the side view.
    /// </summary>
    void CamFixView()
    {
        MainCamera.GetComponent<Camera>().nearClipPlane = 10.6f;
    }
}
