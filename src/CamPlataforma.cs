/*
 * Drives a side-scrolling camera that frames every active object tagged Player, and also runs
 * stage music fades, respawn holds and vertical shakes. Each Update applies any plane change and
 * music fade first, then refreshes the player list and calls CamPosition. CamPosition eases the
 * camera toward the midpoint of the players' X range and, when followYaxis is on, toward the lower
 * player's height plus an offset. Following pauses while StaticWave, holdPositionForRespawn or
 * underControl is set; SensorCam sets two of these, and HelperCamSt5 sets the height cap. The
 * Shake coroutines and the reset in Update share targetYposition and ResetshakeCamera, so the
 * camera swings around a captured height and then returns to it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CamPlataforma : MonoBehaviour
{
    public static CamPlataforma Camcontrol;

    /// <summary>
    /// Players currently framed, rebuilt from the Player tag so deactivated players drop out;
    /// CamPosition indexes it in step with the two position lists.
    /// </summary>
    public List<GameObject> CurrentPlayers = new List<GameObject>();

    /// <summary>
    /// Scratch buffers for player coordinates that are written by index and never grown, so each
    /// needs at least as many entries as there are tagged players, or CamPosition throws.
    /// </summary>
    public List<float> PlayersXposition = new List<float>();
    public List<float> PlayersYposition = new List<float>();

    /// <summary>
    /// Left bound for following: once the camera X is at or below minCamXposition, it only moves
    /// when its target lies further right.
    /// </summary>
    public float minCamXposition, maxCamXposition;

    /// <summary>
    /// SensorCam.MoveCamera sets this while it moves the camera itself, and CamPosition stops
    /// following while it is true.
    /// </summary>
    public bool underControl;

    public float p1Zposition, p2Zposition, soldiersZposition;

    [Header("Hold Position Settings -----------")]
    public float maxTimeWait;
    public float elapsedWait;
    /// <summary>
    /// Freezes following during a static wave; SensorCam sets it when its scripted move reaches the
    /// target.
    /// </summary>
    public bool StaticWave;
    /// <summary>
    /// Holds the camera still while a dead player can respawn, and Update clears it after
    /// maxTimeWait seconds.
    /// </summary>
    public bool holdPositionForRespawn;
    public bool allPlayersDead;


    public float CamSpeed;
    /// <summary>
    /// Vertical offset added to the player height; Update copies YdistanceOriginalValue into it
    /// when followYaxis is on and sets it to 0 otherwise.
    /// </summary>
    public float YdistanceAbove;
    public float YdistanceOriginalValue;
    public bool followYaxis;
    private float minX, maxX;
    private float minY, maxY;

    private int playingPlayers;
    private float YvalueResult;

    private float yvalueResultminY;
    private float yvalueResultmaxY;

    /// <summary>
    /// Half-width of a band around the camera; CamPosition recomputes XLimitLeft and XLimitRight
    /// from it on every call.
    /// </summary>
    public float maxXdistance;
    public float XLimitLeft;
    public float XLimitRight;

    public float XLimitRightZ;

    [Header("Respawn Settings -----------")]
    public List<Transform> RespawnPositions;

    public bool p1isDead;
    public bool p2isDead;

    public bool coopPlay;

    [Header("2d pos Settings -----------")]
    public Transform leftPos;
    public Transform rightPos;

    [Header("Shake Settings -----------")]
    public float small;
    public float mid;
    public float big;

    public float timerSmall;
    public float timerMid;
    public float timerBig;
    private float elapsedShake;
    private bool ResetshakeCamera;
    /// <summary>
    /// The height the shake swings around and the reset in Update returns to, captured when a shake
    /// starts from rest.
    /// </summary>
    private float targetYposition;
    private bool shaking;
    /// <summary>
    /// Each new shake increments this, so an older coroutine can see it has been replaced and stop.
    /// </summary>
    private int shakeId;
    private Vector3 newYPos;
    public float lerpSpeed;
    private bool up;
    private float elapsedTimeUp;
    /// <summary>
    /// Seconds spent moving toward one extreme before the shake turns toward the other.
    /// </summary>
    public float timeToChangeDir;

    [Header("Air Limit Settings -----------")]
    public Transform airLimitLeft;
    public Transform airCenterLimit;
    public Transform airRightLimit;

    [Header("Stage Ost Settings -----------")]
    public AudioSource stageMusic;
    public List<AudioClip> backgroundMusic;
    public bool fadeOutMusic;
    public float fadeSpeed;
    /// <summary>
    /// Index into backgroundMusic of the clip loaded in stageMusic; it advances after each
    /// completed fade-out.
    /// </summary>
    public int currentMusic;
    public bool playMusicAgain;
    public float currentOstVolume;

    public GameObject player2;

    [Header("Stage Ost Settings -----------")]
    public List<PlayerFadeRespawn> plRespawnScripts;
    /// <summary>
    /// Respawn position index pushed to every collected PlayerFadeRespawn while useFixedCamRespawn
    /// is on.
    /// </summary>
    public int numOfRespawnCheck;
    public bool useFixedCamRespawn;


    [Header("Stage Plane Change Settings -----------")]
    public bool changePlane;
    /// <summary>
    /// Offset from the first player, used while changePlane is on and checkValue is off.
    /// </summary>
    public Vector3 DistanceValuesPlaneChange;
    /// <summary>
    /// Fixed camera targets once checkValue is on: the x component is the camera Y and the y
    /// component is the camera Z.
    /// </summary>
    public Vector2 YandZvalue;
    public bool checkValue;
    public float checkSpeed;

    //test special wave
    public GameObject cubeTestigo;
    public float maxYpos; //si esta activo la camara sigue a los dos personajes arriba
    public bool useMaxYpos; // si la cam esta por encima de la posicion, no sigue a los personajes. la cam viaja por si misma automaticamente
    public float speedLowLevelCam;










    // Start is called before the first frame update
    void Start()
    {


        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));

        playingPlayers = CurrentPlayers.Count - 1;

        // Overrides the inspector value, so the respawn hold times out after 5 seconds unless
        // another script changes maxTimeWait.
        maxTimeWait = 5f;
    }

    // Update is called once per frame
    void Update()
    {


        if (changePlane)
        {
            if (!checkValue)
            {
                // X shifts by DistanceValuesPlaneChange.x on every frame this runs, while Y and Z
                // are pinned to the first player's position plus the offset.
                transform.position = new Vector3(transform.position.x + DistanceValuesPlaneChange.x,
                                CurrentPlayers[0].transform.position.y + DistanceValuesPlaneChange.y,
                                CurrentPlayers[0].transform.position.z + DistanceValuesPlaneChange.z);
            }

            if(checkValue)
            {
                Vector3 targetposition = new Vector3(transform.position.x,
                                    YandZvalue.x,
                                    YandZvalue.y);
                // MoveTowards lands exactly on the target once it is within one step, so the exact
                // float comparison below becomes true and ends the plane change.
                transform.position = Vector3.MoveTowards(transform.position, targetposition, checkSpeed * Time.deltaTime);

                if (transform.position.y == YandZvalue.x && transform.position.z == YandZvalue.y)
                {
                    changePlane = false;
                }
            }

        }


        if (fadeOutMusic)
        {
            // Volume drops at fadeSpeed per second; with fadeSpeed 0.5, a track at volume 1 is
            // silent after about two seconds.
            stageMusic.volume -= fadeSpeed * Time.deltaTime;
            if (stageMusic.volume <= 0)
            {
                fadeOutMusic = false;
                stageMusic.Stop();
                // The next clip is only loaded here, not played, and ReStartMusic starts it; on
                // the last clip the index stays and the same clip stays loaded.
                if (currentMusic < backgroundMusic.Count - 1)
                {
                    currentMusic = currentMusic + 1;
                    stageMusic.clip = backgroundMusic[currentMusic];
                }
            }
        }


        // The fade-in waits until any fade-out has finished, and stops once the volume reaches
        // currentOstVolume.
        if (playMusicAgain && stageMusic.volume <= currentOstVolume && fadeOutMusic == false)
        {
            stageMusic.volume += fadeSpeed * Time.deltaTime;
            if (stageMusic.volume >= currentOstVolume)
            {
                playMusicAgain = false;
            }
        }




        
            if (followYaxis)
        {
            YdistanceAbove = YdistanceOriginalValue;


        }
        else
        {
            YdistanceAbove = 0;
        }
        #region cam Position

        // Rebuilds the player list when its size differs from playingPlayers, so a player
        // deactivated mid-stage stops pulling the camera.
        if (CurrentPlayers.Count != playingPlayers)
        {
            CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
            playingPlayers = CurrentPlayers.Count - 1;
        }

        if(CurrentPlayers.Count > 0)
        {
            CamPosition();
        }

        // With no players left, CamPosition is skipped, the camera stays where it was, and
        // allPlayersDead records that state.
        if(CurrentPlayers.Count <= 0)
        {
            allPlayersDead = true;
        }

        // When players reappear, CheckStopHoldPosition runs one second later; clearing the flag
        // here means it is scheduled once per return.
        if (allPlayersDead && CurrentPlayers.Count > 0)
        {
            Invoke("CheckStopHoldPosition",1f);
            allPlayersDead = false;
        }



        #endregion

        // After a shake ends without Y following, the camera glides back to the captured height at
        // lerpSpeed.
        if (ResetshakeCamera)
        {

            newYPos = new Vector3(transform.position.x, targetYposition,transform.position.z);

            transform.position = Vector3.MoveTowards(transform.position, newYPos,lerpSpeed * Time.deltaTime);

            // Y following ends the reset at once, because CamPosition then sets the height itself.
            if (transform.position.y == targetYposition || followYaxis == true)
            {
                ResetshakeCamera = false;
            }
        }

        if (useFixedCamRespawn)
        {
            #region find Dynamic PlayerRespawnScripts

            if (CurrentPlayers.Count > 0)
            {
                // Collects each current player's PlayerFadeRespawn once; the Contains check keeps
                // later frames from adding duplicates.
                for (int i = 0; i < CurrentPlayers.Count; i++)
                {
                    if (!plRespawnScripts.Contains(CurrentPlayers[i].gameObject.GetComponent<PlayerFadeRespawn>()))
                    {
                        plRespawnScripts.Add(CurrentPlayers[i].gameObject.GetComponent<PlayerFadeRespawn>());
                    }
                }

            }

            #endregion
            // Writes the fixed respawn settings to every collected script on each frame, including
            // scripts of players no longer in the list.
            foreach (PlayerFadeRespawn item in plRespawnScripts)
            {
                item.useFixedRespawn = true;
                item.numOfRespawnPosition = numOfRespawnCheck;
            }
        }

        if (holdPositionForRespawn)  //this deactivate hold position after certain time
        {
            elapsedWait += Time.deltaTime;

            // Example: with maxTimeWait 5, the hold ends on the first frame where elapsedWait
            // reaches 5, and the timer restarts from 0 for the next hold.
            if (elapsedWait >= maxTimeWait)
            {
                holdPositionForRespawn = false;
                elapsedWait = 0;
            }
        }



    }


    /// <summary>
    /// Sets StaticWave, which stops CamPosition from following the players.
    /// </summary>
    void TestBorder()
    {

        StaticWave = true;
    }

    /// <summary>
    /// Plays the clip the last fade-out left in stageMusic, and lets Update raise its volume back
    /// to currentOstVolume.
    /// </summary>
    public void ReStartMusic()
    {
        playMusicAgain = true;  //reactivamos la musica de fondo
        stageMusic.Play();
    }

    /// <summary>
    /// Rebuilds the player list and calls NewZcamBack on each player's PlayerMovement, so every
    /// tagged player needs that component.
    /// </summary>
    public void NewZmaxPositionBackCam()
    {
        CurrentPlayers =
        new List<GameObject>(
    GameObject.FindGameObjectsWithTag("Player")); //dejode nuevo los players en la lista de players conectados

        foreach(GameObject item in CurrentPlayers)
        {
            item.GetComponent<PlayerMovement>().NewZcamBack();
        }

    }

    void CamPosition()
    {
        // Copies each player's X and Y into the buffers at the same index the player has in
        // CurrentPlayers.
        for(int i = 0; i< CurrentPlayers.Count; i++)
        {
            PlayersXposition[i] = CurrentPlayers[i].transform.position.x;
            PlayersYposition[i] = CurrentPlayers[i].transform.position.y;
        }

        // Only the first Count entries are sorted, so stale values left from a larger earlier
        // player count stay outside the range read below.
        PlayersXposition.Sort(0, CurrentPlayers.Count, Comparer<float>.Default);
        PlayersYposition.Sort(0, CurrentPlayers.Count, Comparer<float>.Default);

        // Example: players at X 4 and 10 give minX 4 and maxX 10, so the camera aims at X 7,
        // midway between them.
        minX = PlayersXposition[0];
        maxX = PlayersXposition[CurrentPlayers.Count - 1];

        minY = PlayersYposition[0];
        maxY = PlayersYposition[CurrentPlayers.Count - 1];

        if(minY < 0)
        {
            minY = 0;
        }

        // The band is centred on the camera position from before this frame's move.
        XLimitLeft = transform.position.x - maxXdistance;
        XLimitRight = transform.position.x + maxXdistance;

        if (!StaticWave && !holdPositionForRespawn && !underControl)
        {
            if (CurrentPlayers.Count > 1)
            {
                // Height follows the lower of the first two players only: with players at Y 2 and
                // 5 and YdistanceAbove 1.5, YvalueResult is 3.5.
                if (CurrentPlayers[0].transform.position.y <= CurrentPlayers[1].transform.position.y)
                {
                    yvalueResultminY = CurrentPlayers[0].transform.position.y;
                    yvalueResultmaxY = CurrentPlayers[1].transform.position.y;
                }

                else
                {
                    yvalueResultminY = CurrentPlayers[1].transform.position.y;
                    yvalueResultmaxY = CurrentPlayers[0].transform.position.y;
                }

                YvalueResult = yvalueResultminY + YdistanceAbove;
            }

            if (CurrentPlayers.Count == 1)
            {
                YvalueResult = CurrentPlayers[0].transform.position.y + YdistanceAbove;
            }




            if (followYaxis)
            {

                // With the cap on, the camera follows normally while below maxYpos; at or above
                // it, the target height is pinned just under maxYpos, so the camera eases down
                // while still tracking X.
                if (useMaxYpos)
                {
                    //paramos en el maximo si hay algun player mas alto que el limitado por la cam
                    if (transform.position.y < maxYpos)
                    {
                        Vector3 tempPos = new Vector3((minX + maxX) / 2,
                                   YvalueResult,
                                   transform.position.z);
                        // Lerp closes a CamSpeed × deltaTime fraction of the remaining gap each
                        // frame; with CamSpeed 2 at 60 fps that is about 3.3% per frame, so the
                        // camera eases in rather than snapping.
                        if (transform.position.x > minCamXposition)
                        {
                            transform.position = Vector3.Lerp(transform.position, tempPos, CamSpeed * Time.deltaTime);
                        }
                        // At or left of minCamXposition the camera only moves when its target is
                        // further right, so it stops following players leftward once it reaches
                        // that bound.
                        if (transform.position.x <= minCamXposition)
                        {
                            if (tempPos.x > transform.position.x)
                            {
                                transform.position = Vector3.Lerp(transform.position, tempPos, CamSpeed * Time.deltaTime);
                            }
                        }
                    }


                    if (transform.position.y >= maxYpos)
                    {
                        // The target sits speedLowLevelCam × deltaTime below maxYpos, so the lerp
                        // keeps pulling the camera just under the cap.
                        float lowPosition = maxYpos - speedLowLevelCam * Time.deltaTime;


                        Vector3 lowLevelPosition = new Vector3((minX + maxX) / 2,
                                   lowPosition,
                                   transform.position.z);
                        if (transform.position.x > minCamXposition)
                        {
                            transform.position = Vector3.Lerp(transform.position, lowLevelPosition, CamSpeed * Time.deltaTime);
                        }
                        if (transform.position.x <= minCamXposition)
                        {
                            if (lowLevelPosition.x > transform.position.x)
                            {
                                transform.position = Vector3.Lerp(transform.position, lowLevelPosition, CamSpeed * Time.deltaTime);
                            }
                        }
                    }
                }

                if (!useMaxYpos)
                {
                    Vector3 tempPos = new Vector3((minX + maxX) / 2,
                               YvalueResult,
                               transform.position.z);

                    if (transform.position.x > minCamXposition)
                    {
                        transform.position = Vector3.Lerp(transform.position, tempPos, CamSpeed * Time.deltaTime);
                    }
                    if (transform.position.x <= minCamXposition)
                    {
                        if (tempPos.x > transform.position.x)
                        {
                            transform.position = Vector3.Lerp(transform.position, tempPos, CamSpeed * Time.deltaTime);
                        }
                    }
                }



            }
            else
            {
                //update of the camera in x and z (4 this case, z is static)

                Vector3 tempPos = new Vector3((minX + maxX) / 2,
                                   transform.position.y,
                                   transform.position.z);

                // Without Y following the camera keeps its height and only tracks the X midpoint,
                // under the same left bound.
                if (transform.position.x > minCamXposition)
                {
                    transform.position = Vector3.Lerp(transform.position, tempPos, CamSpeed * Time.deltaTime);
                }

                if (transform.position.x <= minCamXposition)
                {
                    if (tempPos.x > transform.position.x)
                    {
                        transform.position = Vector3.Lerp(transform.position, tempPos, CamSpeed * Time.deltaTime);
                    }
                }
            }
        }

        #region cam limit on background

        // coopPlay, which the hold checks read, records whether more than one player was present
        // at the last CamPosition call.
        if (CurrentPlayers.Count > 1)
        {
            coopPlay = true;
        }
        else
        {
            coopPlay = false;
        }

        #endregion




    }

    public void CheckHoldPosition()
    {
        #region non coop

        // Outside co-op, any dead flag starts the hold, whatever the lives left.
        if (!coopPlay)
        {
            if (p1isDead|| p2isDead)
            {
                holdPositionForRespawn = true;

            }
        }
        #endregion

        #region coop

        if (coopPlay)
        {
            // In co-op, a death only holds the camera if that player still has lives in
            // SettingsGamemanagger.
            if (p1isDead && SettingsGamemanagger.Instance.player1Lives > 0)
            {
                holdPositionForRespawn = true;
            }

            if (p2isDead && SettingsGamemanagger.Instance.player2Lives > 0)
            {

                holdPositionForRespawn = true;
            }

        }
        #endregion
    }

    public void CheckStopHoldPosition()
    {
        #region noncoop
        if (!coopPlay)  //deactivate stopSPawn
        {

            // Outside co-op the hold ends as soon as either player is alive; resetting elapsedWait
            // gives the next hold the full wait.
            if (!p1isDead || !p2isDead)
            {
                holdPositionForRespawn = false;
                elapsedWait = 0;
            }
        }

        #endregion

        #region coop
        if (coopPlay)
        {
            // In co-op, both players must be alive before the hold ends.
            if (!p1isDead && !p2isDead)
            {
                holdPositionForRespawn = false;
                elapsedWait = 0;
            }
        }


        #endregion


    }

    //shake
    #region shaking camera
    public void camMinnnnnShake()
    {
        // camMinnnnnShake and camMinShake both use half the small settings: with timerSmall 0.4
        // and small 0.2, the shake lasts 0.2 seconds at 0.1 units.
        StartCoroutine(this.Shake(timerSmall / 2, small / 2));
    }

    public void camMinShake()
    {
        StartCoroutine(this.Shake(timerSmall / 2, small / 2));
    }

    public void camSmallShake()
    {
        StartCoroutine(this.Shake(timerSmall, small));
    }

    public void camNormalShake()
    {
        StartCoroutine(this.Shake(timerMid, mid));
    }

    public void camBigShake()
    {
        StartCoroutine(this.Shake(timerBig,big));
    }



    private IEnumerator Shake(float duration, float magnitude)
    {
        // Any shake started while another runs or settles keeps the earlier centre and takes over.
        int id = ++shakeId;
        // Capturing only from rest means stacked shakes keep swinging around the height the first
        // one saw, not a point mid-swing.
        if (!shaking && !ResetshakeCamera)
        {
            targetYposition = transform.position.y;
        }
        // Stops any return in progress, so Update and this coroutine don't both move Y at once.
        ResetshakeCamera = false;
        shaking = true;

        

        elapsedShake = 0;
        up = true;

        // The loop ends after duration seconds, or as soon as a newer shake increments shakeId.
        while(elapsedShake < duration && id == shakeId)
        {
            // X and Z come from the live position, so CamPosition can keep tracking sideways
            // during the shake.
            Vector3 upPlus = new Vector3(transform.position.x,
            targetYposition + magnitude,
            transform.position.z);

            Vector3 upMinus = new Vector3(transform.position.x,
            targetYposition - magnitude,
            transform.position.z);


            // Each side is held for timeToChangeDir seconds: with 0.05 and a 0.2 second shake the
            // camera heads up, down, up, down. On the frame the direction flips, the second block
            // also runs and moves toward the new side.
            if(up) //if true, we are in the + side
            {
                transform.position = Vector3.MoveTowards(transform.position, upPlus, lerpSpeed * Time.deltaTime);

                elapsedTimeUp += Time.deltaTime;
                if (elapsedTimeUp >= timeToChangeDir)
                {
                    up = false;
                    elapsedTimeUp = 0;
                }
            }

            if (!up)
            {
                transform.position = Vector3.MoveTowards(transform.position, upMinus, lerpSpeed * Time.deltaTime);

                elapsedTimeUp += Time.deltaTime;
                if (elapsedTimeUp >= timeToChangeDir)
                {
                    up = true;
                    elapsedTimeUp = 0;
                }
            }




            elapsedShake += Time.deltaTime;

            yield return null;
        }

        // A replaced coroutine exits here without touching shaking or the reset, leaving both to
        // the newer shake.
        if (id != shakeId)
        {
            yield break;
        }
        shaking = false;

        // With Y following off, nothing else in this class restores the height, so the reset in
        // Update brings the camera back to targetYposition.
        if(followYaxis == false)
        {
            ResetshakeCamera = true;
        }
    }

    #endregion
}
