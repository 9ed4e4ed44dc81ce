/*
 * Plays out the stage's ending once the boss is beaten. Start records that story or arcade mode
 * was completed, saves it and grants Steam achievements. Every frame, the objects tagged Player
 * are shielded and disarmed, and frozen once grounded. When goBlack is set, the overlay fades to
 * black, CleanScreen hides the listed projectiles and the players, and StartAnim runs timeAnim
 * seconds later. StartAnim fades the overlay back out, pans the camera to camPos while slowing the
 * flesh scripts, and starts EnemiesDeath, which plays the explosions and death animations on a
 * fixed timeline.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeadBossSt8 : MonoBehaviour
{
    /// <summary>
    /// Alpha climbs while goBlack is set and falls while clearBlack is set, by fadeSpeed per
    /// second, so fadeSpeed 2 gives a half-second fade each way.
    /// </summary>
    public CanvasGroup blackScreen;
    public float fadeSpeed;
    public bool goBlack, clearBlack;
    public List<GameObject> projectilesOff;
    public float timeAnim;
    public Animator brain, brain2, head;
    public List<ParticleSystem> explotions;
    public List<float> timeWaitExplotions;
    public GameObject mainCamera;
    public Transform camPos;
    public bool moveCam;
    public float camSpeed, camRotSpeed;
    public GameObject canvasWin;
    public List<FleshOpenClose> fleshScripts;
    public float decreaseSpeedFlesh;
    public AudioSource explotion, explotion2, scream;
    public Stage8CamRepos camreposScript;
    public GameObject lockContinues;
    /// <summary>
    /// Each player slot's animator is reset only once: the flag is set the first frame that slot is
    /// found grounded and is never cleared in this class.
    /// </summary>
    private bool p1checked, p2checked;
    public List<GameObject> CurrentPlayers = new List<GameObject>();

    void Start()
    {
        // Turned off for the whole ending; nothing in this class turns it back on.
        camreposScript.enabled = false;

        // Normal time is restored because the fades, the camera pan and the flesh slowdown all
        // scale with Time.deltaTime, and WaitForSeconds in EnemiesDeath uses scaled time, so a
        // time scale of 0 would freeze the whole sequence.
        Time.timeScale = 1f;

        if (SettingsGamemanagger.Instance.storyMode)
        {
            SettingsGamemanagger.Instance.storyModeCompleted = true;
            // The completion flag is saved before the achievement call, so it persists even when
            // Steam isn't initialized.
            SettingsGamemanagger.Instance.Save();
            LogroCampaignSteam();
        }

        if (SettingsGamemanagger.Instance.arcadeMode)
        {
            SettingsGamemanagger.Instance.arcadeModeCompleted = true;
            SettingsGamemanagger.Instance.Save();
            LogroArcadeModeComplete();
        }

        // Arcade mode also shows the lockContinues object; story mode leaves it as it is.
        if (SettingsGamemanagger.Instance.arcadeMode)
        {
            lockContinues.SetActive(true);
        }

        // Runs in every mode; it grants its achievement only when turbo mode is on.
        LogroVelocidad();
    }

    // Update is called once per frame
    void Update()
    {
        // Players are found again every frame, so one who appears later is frozen as well. After
        // CleanScreen deactivates them, the search finds none, because FindGameObjectsWithTag
        // returns only active objects.
        ClearPlayers();


        //Fade in black screen from alpha -> 0 to 1, then clear the screen and start the boss death
        if (goBlack)
        {
            if (blackScreen.alpha < 1f)
            {
                blackScreen.alpha = blackScreen.alpha + fadeSpeed * Time.deltaTime;

                if (blackScreen.alpha >= 1f)
                {
                    CleanScreen();
                    // goBlack is cleared on the same frame that alpha reaches 1, so CleanScreen
                    // and the StartAnim hand-off run a single time.
                    goBlack = false;
                    // Invoke finds the method by its name, so renaming StartAnim without changing
                    // this string stops the sequence.
                    Invoke("StartAnim", timeAnim);
                }
            }

        }

        //Fade out black screen from alpha -> 1 to 0
        if (clearBlack)
        {
            if (blackScreen.alpha > 0f)
            {
                blackScreen.alpha = blackScreen.alpha - fadeSpeed * Time.deltaTime;

                if (blackScreen.alpha <= 0f)
                {
                    clearBlack = false;
                }
            }

        }

        //Move main camera to end of stage on bg
        if (moveCam)
        {
            // Position moves camSpeed units per second and rotation moves camRotSpeed times 100
            // degrees per second; with camRotSpeed 0.9 that is 90 degrees per second.
            mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, camPos.position, camSpeed * Time.deltaTime);
            float rotStep = camRotSpeed * 100f * Time.deltaTime;
            mainCamera.transform.rotation = Quaternion.RotateTowards(mainCamera.transform.rotation, camPos.rotation, rotStep);

            // MoveTowards returns the target itself once the camera is within one step, so this
            // test is reached. On arrival the two brain animators are disabled, which holds their
            // current pose, and the pan stops.
            if (mainCamera.transform.position == camPos.position && mainCamera.transform.rotation == camPos.rotation)
            {
                brain.enabled = false;
                brain2.enabled = false;
                moveCam = false;
            }

            // While the pan runs, each flesh script slows by decreaseSpeedFlesh per second and its
            // robots by half that rate. The slowdown stops once speed is no longer positive,
            // though the last step can leave speed slightly below zero. It also stops when the pan
            // ends, whatever speed is left.
            foreach (FleshOpenClose fScript in fleshScripts)
            {
                if (fScript.speed > 0)
                {
                    fScript.speed -= decreaseSpeedFlesh * Time.deltaTime;
                    fScript.speedRobot -= (decreaseSpeedFlesh / 2f) * Time.deltaTime;
                }
            }
        }

    }

    /// <summary>
    /// Acts only when exactly one or two players are found; any other count leaves them untouched.
    /// The shield and weapon are set every frame, but movement is disabled only once the player is
    /// grounded, so a player in the air keeps falling until landing.
    /// </summary>
    void ClearPlayers()
    {
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
        if (CurrentPlayers.Count == 1)
        {
            CurrentPlayers[0].GetComponent<Health>().shieldOn = true;
            CurrentPlayers[0].GetComponent<PlayerWeapon>().enabled = false;
            if (CurrentPlayers[0].GetComponent<PlayerMovement>().ControllerGrounded)
            {
                CurrentPlayers[0].GetComponent<PlayerMovement>().enabled = false;

                if (!p1checked)
                {
                    Animator myAnim = CurrentPlayers[0].GetComponent<PlayerMovement>().anim;
                    // Rebind followed by Update(0f) puts the animator straight back into its
                    // default state.
                    myAnim.Rebind();
                    myAnim.Update(0f);
                    p1checked = true;
                }

            }
        }

        if (CurrentPlayers.Count == 2)
        {
            CurrentPlayers[0].GetComponent<Health>().shieldOn = true;
            CurrentPlayers[0].GetComponent<PlayerWeapon>().enabled = false;
            if (CurrentPlayers[0].GetComponent<PlayerMovement>().ControllerGrounded)
            {
                CurrentPlayers[0].GetComponent<PlayerMovement>().enabled = false;

                if (!p1checked)
                {
                    Animator myAnim = CurrentPlayers[0].GetComponent<PlayerMovement>().anim;
                    myAnim.Rebind();
                    myAnim.Update(0f);
                    p1checked = true;
                }

            }

            // The second player gets the same treatment, tracked by p2checked.
            CurrentPlayers[1].GetComponent<Health>().shieldOn = true;
            CurrentPlayers[1].GetComponent<PlayerWeapon>().enabled = false;
            if (CurrentPlayers[1].GetComponent<PlayerMovement>().ControllerGrounded)
            {
                CurrentPlayers[1].GetComponent<PlayerMovement>().enabled = false;

                if (!p2checked)
                {
                    Animator myAnim = CurrentPlayers[1].GetComponent<PlayerMovement>().anim;
                    myAnim.Rebind();
                    myAnim.Update(0f);
                    p2checked = true;
                }
            }
        }
    }

    void CleanScreen()
    {
        // Every listed projectile is hidden, then every active player is deactivated, which also
        // ends ClearPlayers' work on them.
        foreach (GameObject proj in projectilesOff)
        {
            proj.SetActive(false);
        }
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
        if (CurrentPlayers.Count > 0)
        {
            foreach (GameObject player in CurrentPlayers)
            {
                player.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Starts the fade-out and the camera pan together. The coroutine is started by its name as a
    /// string, so it must match EnemiesDeath.
    /// </summary>
    void StartAnim()
    {
        clearBlack = true;
        moveCam = true;
        StartCoroutine("EnemiesDeath");
        mainCamera.GetComponent<CamPlataforma>().fadeOutMusic = true;
        canvasWin.SetActive(true);
    }

    /// <summary>
    /// The waits are consecutive, so timeWaitExplotions needs at least four entries and explotions
    /// at least two. With waits of 1, 0.5, 2 and 1, the first brain dies at 1 s, the second at 1.5
    /// s, the head at 3.5 s and the scream plays at 4.5 s after StartAnim.
    /// </summary>
    IEnumerator EnemiesDeath()
    {
        yield return new WaitForSeconds(timeWaitExplotions[0]);
        explotions[0].Play();
        brain.SetBool("dead", true);
        explotion.Play();
        yield return new WaitForSeconds(timeWaitExplotions[1]);
        explotions[1].Play();
        brain2.SetBool("dead", true);
        explotion2.Play();
        yield return new WaitForSeconds(timeWaitExplotions[2]);
        head.SetBool("dead", true);
        yield return new WaitForSeconds(timeWaitExplotions[3]);
        scream.Play();


    }

    #region Steamworks
    /// <summary>
    /// Does nothing unless the Steam API is initialized; StoreStats sends the unlocked achievement
    /// to Steam.
    /// </summary>
    void LogroCampaignSteam()
    {
        if (SteamManager.Initialized)
        {
            Steamworks.SteamUserStats.SetAchievement("StoryComplete");
            Steamworks.SteamUserStats.StoreStats();
        }
    }

    void LogroArcadeModeComplete()
    {
        if (SteamManager.Initialized)
        {
            // Each player who did not end in game over earns the arcade achievement for the
            // character they picked. The names are compared exactly, so any other name grants
            // nothing.
            if(!SettingsGamemanagger.Instance.p1GameOver)
            {
                if (SettingsGamemanagger.Instance.p1Character == "Ray")
                {
                    Steamworks.SteamUserStats.SetAchievement("RayArcade");
                    Steamworks.SteamUserStats.StoreStats();
                }
                if (SettingsGamemanagger.Instance.p1Character == "Asuna")
                {
                    Steamworks.SteamUserStats.SetAchievement("AsunaArcade");
                    Steamworks.SteamUserStats.StoreStats();
                }
                if (SettingsGamemanagger.Instance.p1Character == "Z")
                {
                    Steamworks.SteamUserStats.SetAchievement("ZArcade");
                    Steamworks.SteamUserStats.StoreStats();
                }
            }
            if (!SettingsGamemanagger.Instance.p2GameOver)
            {
                if (SettingsGamemanagger.Instance.p2Character == "Ray")
                {
                    Steamworks.SteamUserStats.SetAchievement("RayArcade");
                    Steamworks.SteamUserStats.StoreStats();
                }
                if (SettingsGamemanagger.Instance.p2Character == "Asuna")
                {
                    Steamworks.SteamUserStats.SetAchievement("AsunaArcade");
                    Steamworks.SteamUserStats.StoreStats();
                }
                if (SettingsGamemanagger.Instance.p2Character == "Z")
                {
                    Steamworks.SteamUserStats.SetAchievement("ZArcade");
                    Steamworks.SteamUserStats.StoreStats();
                }
            }
        }
    }

    void LogroVelocidad()
    {
        // Both conditions are needed: Steam must be initialized and turbo mode must be on.
        if (SteamManager.Initialized && SettingsGamemanagger.Instance.turboMode)
        {
            Steamworks.SteamUserStats.SetAchievement("TurboModeComplete");
            Steamworks.SteamUserStats.StoreStats();
        }
    }
    #endregion
}
