/*
 * Runs one player's continue-or-game-over prompt. OnEnable resets the state and shows the
 * remaining continues. Update moves a two-entry cursor and confirms on Start, or after
 * timerAutoSelection seconds. Choosing game over marks that player out in SettingsGamemanagger and
 * shows the game-over canvas. Choosing continue either spawns at once or first raycasts down from
 * a respawn point until ground is found; spawning resets lives, uses up a continue, creates the
 * character prefab and hides this canvas.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Rewired;
using Rewired.Data.Mapping;

public class ContinueCanvas : MonoBehaviour
{

    public int playerId = 0;
    private Rewired.Player player;

    /// <summary>
    /// 0 selects continue and 1 selects game over.
    /// </summary>
    public int numCursor;

    public TMP_Text ContinueText;
    public TMP_Text CreditsText;
    public TMP_Text GameOverText;

    public Color colorOn;
    public Color colorOff;

    public Color colorOnCredits;
    public Color colorOffCredits;

    /// <summary>
    /// Set when the cursor moves, and cleared whenever the stick is back inside the ±0.2 dead zone.
    /// </summary>
    public bool AxisPressed;

    private int numContinues;

    private bool confirmedOption;

    [Header("Continue Settings -----------")]

    public List<GameObject> thePlayerPrefab;
    public Quaternion respawnRotation;

    public PlayerHolderDataCanvas holderData;

    public GameObject gameplayHud;

    [Header("---Raycast Settings---")]
    public float rayLength;
    public LayerMask GroundLayer;

    private CamPlataforma mainCameraScript;

    private bool check1Ground;
    public List<Transform> RespawnPositions;
    public Transform currentRespawnPos;
    /// <summary>
    /// Time spent without finding ground at currentRespawnPos. Once it reaches maxTimeWait, the
    /// cycle through RespawnPositions starts.
    /// </summary>
    public float elapsedSearch;
    public float maxTimeWait;
    private int respawnChecked = 0;

    private bool searchSafePlace;
    private bool searchingNow;

    private bool spawnCharacter;

    public bool useFixedSpawn;
    public int fixedSpawnNum;

    [Header("Special Settings---")]
    public bool isBikeLevel;
    public bool isCamBackLevel;
    public bool isFallingStage;

    public GameObject gameOverCanvas;
    public TMP_Text gameOverTextChild;

    public float timerAutoSelection;
    public float elapsedSelection;

    public bool onBackCamCinema;
    public bool checkStopCinema;

    /// <summary>
    /// When set, Update returns before any timer, input or spawn logic.
    /// </summary>
    public bool continueBlocked;

    private void Start()
    {

        player = ReInput.players.GetPlayer(playerId);

        numCursor = 0;
        gameplayHud.SetActive(false);

        if (!isBikeLevel && !isCamBackLevel)
        {

            // Respawn points from the main camera's CamPlataforma are added to the inspector list,
            // skipping any already there. The indices used below refer to this merged list.
            mainCameraScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CamPlataforma>();

            if (mainCameraScript != null)
            {

                for (int i = 0; i < mainCameraScript.RespawnPositions.Count; i++)
                {
                    if (!RespawnPositions.Contains(mainCameraScript.RespawnPositions[i]))
                    {
                        RespawnPositions.Add(mainCameraScript.RespawnPositions[i]);
                    }
                }

            }

            if (playerId == 0)
            {
                // Default respawn point for each player: index 3 for player 0 and index 2 for
                // player 1.
                currentRespawnPos = RespawnPositions[3];
            }

            if (playerId == 1)
            {
                currentRespawnPos = RespawnPositions[2];
            }

        }

        // Default auto-confirm delay. With no input, Update confirms the highlighted entry 10
        // seconds after the canvas is enabled.
        timerAutoSelection = 10f;

    }

    private void OnEnable()
    {

        elapsedSelection = 0;

        if (playerId == 0)
        {
            // Marks the player as being in the continue prompt in the shared settings.
            SettingsGamemanagger.Instance.p1OnContinue = true;
        }

        if(playerId == 1)
        {
            SettingsGamemanagger.Instance.p2OnContinue = true;
        }

        numCursor = 0;
        gameplayHud.SetActive(false);
        TextColors();

        if(playerId == 0)
        {
            numContinues = SettingsGamemanagger.Instance.p1Continues;
        }

        if (playerId == 1)
        {
            numContinues = SettingsGamemanagger.Instance.p2Continues;
        }

        // The count is shown with a leading zero. For example, 2 continues read "02", while 10
        // would read "010".
        CreditsText.text = "0" + numContinues.ToString();

        confirmedOption = false;
        searchSafePlace = false;
        searchingNow = false;
        spawnCharacter = false;

    }

    private void Update()
    {

        if (continueBlocked)
        {
            return;
        }

        elapsedSelection += Time.deltaTime;

        if (isCamBackLevel)
        {

            if(checkStopCinema && !onBackCamCinema)
            {
                checkStopCinema = false;
                spawnCharacter = true;
            }

        }

        if(player.GetAxisRaw("MoveVertical") < 0.2f && player.GetAxisRaw("MoveVertical") > -0.2f)
        {
            AxisPressed = false;
        }

        if (!confirmedOption)
        {

            // Each direction acts from only one cursor value. Holding the stick therefore moves
            // the cursor once instead of toggling it every frame.
            if (player.GetAxisRaw("MoveVertical") < -0.2f && numCursor == 0)
            {
                AxisPressed = true;
                numCursor = numCursor + 1;
                TextColors();
            }

            if (player.GetAxisRaw("MoveVertical") > 0.2f && numCursor == 1)
            {
                AxisPressed = true;
                numCursor = numCursor - 1;
                TextColors();
            }

            // elapsedSelection keeps counting, so an idle player is confirmed on whichever entry
            // is highlighted, which is continue by default.
            if(player.GetButtonDown("Start") || elapsedSelection >= timerAutoSelection)
            {
                confirmedOption = true;
                ResultConfirm();
            }

        }

        // The ground search runs after ResultConfirm in the same Update. On a falling stage,
        // ResultConfirm sets both searchingNow and spawnCharacter, so the spawn block below still
        // runs this frame.
        if (!isBikeLevel && !isCamBackLevel)
        {

            if (searchingNow)
            {
                RaycastGroundCheck();
            }

        }

        if (spawnCharacter)
        {

            // Cleared first so the spawn happens once. The canvas is then deactivated, and
            // OnDisable clears the search flags.
            spawnCharacter = false;

            if (useFixedSpawn)
            {
                currentRespawnPos = RespawnPositions[fixedSpawnNum];
            }

            if (playerId == 0)
            {
                // Continuing resets the player's lives to 3 and uses up one continue, so 2
                // continues become 1.
                SettingsGamemanagger.Instance.player1Lives = 3;
                SettingsGamemanagger.Instance.p1Continues = SettingsGamemanagger.Instance.p1Continues - 1;
                SettingsGamemanagger.Instance.p1useContinue = true;
                // The coroutine is started on the settings object, not here, so deactivating this
                // canvas a few lines later does not stop it.
                SettingsGamemanagger.Instance.StartCoroutine("ResetP1OnContinue");
            }

            if (playerId == 1)
            {
                SettingsGamemanagger.Instance.player2Lives = 3;
                SettingsGamemanagger.Instance.p2Continues = SettingsGamemanagger.Instance.p2Continues - 1;
                SettingsGamemanagger.Instance.p2useContinue = true;
                SettingsGamemanagger.Instance.StartCoroutine("ResetP2OnContinue");
            }

            PlayerContinue();

            if (playerId == 0)
            {

                // The character string picks the prefab index: "Ray" is 0, "Asuna" is 1 and "Z" is
                // 2. Any other string spawns nothing.
                if (SettingsGamemanagger.Instance.p1Character == "Ray")
                {
                    Instantiate(thePlayerPrefab[0], currentRespawnPos.transform.position, respawnRotation);
                }

                if (SettingsGamemanagger.Instance.p1Character == "Asuna")
                {
                    Instantiate(thePlayerPrefab[1], currentRespawnPos.transform.position, respawnRotation);
                }

                if (SettingsGamemanagger.Instance.p1Character == "Z")
                {
                    Instantiate(thePlayerPrefab[2], currentRespawnPos.transform.position, respawnRotation);
                }

            }

            if (playerId == 1)
            {

                if (SettingsGamemanagger.Instance.p2Character == "Ray")
                {
                    Instantiate(thePlayerPrefab[0], currentRespawnPos.transform.position, respawnRotation);
                }

                if (SettingsGamemanagger.Instance.p2Character == "Asuna")
                {
                    Instantiate(thePlayerPrefab[1], currentRespawnPos.transform.position, respawnRotation);
                }

                if (SettingsGamemanagger.Instance.p2Character == "Z")
                {
                    Instantiate(thePlayerPrefab[2], currentRespawnPos.transform.position, respawnRotation);
                }

            }

            gameObject.SetActive(false);

        }

    }

    private void TextColors()
    {

        if (numCursor == 0)
        {
            ContinueText.color = colorOn;
            GameOverText.color = colorOff;
            CreditsText.color = colorOnCredits;
        }

        if (numCursor == 1)
        {
            ContinueText.color = colorOff;
            GameOverText.color = colorOn;
            CreditsText.color = colorOffCredits;
        }

    }

    private void ResultConfirm()
    {

        // On non-bike levels, choosing continue sets searchingNow. Update only acts on it when the
        // level is also not a cam-back level.
        if (!isBikeLevel)
        {

            if (numCursor == 0)
            {
                searchSafePlace = true;

                if (searchSafePlace && confirmedOption)
                {
                    searchingNow = true;
                }

            }

        }

        // Read again from the global settings on every confirm, replacing the inspector value.
        isFallingStage = SettingsGamemanagger.Instance.isFallingStage;

        if (isBikeLevel || isCamBackLevel || isFallingStage)
        {

            if (numCursor == 0)
            {

                if (!isCamBackLevel)
                {
                    spawnCharacter = true;
                }

                // On a cam-back level the spawn waits while onBackCamCinema is set.
                // checkStopCinema makes Update spawn on the first frame after it is cleared.
                if (isCamBackLevel)
                {

                    if (!onBackCamCinema)
                    {
                        spawnCharacter = true;
                    }

                    if (onBackCamCinema)
                    {
                        checkStopCinema = true;
                    }

                }

            }

        }

        // Game over applies on every level type and hides this canvas without spawning.
        if (numCursor == 1)
        {

            if(playerId == 0)
            {

                SettingsGamemanagger.Instance.p1GameOver = true;
                SettingsGamemanagger.Instance.CheckGameOver();

                if(SettingsGamemanagger.Instance.lenguage == "english")
                {
                    gameOverTextChild.text = "Game Over";
                }

                if (SettingsGamemanagger.Instance.lenguage == "spanish")
                {
                    gameOverTextChild.text = "Juego Finalizado";
                }

                gameOverCanvas.SetActive(true);

                gameObject.SetActive(false);
                
            }

            if (playerId == 1)
            {

                SettingsGamemanagger.Instance.p2GameOver = true;
                SettingsGamemanagger.Instance.CheckGameOver();

                if (SettingsGamemanagger.Instance.lenguage == "english")
                {
                    gameOverTextChild.text = "Game Over";
                }

                if (SettingsGamemanagger.Instance.lenguage == "spanish")
                {
                    gameOverTextChild.text = "Juego Finalizado";
                }

                gameOverCanvas.SetActive(true);

                gameObject.SetActive(false);

            }

            print("ELIGIO GAME OVER");

        }

    }

    private void RaycastGroundCheck()
    {

        // The ray points along the respawn point's own local down axis and reaches rayLength
        // units. Only GroundLayer colliders count.
        Vector3 fwd = currentRespawnPos.transform.TransformDirection(-Vector3.up);
        Debug.DrawRay(currentRespawnPos.transform.position, fwd * rayLength, Color.red);

        if (Physics.Raycast(currentRespawnPos.transform.position, fwd, out var hit, rayLength, GroundLayer))
        {

            //Piso detectado

            check1Ground = true;

            // Ground was found. Any running position cycle is stopped, so currentRespawnPos stays
            // on the point that hit, and the spawn is flagged.
            CancelInvoke("CheckAllRespawnPositions");

            searchingNow = false;

            spawnCharacter = true;

        }

        else
        {

            //Piso NO detectado

            check1Ground = false;

            elapsedSearch += Time.deltaTime;

            if (elapsedSearch >= maxTimeWait)
            {

                respawnChecked = 0;

                // After maxTimeWait seconds without ground, CheckAllRespawnPositions moves
                // currentRespawnPos to the next point every 0.05 seconds while the raycast keeps
                // testing each one. maxTimeWait is raised to 99999, so this InvokeRepeating starts
                // only once per search.
                InvokeRepeating("CheckAllRespawnPositions", 0.05f, 0.05f);

                elapsedSearch = 0f;
                maxTimeWait = 99999f;

            }

        }

    }

    private void CheckAllRespawnPositions()
    {

        // The point is read before the index advances, and the index wraps from 14 back to 0, so
        // indices 0 to 13 are visited in turn. At 13, point 13 is used and the index becomes 0.
        // RespawnPositions therefore needs at least 14 entries.
        currentRespawnPos = RespawnPositions[respawnChecked];

        if (respawnChecked < 14)
        {
            respawnChecked++;
        }

        if (respawnChecked >= 14)
        {
            respawnChecked = 0;
        }

    }

    private void OnDisable()
    {

        // Resets the prompt for its next appearance: cursor on continue, no pending search or
        // spawn, the default respawn point, a 1-second ground wait before cycling and a fresh
        // auto-confirm timer.
        numCursor = 0;

        confirmedOption = false;
        searchSafePlace = false;
        searchingNow = false;
        spawnCharacter = false;

        if (!isBikeLevel && !isCamBackLevel)
        {

            if (playerId == 0)
            {
                currentRespawnPos = RespawnPositions[3];
            }

            if (playerId == 1)
            {
                currentRespawnPos = RespawnPositions[2];
            }

        }

        elapsedSearch = 0;
        maxTimeWait = 1f;
        elapsedSelection = 0;

    }

    /// <summary>
    /// Shows the gameplay HUD again and replaces the holder's skull image with the heart image.
    /// </summary>
    public void PlayerContinue()
    {

        gameplayHud.SetActive(true);

        holderData.skullImg.SetActive(false);
        holderData.hearthImg.SetActive(true);

    }

}
