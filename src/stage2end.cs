/*
 * Runs the scripted ending after a boss fight. Start hides the live boss and the players, swaps in
 * fake models, sets the camera, adds rank points for each player who is not game over, and starts
 * the BossExplotion coroutine. The coroutine is a fixed timeline that sets flags (bossExploded,
 * decreasing, goLastPos, fadeScreen) after set delays, and Update reads those flags every frame to
 * move the boss, its two detached parts, the camera, the bobbing player models and the black fade.
 * In story mode the timeline then shows the rank canvas and calls SetInfoToGameManagger, which
 * turns the current rank into a score from 1 to 7, raises the stored best rank for the stage when
 * it is beaten, and saves. Both modes end by loading LevelToLoad. Most lasting state is read from
 * and written to SettingsGamemanagger.Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class stage2end : MonoBehaviour
{
    /// <summary>
    /// Live boss object, hidden in Start so that only the fake model is seen during the ending.
    /// </summary>
    public GameObject bossSheBot;
    public GameObject bossCanvas;
    public GameObject myCanvasRank;
    /// <summary>
    /// Update raises its alpha while fadeScreen is set. With fadeblackSpeed at 0.5 per second the
    /// fade from 0 to 1 takes 2 s, which fits inside the 3 s wait that comes before the scene load.
    /// </summary>
    public CanvasGroup blackScreen;
    public float fadeblackSpeed;
    /// <summary>
    /// Scene name given to SceneManager.LoadScene at the end of both the story and the non-story
    /// branch of the coroutine.
    /// </summary>
    public string LevelToLoad;
    public bool fadeScreen;
    /// <summary>
    /// Start reads myRank from these once, for each player who is not game over, and copies it into
    /// the game manager.
    /// </summary>
    public CanvasStoryModeManagger p1CanvasM;
    public CanvasStoryModeManagger p2CanvasM;

    [Header("Camera Settings -----------")]

    public GameObject mainCamera;
    /// <summary>
    /// Start copies the position and rotation of camStartPos onto the camera. Once goLastPos is
    /// set, Update moves the camera toward camLastPos.
    /// </summary>
    public Transform camStartPos;
    public Transform camLastPos;
    public bool goLastPos;

    /// <summary>
    /// Units per second toward camLastPos. camSpeedRot is multiplied by 100 in Update to give
    /// degrees per second.
    /// </summary>
    public float camSpeed;
    public float camSpeedRot;

    /// <summary>
    /// Start sets scrollScript.speedX to -40. The coroutine sets camScript.decrease 7 s after the
    /// explosion.
    /// </summary>
    public ScrollStage scrollScript;
    public CameraBikeLevel camScript;


    [Header("Boss Settings -----------")]
    public GameObject bossFakeModel;
    public Animator bossFakeAnim;
    public bool bossFakeToCentralPos;

    /// <summary>
    /// Start uses only the z of this vector and keeps the fake boss's current x and y.
    /// </summary>
    public Vector3 bossStartPos;
    public Transform bossCenterPos;

    /// <summary>
    /// Units per second at which the fake boss flies to bossExplodedPosition once bossExploded is
    /// true.
    /// </summary>
    public float speedBoss;
    /// <summary>
    /// Set once by the coroutine. It switches Update from the up-and-down bob to the exploded
    /// flight, and the bob is not run again afterward.
    /// </summary>
    public bool bossExploded;
    public Transform bossExplodedPosition;

    /// <summary>
    /// Needs at least two entries, because indices 0 and 1 are read every frame after the
    /// explosion. The coroutine detaches both from their parent before they move.
    /// </summary>
    public List<GameObject> BossParts;

    /// <summary>
    /// Needs four targets. Indices 0 and 1 are used while decreasing is false, and indices 2 and 3
    /// once it turns true.
    /// </summary>
    public List<Transform> bosspartsFinalPos;
    /// <summary>
    /// Needs eight entries, and Update changes them at run time. Indices 0 and 1 are move speeds
    /// before decreasing, 2 and 3 are move speeds after it, 4 and 5 are spin speeds before it, and
    /// 6 and 7 are spin speeds after it.
    /// </summary>
    public List<float> bossPartsSpeeds;
    public List<float> bossPartsRotspeed;

    public ParticleSystem bossExplotionFx;

    /// <summary>
    /// Lower and upper ends of the fake boss's bob before the explosion.
    /// </summary>
    public Transform bossYmin;
    public Transform bossYmax;

    /// <summary>
    /// The inspector value applies only until the boss first reaches bossYmin. Update then sets it
    /// to 0.3 and keeps that value for every later leg.
    /// </summary>
    public float speedYboss;
    /// <summary>
    /// The bob starts only if one of these begins true. If both are false, the fake boss stays
    /// still until the explosion.
    /// </summary>
    public bool bossUp;
    public bool bossDown;

    bool callOnce;


    

    [Header("Players Settings -----------")]
    public List<GameObject> playersFakeModel;
    /// <summary>
    /// Ends of the bob for player 1. The p2 pair below serves playersFakeModel[1].
    /// </summary>
    public Transform playerYup;
    public Transform playerYdown;
    public Transform playerYupp2;
    public Transform playerYdownp2;

    public float playersYspeed;

    /// <summary>
    /// Ping-pong flags set in the inspector. A player's model moves only if one of its two flags
    /// starts true.
    /// </summary>
    public bool p1Up;
    public bool p1Down;
    public bool p2Up;
    public bool p2Down;

    [Header("wings Settings -----------")]

    public float wingsSpeed;
    public float wingsSpeed2;
    /// <summary>
    /// decreaseSpeed is taken off the move speeds at indices 0 and 1 each second before decreasing.
    /// increaseSpeed is added to indices 2 and 3 each second after it.
    /// </summary>
    public float decreaseSpeed;
    public float increaseSpeed;

    /// <summary>
    /// False is the first phase after the explosion. The coroutine sets it true 1 s later, which
    /// starts the second phase with the other targets and speeds.
    /// </summary>
    public bool decreasing;

    /// <summary>
    /// The coroutine turns these on together with the explosion and calls UpdateMeshEffect on each
    /// one just after it becomes active.
    /// </summary>
    public GameObject firefxL;
    public GameObject firefxR;
    public PSMeshRendererUpdater fireLscript;
    public PSMeshRendererUpdater fireRscript;

    public GameObject explotionFx;


    [Header("Audio Settings -----------")]
    public AudioSource deadSound;
    public float invokeTimeSound;

    /// <summary>
    /// Shown for 3 s during the timeline, 10 s after the explosion.
    /// </summary>
    public GameObject canvasStageClear;
    public GameObject alpha1;
    public GameObject alpha2;


    [Header("fix data Settings -----------")]
    public int stageNumber;

    public int dataPoints; //points de la puntuacion actual
    public int playerPoints; //points del jugador que termina


    /// <summary>
    /// Shown in Start only when the game manager is in arcade mode.
    /// </summary>
    public GameObject lockContinues;


    // Start is called before the first frame update
    void Start()
    {
        // Clears the bike-stage flag on the shared debug object as this ending begins.
        SettingsGamemanagger.Instance.myDebug.isBikeStage = false;
        // Resets the time scale in case the previous part of the stage left the game paused or
        // slowed. Update repeats this every frame.
        Time.timeScale = 1;
        alpha1.SetActive(false);
        alpha2.SetActive(false);
        bossSheBot.SetActive(false); //desactivamos el modelo del boss anterior

        bossCanvas.SetActive(false);
        scrollScript.speedX = -40; //reducimos la velocidad del scroll
        // Keeps the fake boss's current x and y and moves it only along z to bossStartPos.z.
        bossFakeModel.transform.position = new Vector3(bossFakeModel.transform.position.x, bossFakeModel.transform.position.y, bossStartPos.z);
        bossFakeModel.SetActive(true);

        mainCamera.GetComponent<Camera>().nearClipPlane = 0.1f; //min clip camera 

        mainCamera.GetComponent<Camera>().fieldOfView = 30;
        mainCamera.transform.position = camStartPos.position; //posicionamos la camara bonita
        mainCamera.transform.rotation = camStartPos.rotation;

        // Encuentra los objetos con el tag "Player"
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));

        // Recorre la lista y desactiva los colliders
        foreach (GameObject player in CurrentPlayers)
        {
           // Every object tagged Player must carry playerBikeHitbox with master assigned. Turning
           // master off stops the live player while the fake models act out the ending.
           player.GetComponent<playerBikeHitbox>().master.SetActive(false); // Desactiva el master que contiene el script
        }

        foreach (GameObject player in playersFakeModel)
        {
            player.SetActive(true); //activamos los modelos falsos dek player
        }

        // Starts the coroutine by its string name, so renaming the method means changing this
        // string too. The coroutine runs at once up to its first yield, so the death sound starts
        // inside Start.
        StartCoroutine("BossExplotion");


        // The rank is copied before PointsForPlayer1 is called because that method reads p1Rank
        // from the game manager. A player who is game over gets neither the rank copy nor any
        // points.
        if(!SettingsGamemanagger.Instance.p1GameOver)
        {
            SettingsGamemanagger.Instance.p1Rank = p1CanvasM.myRank; //seteamos el rank que tiene el player1
            PointsForPlayer1(); //seteamos los puntos
        }

        if(!SettingsGamemanagger.Instance.p2GameOver)
        {
            SettingsGamemanagger.Instance.p2Rank = p2CanvasM.myRank; //seteamos el rank que tiene el player2
            PointsForPlayer2(); //seteamos los puntos
        }

        // In arcade mode the continue lock is shown while the rest of the ending runs as usual.
        if(SettingsGamemanagger.Instance.arcadeMode)
        {
            lockContinues.SetActive(true);
        }

        // Set again at the end of Start, after the calls above.
        Time.timeScale = 1;
    }


    /// <summary>
    /// Adds to the running total p1RankPoints and does not replace it: S adds 10, A 8, B 6, C 4, D
    /// 3, E 2 and F 1. For example, a total of 12 with rank B becomes 18. Any other string,
    /// including an empty one, adds nothing. Start calls it once per load of this scene.
    /// </summary>
    void PointsForPlayer1()
    {

        if(SettingsGamemanagger.Instance.p1Rank == "S")
        {
            SettingsGamemanagger.Instance.p1RankPoints = SettingsGamemanagger.Instance.p1RankPoints + 10;
        }

        if (SettingsGamemanagger.Instance.p1Rank == "A")
        {
            SettingsGamemanagger.Instance.p1RankPoints = SettingsGamemanagger.Instance.p1RankPoints + 8;
        }
        if (SettingsGamemanagger.Instance.p1Rank == "B")
        {
            SettingsGamemanagger.Instance.p1RankPoints = SettingsGamemanagger.Instance.p1RankPoints + 6;
        }
        if (SettingsGamemanagger.Instance.p1Rank == "C")
        {
            SettingsGamemanagger.Instance.p1RankPoints = SettingsGamemanagger.Instance.p1RankPoints + 4;
        }
        if (SettingsGamemanagger.Instance.p1Rank == "D")
        {
            SettingsGamemanagger.Instance.p1RankPoints = SettingsGamemanagger.Instance.p1RankPoints + 3;
        }
        if (SettingsGamemanagger.Instance.p1Rank == "E")
        {
            SettingsGamemanagger.Instance.p1RankPoints = SettingsGamemanagger.Instance.p1RankPoints + 2;
        }
        if (SettingsGamemanagger.Instance.p1Rank == "F")
        {
            SettingsGamemanagger.Instance.p1RankPoints = SettingsGamemanagger.Instance.p1RankPoints + 1;
        }


    }

    /// <summary>
    /// Same table as PointsForPlayer1, applied to p2Rank and p2RankPoints. For example, a total of
    /// 0 with rank S becomes 10.
    /// </summary>
    void PointsForPlayer2()
    {

        if (SettingsGamemanagger.Instance.p2Rank == "S")
        {
            SettingsGamemanagger.Instance.p2RankPoints = SettingsGamemanagger.Instance.p2RankPoints + 10;
        }

        if (SettingsGamemanagger.Instance.p2Rank == "A")
        {
            SettingsGamemanagger.Instance.p2RankPoints = SettingsGamemanagger.Instance.p2RankPoints + 8;
        }
        if (SettingsGamemanagger.Instance.p2Rank == "B")
        {
            SettingsGamemanagger.Instance.p2RankPoints = SettingsGamemanagger.Instance.p2RankPoints + 6;
        }
        if (SettingsGamemanagger.Instance.p2Rank == "C")
        {
            SettingsGamemanagger.Instance.p2RankPoints = SettingsGamemanagger.Instance.p2RankPoints + 4;
        }
        if (SettingsGamemanagger.Instance.p2Rank == "D")
        {
            SettingsGamemanagger.Instance.p2RankPoints = SettingsGamemanagger.Instance.p2RankPoints + 3;
        }
        if (SettingsGamemanagger.Instance.p2Rank == "E")
        {
            SettingsGamemanagger.Instance.p2RankPoints = SettingsGamemanagger.Instance.p2RankPoints + 2;
        }
        if (SettingsGamemanagger.Instance.p2Rank == "F")
        {
            SettingsGamemanagger.Instance.p2RankPoints = SettingsGamemanagger.Instance.p2RankPoints + 1;
        }


    }
    

    // Update is called once per frame
    void Update()
    {

        // Forces normal speed every frame, so any pause or slow motion set elsewhere is undone
        // while this object runs.
        if(Time.timeScale != 1)
        {
            Time.timeScale = 1;
        }


        // Before the explosion, the fake boss moves back and forth between bossYmin and bossYmax.
        if (!bossExploded)
        {
            if (bossDown)
            {
                bossFakeModel.transform.position = Vector3.MoveTowards(bossFakeModel.transform.position, bossYmin.position, speedYboss * Time.deltaTime);

                // Exact equality works here because Vector3.MoveTowards returns the target itself
                // once it is within one step of it.
                if (bossFakeModel.transform.position == bossYmin.position)
                {
                    // From the first arrival at the bottom onward, every leg uses 0.3 units per
                    // second, whatever the inspector value was.
                    speedYboss = 0.3f;
                    bossUp = true;
                    bossDown = false;
                }
            }

            if (bossUp)
            {
                bossFakeModel.transform.position = Vector3.MoveTowards(bossFakeModel.transform.position, bossYmax.position, speedYboss * Time.deltaTime);
                if (bossFakeModel.transform.position == bossYmax.position)
                {
                    bossUp = false;
                    bossDown = true;
                }
            }
        }



        // After the explosion, the boss body flies toward bossExplodedPosition while the two
        // detached parts follow their own paths.
        if (bossExploded)
        {
            bossFakeModel.transform.position = Vector3.MoveTowards(bossFakeModel.transform.position, bossExplodedPosition.position, speedBoss * Time.deltaTime);


            // First phase, lasting 1 s: the parts move toward targets 0 and 1 and slow down as
            // they go.
            if(!decreasing)
            {
                BossParts[0].transform.position = Vector3.MoveTowards(BossParts[0].transform.position, bosspartsFinalPos[0].transform.position, bossPartsSpeeds[0] * Time.deltaTime);
                BossParts[1].transform.position = Vector3.MoveTowards(BossParts[1].transform.position, bosspartsFinalPos[1].transform.position, bossPartsSpeeds[1] * Time.deltaTime);

                // Transform.Rotate spins each part around its own x axis, by the spin speeds at
                // indices 4 and 5 in degrees per second.
                BossParts[0].transform.Rotate(bossPartsSpeeds[4] * Time.deltaTime, 0, 0);
                BossParts[1].transform.Rotate(bossPartsSpeeds[5] * Time.deltaTime, 0, 0);


                // For example, a move speed of 10 with decreaseSpeed 4 falls to 6 over the
                // one-second phase. Vector3.MoveTowards moves away from the target when the step
                // is negative, so a decreaseSpeed larger than the starting speed makes a part
                // drift back.
                bossPartsSpeeds[0] = bossPartsSpeeds[0] - (decreaseSpeed * Time.deltaTime);
                bossPartsSpeeds[1] = bossPartsSpeeds[1] - (decreaseSpeed * Time.deltaTime);
 
            }
             
            // Second phase, which lasts until the scene changes: the parts head for targets 2 and
            // 3 and speed up.
            if(decreasing)
            {
                BossParts[0].transform.position = Vector3.MoveTowards(BossParts[0].transform.position, bosspartsFinalPos[2].transform.position, bossPartsSpeeds[2] * Time.deltaTime);
                BossParts[1].transform.position = Vector3.MoveTowards(BossParts[1].transform.position, bosspartsFinalPos[3].transform.position, bossPartsSpeeds[3] * Time.deltaTime);

                BossParts[0].transform.Rotate(bossPartsSpeeds[6] * Time.deltaTime, 0, 0);
                BossParts[1].transform.Rotate(bossPartsSpeeds[7] * Time.deltaTime, 0, 0);

                // For example, a move speed of 5 with increaseSpeed 10 reaches 25 after 2 s.
                bossPartsSpeeds[2] = bossPartsSpeeds[2] + (increaseSpeed * Time.deltaTime);
                bossPartsSpeeds[3] = bossPartsSpeeds[3] + (increaseSpeed * Time.deltaTime);

                // For example, a spin speed of 90 degrees per second with wingsSpeed 180 reaches
                // 450 degrees per second after 2 s.
                bossPartsSpeeds[6] = bossPartsSpeeds[6] + (wingsSpeed * Time.deltaTime);
                bossPartsSpeeds[7] = bossPartsSpeeds[7] + (wingsSpeed2 * Time.deltaTime);
            } 

        }


        // Set by the coroutine 2 s after the explosion. From then on the camera moves and turns
        // toward camLastPos every frame until the scene loads.
        if(goLastPos)
        {
            mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, camLastPos.position, camSpeed * Time.deltaTime);
            // For example, camSpeedRot 0.9 gives 90 degrees per second, so a 45 degree turn takes
            // half a second.
            float step = (camSpeedRot * 100f) * Time.deltaTime; // Incrementa el ángulo en camSpeedRot * 100 por segundo
            mainCamera.transform.rotation = Quaternion.RotateTowards(mainCamera.transform.rotation, camLastPos.rotation, step);
        }


        
        // Player 1's fake model ping-pongs between playerYdown and playerYup at playersYspeed.
        // Each flag swaps to the other once the target is reached exactly.
        if(p1Up)
        {
            playersFakeModel[0].transform.position = Vector3.MoveTowards(playersFakeModel[0].transform.position, playerYup.position, playersYspeed * Time.deltaTime);

            if (playersFakeModel[0].transform.position == playerYup.position)
            {
                p1Up = false;
                p1Down = true;
            }
        }

        if (p1Down)
        {
            playersFakeModel[0].transform.position = Vector3.MoveTowards(playersFakeModel[0].transform.position, playerYdown.position, playersYspeed * Time.deltaTime);

            if (playersFakeModel[0].transform.position == playerYdown.position)
            {
                p1Up = true;
                p1Down = false;
            }
        }

        // Same ping-pong for player 2, using index 1 and its own pair of end points.
        if (p2Up)
        {
            playersFakeModel[1].transform.position = Vector3.MoveTowards(playersFakeModel[1].transform.position, playerYupp2.position, playersYspeed * Time.deltaTime);

            if (playersFakeModel[1].transform.position == playerYupp2.position)
            {
                p2Up = false;
                p2Down = true;
            }
        }

        if (p2Down)
        {
            playersFakeModel[1].transform.position = Vector3.MoveTowards(playersFakeModel[1].transform.position, playerYdownp2.position, playersYspeed * Time.deltaTime);

            if (playersFakeModel[1].transform.position == playerYdownp2.position)
            {
                p2Up = true;
                p2Down = false;
            }
        }


        // Raises the black overlay's alpha until it reaches 1, then clears the flag so the fade
        // stops adding.
        if (fadeScreen)
        {
            if (blackScreen.alpha < 1)
            {
                blackScreen.alpha += fadeblackSpeed * Time.deltaTime;
            }


            if (blackScreen.alpha >= 1)
            {
                fadeScreen = false;
            }

        }
    }

    /// <summary>
    /// Wrapped in its own method and called first thing in the coroutine.
    /// </summary>
    void PlayAudioDeath()
    {
        deadSound.Play();
    }


	/// <summary>
	/// Fixed timeline. Sound, then after 2.5 s the explosion, after 1 s more the second phase of
	/// the parts, after 1 s more the camera move, after 5 s more camScript.decrease, after 5 s more
	/// the stage-clear canvas for 3 s, then a 1 s pause. Story mode then adds 3 s of rank canvas
	/// and 3 s of fade, for 24.5 s in all. Other modes fade for 3 s, for 21.5 s in all.
	/// </summary>
	IEnumerator BossExplotion()
    {
        PlayAudioDeath();

        yield return new WaitForSeconds(2.5f);

        // Unparenting lets the parts move in world space on their own paths instead of following
        // the boss body as it flies away.
        BossParts[0].transform.parent = null;
        BossParts[1].transform.parent = null;

        // Sets the Explode animator parameter and, in the same step, bossExploded, which Update
        // uses to start the flight of the body and the parts.
        bossFakeAnim.SetBool("Explode", true);
        bossExploded = true;

        firefxL.SetActive(true);
        // UpdateMeshEffect is called right after each fire object becomes active.
        fireLscript.UpdateMeshEffect();
        firefxR.SetActive(true);
        fireRscript.UpdateMeshEffect();

        explotionFx.SetActive(true);


        yield return new WaitForSeconds(1f);

        // Switches Update to the second phase of the parts: new targets and speeds that grow.
        decreasing = true;

        yield return new WaitForSeconds(1f);

        goLastPos = true;

        yield return new WaitForSeconds(5f);

        // Passed to CameraBikeLevel, 7 s after the explosion.
        camScript.decrease = true;

        yield return new WaitForSeconds(5f);

        canvasStageClear.SetActive(true);

        yield return new WaitForSeconds(3f);

        canvasStageClear.SetActive(false);

        yield return new WaitForSeconds(1f);


        // Only story mode shows the rank canvas and updates the stored best rank before the fade.
        if(SettingsGamemanagger.Instance.storyMode)
        {
            myCanvasRank.SetActive(true);
            // Runs before the fade and the scene load, so the best rank, the completed-level count
            // and the save are all in place before LevelToLoad opens.
            SetInfoToGameManagger(stageNumber);

            yield return new WaitForSeconds(3f);

            fadeScreen = true;

            yield return new WaitForSeconds(3f);

            SceneManager.LoadScene(LevelToLoad);

        }

        // The two branches exclude each other as long as storyMode does not change while the story
        // branch is waiting.
        if(!SettingsGamemanagger.Instance.storyMode)
        {
            fadeScreen = true;
            yield return new WaitForSeconds(3f);
            SceneManager.LoadScene(LevelToLoad);
        }

    }


    /// <summary>
    /// Turns the rank from this run into a score from 1 to 7 (S=7, A=6, B=5, C=4, D=3, E=2, F=1)
    /// and stores it in playerPoints. It maps the stage's stored best rank the same way into
    /// dataPoints, writes the new letter if the score is strictly higher, raises levelsCompleted,
    /// then saves.
    /// </summary>
    void SetInfoToGameManagger(int stageNum)//es la info del rango actual, no la de la mejor puntuacion
    {
        // Only player 1 is still in the game, so only p1Rank counts.
        if(!SettingsGamemanagger.Instance.p1GameOver && SettingsGamemanagger.Instance.p2GameOver)//player1 nun game over
        {
            if (SettingsGamemanagger.Instance.p1Rank == "S")
            {
                playerPoints = 7;
            }
            if (SettingsGamemanagger.Instance.p1Rank == "A")
            {
                playerPoints = 6;
            }
            if (SettingsGamemanagger.Instance.p1Rank == "B")
            {
                playerPoints = 5;
            }
            if (SettingsGamemanagger.Instance.p1Rank == "C")
            {
                playerPoints = 4;
            }
            if (SettingsGamemanagger.Instance.p1Rank == "D")
            {
                playerPoints = 3;
            }
            if (SettingsGamemanagger.Instance.p1Rank == "E")
            {
                playerPoints = 2;
            }
            if (SettingsGamemanagger.Instance.p1Rank == "F")
            {
                playerPoints = 1;
            }
        }


        // Only player 2 is still in the game, so only p2Rank counts.
        if (SettingsGamemanagger.Instance.p1GameOver && !SettingsGamemanagger.Instance.p2GameOver)//player2 nun game over
        {
            if (SettingsGamemanagger.Instance.p2Rank == "S")
            {
                playerPoints = 7;
            }
            if (SettingsGamemanagger.Instance.p2Rank == "A")
            {
                playerPoints = 6;
            }
            if (SettingsGamemanagger.Instance.p2Rank == "B")
            {
                playerPoints = 5;
            }
            if (SettingsGamemanagger.Instance.p2Rank == "C")
            {
                playerPoints = 4;
            }
            if (SettingsGamemanagger.Instance.p2Rank == "D")
            {
                playerPoints = 3;
            }
            if (SettingsGamemanagger.Instance.p2Rank == "E")
            {
                playerPoints = 2;
            }
            if (SettingsGamemanagger.Instance.p2Rank == "F")
            {
                playerPoints = 1;
            }
        }

        // The checks run from S down to F and each match overwrites the last, so the lower of the
        // two ranks wins. For example, ranks A and C give 4. If both players are game over, none
        // of the three blocks runs and playerPoints keeps the value it already held.
        if (!SettingsGamemanagger.Instance.p1GameOver && !SettingsGamemanagger.Instance.p2GameOver)//los dos jugadores no game over
        {
            if (SettingsGamemanagger.Instance.p2Rank == "S" || SettingsGamemanagger.Instance.p1Rank == "S")
            {
                playerPoints = 7;
            }
            if (SettingsGamemanagger.Instance.p2Rank == "A" || SettingsGamemanagger.Instance.p1Rank == "A")
            {
                playerPoints = 6;
            }
            if (SettingsGamemanagger.Instance.p2Rank == "B" || SettingsGamemanagger.Instance.p1Rank == "B")
            {
                playerPoints = 5;
            }
            if (SettingsGamemanagger.Instance.p2Rank == "C" || SettingsGamemanagger.Instance.p1Rank == "C")
            {
                playerPoints = 4;
            }
            if (SettingsGamemanagger.Instance.p2Rank == "D" || SettingsGamemanagger.Instance.p1Rank == "D")
            {
                playerPoints = 3;
            }
            if (SettingsGamemanagger.Instance.p2Rank == "E" || SettingsGamemanagger.Instance.p1Rank == "E")
            {
                playerPoints = 2;
            }
            if (SettingsGamemanagger.Instance.p2Rank == "F" || SettingsGamemanagger.Instance.p1Rank == "F")
            {
                playerPoints = 1;
            }
        }


	

        // Each stage block from 1 to 8 follows the same pattern on its own BestRankStage slot. A
        // stageNum outside 1 to 8 skips every best-rank update but still reaches levelsCompleted
        // and Save.
        if (stageNum == 1)
        {
            // An empty best rank counts the same as F, so a first clear of the stage is compared
            // against a score of 1.
            if(SettingsGamemanagger.Instance.BestRankStage1 == "F" || SettingsGamemanagger.Instance.BestRankStage1 == "")//dejado a propósito
            {
                dataPoints = 1;
            }

            if (SettingsGamemanagger.Instance.BestRankStage1 == "E")
            {
                dataPoints = 2;
            }
                if (SettingsGamemanagger.Instance.BestRankStage1 == "D")
            {
                dataPoints = 3;
            }
                if (SettingsGamemanagger.Instance.BestRankStage1 == "C")
            {
                dataPoints = 4;
            }
            if (SettingsGamemanagger.Instance.BestRankStage1 == "B")
            {
                dataPoints = 5;
            }
            if (SettingsGamemanagger.Instance.BestRankStage1 == "A")
            {
                dataPoints = 6;
            }
                if (SettingsGamemanagger.Instance.BestRankStage1 == "S")
            {
                dataPoints = 7;
            }



            

            // Only a strictly higher score is written, so an equal rank leaves the slot as it is.
            // A score of 1 can never beat the minimum of 1, so there is no branch that writes "F".
            if (playerPoints > dataPoints)
            {
                if(playerPoints == 7)
                {
                    SettingsGamemanagger.Instance.BestRankStage1 = "S";
                }
                if (playerPoints == 6)
                {
                    SettingsGamemanagger.Instance.BestRankStage1 = "A";
                }
                if (playerPoints == 5)
                {
                    SettingsGamemanagger.Instance.BestRankStage1 = "B";
                }
                if (playerPoints == 4)
                {
                    SettingsGamemanagger.Instance.BestRankStage1 = "C";
                }
                if (playerPoints == 3)
                {
                    SettingsGamemanagger.Instance.BestRankStage1 = "D";
                }
                if (playerPoints == 2)
                {
                    SettingsGamemanagger.Instance.BestRankStage1 = "E";
                }
            }
        }



        // Same pattern as stage 1, applied to BestRankStage2.
        if (stageNum == 2)
        {
            if (SettingsGamemanagger.Instance.BestRankStage2 == "F" || SettingsGamemanagger.Instance.BestRankStage2 == "")//dejado a propósito
            {
                dataPoints = 1;
            }

            if (SettingsGamemanagger.Instance.BestRankStage2 == "E")
            {
                dataPoints = 2;
            }
            if (SettingsGamemanagger.Instance.BestRankStage2 == "D")
            {
                dataPoints = 3;
            }
            if (SettingsGamemanagger.Instance.BestRankStage2 == "C")
            {
                dataPoints = 4;
            }
            if (SettingsGamemanagger.Instance.BestRankStage2 == "B")
            {
                dataPoints = 5;
            }
            if (SettingsGamemanagger.Instance.BestRankStage2 == "A")
            {
                dataPoints = 6;
            }
            if (SettingsGamemanagger.Instance.BestRankStage2 == "S")
            {
                dataPoints = 7;
            }

            if (playerPoints > dataPoints)
            {
                if (playerPoints == 7)
                {
                    SettingsGamemanagger.Instance.BestRankStage2 = "S";
                }
                if (playerPoints == 6)
                {
                    SettingsGamemanagger.Instance.BestRankStage2 = "A";
                }
                if (playerPoints == 5)
                {
                    SettingsGamemanagger.Instance.BestRankStage2 = "B";
                }
                if (playerPoints == 4)
                {
                    SettingsGamemanagger.Instance.BestRankStage2 = "C";
                }
                if (playerPoints == 3)
                {
                    SettingsGamemanagger.Instance.BestRankStage2 = "D";
                }
                if (playerPoints == 2)
                {
                    SettingsGamemanagger.Instance.BestRankStage2 = "E";
                }
            }
        }


        // Same pattern, applied to BestRankStage3.
        if (stageNum == 3)
        {
            if (SettingsGamemanagger.Instance.BestRankStage3 == "F" || SettingsGamemanagger.Instance.BestRankStage3 == "")//dejado a propósito
            {
                dataPoints = 1;
            }

            if (SettingsGamemanagger.Instance.BestRankStage3 == "E")
            {
                dataPoints = 2;
            }
            if (SettingsGamemanagger.Instance.BestRankStage3 == "D")
            {
                dataPoints = 3;
            }
            if (SettingsGamemanagger.Instance.BestRankStage3 == "C")
            {
                dataPoints = 4;
            }
            if (SettingsGamemanagger.Instance.BestRankStage3 == "B")
            {
                dataPoints = 5;
            }
            if (SettingsGamemanagger.Instance.BestRankStage3 == "A")
            {
                dataPoints = 6;
            }
            if (SettingsGamemanagger.Instance.BestRankStage3 == "S")
            {
                dataPoints = 7;
            }

            if (playerPoints > dataPoints)
            {
                if (playerPoints == 7)
                {
                    SettingsGamemanagger.Instance.BestRankStage3 = "S";
                }
                if (playerPoints == 6)
                {
                    SettingsGamemanagger.Instance.BestRankStage3 = "A";
                }
                if (playerPoints == 5)
                {
                    SettingsGamemanagger.Instance.BestRankStage3 = "B";
                }
                if (playerPoints == 4)
                {
                    SettingsGamemanagger.Instance.BestRankStage3 = "C";
                }
                if (playerPoints == 3)
                {
                    SettingsGamemanagger.Instance.BestRankStage3 = "D";
                }
                if (playerPoints == 2)
                {
                    SettingsGamemanagger.Instance.BestRankStage3 = "E";
                }
            }
        }


        // Same pattern, applied to BestRankStage4.
        if (stageNum == 4)
        {
            if (SettingsGamemanagger.Instance.BestRankStage4 == "F" || SettingsGamemanagger.Instance.BestRankStage4 == "")//dejado a propósito
            {
                dataPoints = 1;
            }

            if (SettingsGamemanagger.Instance.BestRankStage4 == "E")
            {
                dataPoints = 2;
            }
            if (SettingsGamemanagger.Instance.BestRankStage4 == "D")
            {
                dataPoints = 3;
            }
            if (SettingsGamemanagger.Instance.BestRankStage4 == "C")
            {
                dataPoints = 4;
            }
            if (SettingsGamemanagger.Instance.BestRankStage4 == "B")
            {
                dataPoints = 5;
            }
            if (SettingsGamemanagger.Instance.BestRankStage4 == "A")
            {
                dataPoints = 6;
            }
            if (SettingsGamemanagger.Instance.BestRankStage4 == "S")
            {
                dataPoints = 7;
            }

            if (playerPoints > dataPoints)
            {
                if (playerPoints == 7)
                {
                    SettingsGamemanagger.Instance.BestRankStage4 = "S";
                }
                if (playerPoints == 6)
                {
                    SettingsGamemanagger.Instance.BestRankStage4 = "A";
                }
                if (playerPoints == 5)
                {
                    SettingsGamemanagger.Instance.BestRankStage4 = "B";
                }
                if (playerPoints == 4)
                {
                    SettingsGamemanagger.Instance.BestRankStage4 = "C";
                }
                if (playerPoints == 3)
                {
                    SettingsGamemanagger.Instance.BestRankStage4 = "D";
                }
                if (playerPoints == 2)
                {
                    SettingsGamemanagger.Instance.BestRankStage4 = "E";
                }
            }
        }


        // Same pattern, applied to BestRankStage5.
        if (stageNum == 5)
        {
            if (SettingsGamemanagger.Instance.BestRankStage5 == "F" || SettingsGamemanagger.Instance.BestRankStage5 == "")//dejado a propósito
            {
                dataPoints = 1;
            }

            if (SettingsGamemanagger.Instance.BestRankStage5 == "E")
            {
                dataPoints = 2;
            }
            if (SettingsGamemanagger.Instance.BestRankStage5 == "D")
            {
                dataPoints = 3;
            }
            if (SettingsGamemanagger.Instance.BestRankStage5 == "C")
            {
                dataPoints = 4;
            }
            if (SettingsGamemanagger.Instance.BestRankStage5 == "B")
            {
                dataPoints = 5;
            }
            if (SettingsGamemanagger.Instance.BestRankStage5 == "A")
            {
                dataPoints = 6;
            }
            if (SettingsGamemanagger.Instance.BestRankStage5 == "S")
            {
                dataPoints = 7;
            }

            if (playerPoints > dataPoints)
            {
                if (playerPoints == 7)
                {
                    SettingsGamemanagger.Instance.BestRankStage5 = "S";
                }
                if (playerPoints == 6)
                {
                    SettingsGamemanagger.Instance.BestRankStage5 = "A";
                }
                if (playerPoints == 5)
                {
                    SettingsGamemanagger.Instance.BestRankStage5 = "B";
                }
                if (playerPoints == 4)
                {
                    SettingsGamemanagger.Instance.BestRankStage5 = "C";
                }
                if (playerPoints == 3)
                {
                    SettingsGamemanagger.Instance.BestRankStage5 = "D";
                }
                if (playerPoints == 2)
                {
                    SettingsGamemanagger.Instance.BestRankStage5 = "E";
                }
            }
        }



        // en stage 6
        if (stageNum == 6)
        {
            if (SettingsGamemanagger.Instance.BestRankStage6 == "F" || SettingsGamemanagger.Instance.BestRankStage6 == "")//dejado a propósito
            {
                dataPoints = 1;
            }

            if (SettingsGamemanagger.Instance.BestRankStage6 == "E")
            {
                dataPoints = 2;
            }
            if (SettingsGamemanagger.Instance.BestRankStage6 == "D")
            {
                dataPoints = 3;
            }
            if (SettingsGamemanagger.Instance.BestRankStage6 == "C")
            {
                dataPoints = 4;
            }
            if (SettingsGamemanagger.Instance.BestRankStage6 == "B")
            {
                dataPoints = 5;
            }
            if (SettingsGamemanagger.Instance.BestRankStage6 == "A")
            {
                dataPoints = 6;
            }
            if (SettingsGamemanagger.Instance.BestRankStage6 == "S")
            {
                dataPoints = 7;
            }

            if (playerPoints > dataPoints)
            {
                if (playerPoints == 7)
                {
                    SettingsGamemanagger.Instance.BestRankStage6 = "S";
                }
                if (playerPoints == 6)
                {
                    SettingsGamemanagger.Instance.BestRankStage6 = "A";
                }
                if (playerPoints == 5)
                {
                    SettingsGamemanagger.Instance.BestRankStage6 = "B";
                }
                if (playerPoints == 4)
                {
                    SettingsGamemanagger.Instance.BestRankStage6 = "C";
                }
                if (playerPoints == 3)
                {
                    SettingsGamemanagger.Instance.BestRankStage6 = "D";
                }
                if (playerPoints == 2)
                {
                    SettingsGamemanagger.Instance.BestRankStage6 = "E";
                }
            }
        }

        //en stage 7
        if (stageNum == 7)
        {
            if (SettingsGamemanagger.Instance.BestRankStage7 == "F" || SettingsGamemanagger.Instance.BestRankStage7 == "")//dejado a propósito
            {
                dataPoints = 1;
            }

            if (SettingsGamemanagger.Instance.BestRankStage7 == "E")
            {
                dataPoints = 2;
            }
            if (SettingsGamemanagger.Instance.BestRankStage7 == "D")
            {
                dataPoints = 3;
            }
            if (SettingsGamemanagger.Instance.BestRankStage7 == "C")
            {
                dataPoints = 4;
            }
            if (SettingsGamemanagger.Instance.BestRankStage7 == "B")
            {
                dataPoints = 5;
            }
            if (SettingsGamemanagger.Instance.BestRankStage7 == "A")
            {
                dataPoints = 6;
            }
            if (SettingsGamemanagger.Instance.BestRankStage7 == "S")
            {
                dataPoints = 7;
            }

            if (playerPoints > dataPoints)
            {
                if (playerPoints == 7)
                {
                    SettingsGamemanagger.Instance.BestRankStage7 = "S";
                }
                if (playerPoints == 6)
                {
                    SettingsGamemanagger.Instance.BestRankStage7 = "A";
                }
                if (playerPoints == 5)
                {
                    SettingsGamemanagger.Instance.BestRankStage7 = "B";
                }
                if (playerPoints == 4)
                {
                    SettingsGamemanagger.Instance.BestRankStage7 = "C";
                }
                if (playerPoints == 3)
                {
                    SettingsGamemanagger.Instance.BestRankStage7 = "D";
                }
                if (playerPoints == 2)
                {
                    SettingsGamemanagger.Instance.BestRankStage7 = "E";
                }
            }
        }


        //en stage 8
        if (stageNum == 8)
        {
            if (SettingsGamemanagger.Instance.BestRankStage8 == "F" || SettingsGamemanagger.Instance.BestRankStage8 == "")//dejado a propósito
            {
                dataPoints = 1;
            }

            if (SettingsGamemanagger.Instance.BestRankStage8 == "E")
            {
                dataPoints = 2;
            }
            if (SettingsGamemanagger.Instance.BestRankStage8 == "D")
            {
                dataPoints = 3;
            }
            if (SettingsGamemanagger.Instance.BestRankStage8 == "C")
            {
                dataPoints = 4;
            }
            if (SettingsGamemanagger.Instance.BestRankStage8 == "B")
            {
                dataPoints = 5;
            }
            if (SettingsGamemanagger.Instance.BestRankStage8 == "A")
            {
                dataPoints = 6;
            }
            if (SettingsGamemanagger.Instance.BestRankStage8 == "S")
            {
                dataPoints = 7;
            }

            if (playerPoints > dataPoints)
            {
                if (playerPoints == 7)
                {
                    SettingsGamemanagger.Instance.BestRankStage8 = "S";
                }
                if (playerPoints == 6)
                {
                    SettingsGamemanagger.Instance.BestRankStage8 = "A";
                }
                if (playerPoints == 5)
                {
                    SettingsGamemanagger.Instance.BestRankStage8 = "B";
                }
                if (playerPoints == 4)
                {
                    SettingsGamemanagger.Instance.BestRankStage8 = "C";
                }
                if (playerPoints == 3)
                {
                    SettingsGamemanagger.Instance.BestRankStage8 = "D";
                }
                if (playerPoints == 2)
                {
                    SettingsGamemanagger.Instance.BestRankStage8 = "E";
                }
            }

            // Stage 8 also marks story mode as completed when the game is in story mode.
            if (SettingsGamemanagger.Instance.storyMode)
            {
                SettingsGamemanagger.Instance.storyModeCompleted = true;
            }
        }


        // Reads the stageNumber field rather than the stageNum parameter. The coroutine passes
        // stageNumber, so both hold the same value. The count is only ever raised here, never
        // lowered.
        if (SettingsGamemanagger.Instance.levelsCompleted < stageNumber)
        {
            SettingsGamemanagger.Instance.levelsCompleted = stageNumber;
        }

        // Saves once, after every field has been updated, so the best rank and the completed-level
        // count go through the same Save call.
        SettingsGamemanagger.Instance.Save();


    }

    

    /// <summary>
    /// Start replaces this list with every object tagged Player found in the scene at that moment.
    /// </summary>
    public List<GameObject> CurrentPlayers = new List<GameObject>();
}
