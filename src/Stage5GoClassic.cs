using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ends the back-camera part of stage 5 once the brain boss is gone (BrainBoss calls
/// StartTransition): the players are frozen and shielded, the screen fades to black, the stage
/// turns back to the classic side view (setting, players, camera, continues, respawns, scenery),
/// then the screen clears and the players get control back.
/// </summary>
public class Stage5GoClassic : MonoBehaviour
{
    public List<GameObject> CurrentPlayers = new List<GameObject>();
    public CanvasGroup blackScreen;
    public float fadeSpeed;
    public float timeBlack;
    public bool goBlack;
    public bool goBackScreen;
    public bool onTransition;

    [Header("Camera Settings -----------")]
    public CamPlataforma camScript;
    public Camera mainCam;
    public Transform camClassicPos;
    public float classicFov;
    public float minCamX;

    [Header("Players Settings -----------")]
    // Player 1 stands here and player 2 0.6 further along x, as in PlayerGoNextRoom; its z is the
    // side view's depth plane.
    public Transform p1Pos;
    public ContinueCanvas p1ContinueC;
    public ContinueCanvas p2ContinueC;

    [Header("Stage Settings -----------")]
    public List<GameObject> backCamObjects;
    public List<GameObject> classicObjects;

    public void StartTransition()
    {
        // Later calls do nothing while a transition runs.
        if (onTransition)
        {
            return;
        }
        onTransition = true;
        FreezePlayers();
        goBlack = true;
    }

    void Update()
    {
        // Repeated every frame, so a player who respawns during the fade is held too.
        if (goBlack || goBackScreen)
        {
            FreezePlayers();
        }

        if (goBlack)
        {
            blackScreen.alpha += fadeSpeed * Time.deltaTime;
            if (blackScreen.alpha >= 1)
            {
                goBlack = false;
                GoClassic();
                Invoke("Back", timeBlack);
            }
        }

        if (goBackScreen)
        {
            blackScreen.alpha -= fadeSpeed * Time.deltaTime;
            if (blackScreen.alpha <= 0)
            {
                goBackScreen = false;
                ReleasePlayers();
                onTransition = false;
                this.enabled = false;
            }
        }
    }

    void Back()
    {
        goBackScreen = true;
    }

    void FreezePlayers()
    {
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
        foreach (GameObject player in CurrentPlayers)
        {
            player.GetComponent<PlayerMovement>().enabled = false;
            player.GetComponent<PlayerWeapon>().enabled = false;
            player.GetComponent<Health>().shieldOn = true;
        }
    }

    void ReleasePlayers()
    {
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
        foreach (GameObject player in CurrentPlayers)
        {
            player.GetComponent<PlayerMovement>().enabled = true;
            player.GetComponent<PlayerWeapon>().enabled = true;
            player.GetComponent<Health>().shieldOn = false;
        }
    }

    /// <summary>
    /// Runs while the screen is black. PlayerMovement sees isBackCamStage off on its next Update
    /// and restores the side-view speeds, weapon and canvas itself; players out of play read the
    /// setting when they come back (PlayerFadeRespawn.OnEnable).
    /// </summary>
    void GoClassic()
    {
        SettingsGamemanagger.Instance.isBackCamStage = false;

        foreach (ContinueCanvas c in new ContinueCanvas[] { p1ContinueC, p2ContinueC })
        {
            c.isCamBackLevel = false;
            c.onBackCamCinema = false;
        }

        camScript.useFixedCamRespawn = false;
        camScript.underControl = false;
        camScript.StaticWave = false;
        camScript.minCamXposition = minCamX;
        camScript.transform.position = camClassicPos.position;
        camScript.transform.rotation = camClassicPos.rotation;
        mainCam.fieldOfView = classicFov;

        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
        foreach (GameObject player in CurrentPlayers)
        {
            PlayerFadeRespawn respawnScript = player.GetComponent<PlayerFadeRespawn>();
            respawnScript.useFixedRespawn = false;
            respawnScript.numOfRespawnPosition = 0;

            float offsetX = 0f;
            if (player.GetComponent<PlayerMovement>().playerId == 1)
            {
                offsetX = 0.6f;
            }
            player.transform.position = new Vector3(p1Pos.position.x + offsetX, p1Pos.position.y, p1Pos.position.z);

            PlayerFixedZ fixedZ = player.GetComponent<PlayerFixedZ>();
            fixedZ.zPos = p1Pos.position.z;
            fixedZ.holdZ = true;
        }

        foreach (GameObject g in backCamObjects)
        {
            g.SetActive(false);
        }
        foreach (GameObject g in classicObjects)
        {
            g.SetActive(true);
        }
    }
}
