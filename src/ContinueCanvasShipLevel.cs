/*
 * Runs one player's continue-or-quit menu, reading and writing that player's lives, continues and
 * game-over flags on the shared SettingsGamemanagger singleton. OnEnable loads the player's
 * continue count, marks them as on the menu and hides the gameplay HUD. Update moves a two-entry
 * cursor with the vertical axis and confirms on Start or when the auto-selection timer runs out.
 * ResultConfirm then either flags a respawn, which the same Update call carries out by restoring
 * three lives, spending a continue and instantiating the chosen character, or marks game over and
 * shows the game-over canvas. The object then disables itself, and OnDisable clears the on-menu
 * flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Rewired;
using TMPro;

public class ContinueCanvasShipLevel : MonoBehaviour
{
    public int playerId;                            //0 para player1, 1 para player2
    private Player player;
    /// <summary>
    /// 0 selects continue and 1 selects game over; each move is guarded by the current value, so no
    /// other value is reached.
    /// </summary>
    public int numCursor;
    public TMP_Text ContinueText;
    public TMP_Text CreditsText;
    public TMP_Text GameOverText;
    public Color colorOn;
    public Color colorOff;
    public Color colorOnCredits;
    public Color colorOffCredits;
    public bool AxisPressed;
    /// <summary>
    /// Copy of this player's continue count taken in OnEnable, used only for the on-screen credits
    /// text.
    /// </summary>
    int numContinues;
    /// <summary>
    /// Set once a choice is confirmed so further input is ignored until OnEnable or OnDisable
    /// clears it.
    /// </summary>
    bool confirmedOption;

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
    public float elapsedSearch;
    public float maxTimeWait;
    int respawnChecked;
    bool searchSafePlace;
    bool searchingNow;
    bool spawnCharacter;


    [Header("Special Settings---")]
    public bool isBikeLevel;
    public bool isCamBackLevel;
   
    public GameObject gameOverCanvas;
    public TMP_Text gameOverTextChild;

    public float timerAutoSelection;
    public float elapsedSelection;
    void Start()
    {
        player = ReInput.players.GetPlayer(playerId);
        numCursor = 0;
        gameplayHud.SetActive(false);
        // Overrides any inspector value, so the menu auto-confirms after 10 seconds on screen.
        timerAutoSelection = 10f;
    }

    private void OnEnable()
    {
        // Reset on every enable so the auto-selection countdown restarts each time the menu opens.
        elapsedSelection = 0;
        numCursor = 0;
        TextColors();
        if (playerId == 0)
        {
            numContinues = SettingsGamemanagger.Instance.p1Continues;
            SettingsGamemanagger.Instance.p1OnContinueMenu = true;
        }
        if (playerId == 1)
        {
            numContinues = SettingsGamemanagger.Instance.p2Continues;
            SettingsGamemanagger.Instance.p2OnContinueMenu = true;
        }

        // Prefixes a zero, so 3 continues show as "03".
        CreditsText.text = "0" + numContinues.ToString();
        confirmedOption = false;
        searchSafePlace = false;
        searchingNow = false;
        spawnCharacter = false;
        gameplayHud.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        elapsedSelection += Time.deltaTime;

        if (player.GetAxisRaw("MoveVertical") < .2f && player.GetAxisRaw("MoveVertical") > -.2f)
        {
            AxisPressed = false;
        }

        if (confirmedOption == false)
        {
            // Each move is allowed only from the opposite end, so holding the stick cannot push
            // the cursor past 0 or 1.
            if (player.GetAxisRaw("MoveVertical") < -.2f && numCursor == 0)
            {
                AxisPressed = true;
                numCursor += 1;
                TextColors();
            }

            if (player.GetAxisRaw("MoveVertical") > .2f && numCursor == 1)
            {
                AxisPressed = true;
                numCursor -= 1;
                TextColors();
            }


            // The timer confirms whatever is highlighted; since the cursor starts at 0, an idle
            // player continues after 10 seconds.
            if (player.GetButtonDown("Start") || elapsedSelection >= timerAutoSelection)
            {
                confirmedOption = true;
                ResultConfirm();
            }
        }



        // ResultConfirm runs earlier in this same call, so a confirmed continue spawns in the same
        // frame; the flag is cleared first so the spawn happens once.
        if (spawnCharacter == true)
        {
            spawnCharacter = false;
            if (playerId == 0)
            {
                SettingsGamemanagger.Instance.player1Lives = 3;
                SettingsGamemanagger.Instance.p1Continues -= 1;
                SettingsGamemanagger.Instance.p1useContinue = true;

            }
            if (playerId == 1)
            {
                SettingsGamemanagger.Instance.player2Lives = 3;
                SettingsGamemanagger.Instance.p2Continues -= 1;
                SettingsGamemanagger.Instance.p2useContinue = true;
            }
            PlayerContinue();
            // The character name picks the prefab; a name matching none of the three spawns
            // nothing, although lives and continues were already changed above.
            if (playerId == 0)
            {
                if (SettingsGamemanagger.Instance.p1Character == "Ray")
                {
                    Instantiate(thePlayerPrefab[0], currentRespawnPos.position, respawnRotation);
                }
                if (SettingsGamemanagger.Instance.p1Character == "Asuna")
                {
                    Instantiate(thePlayerPrefab[1], currentRespawnPos.position, respawnRotation);
                }
                if (SettingsGamemanagger.Instance.p1Character == "Z")
                {
                    Instantiate(thePlayerPrefab[2], currentRespawnPos.position, respawnRotation);
                }

            }
            if (playerId == 1)
            {
                if (SettingsGamemanagger.Instance.p2Character == "Ray")
                {
                    Instantiate(thePlayerPrefab[0], currentRespawnPos.position, respawnRotation);
                }
                if (SettingsGamemanagger.Instance.p2Character == "Asuna")
                {
                    Instantiate(thePlayerPrefab[1], currentRespawnPos.position, respawnRotation);
                }
                if (SettingsGamemanagger.Instance.p2Character == "Z")
                {
                    Instantiate(thePlayerPrefab[2], currentRespawnPos.position, respawnRotation);
                }
            }
            // Disabling runs OnDisable, which clears this player's on-menu flag.
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Cursor 0 highlights the continue line and the credits count; cursor 1 highlights game over
    /// and dims the credits.
    /// </summary>
    void TextColors()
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

    /// <summary>
    /// Cursor 0 only sets the spawn flag for Update to act on; cursor 1 ends this player's game
    /// here.
    /// </summary>
    void ResultConfirm()
    {
        if (numCursor == 0)
        {
            spawnCharacter = true;
        }
        if (numCursor == 1)
        {
            if (playerId == 0)
            {
                SettingsGamemanagger.Instance.p1GameOver = true;
                SettingsGamemanagger.Instance.CheckGameOver();
                // A language other than "english" or "spanish" leaves the game-over text
                // unchanged.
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


    /// <summary>
    /// Steps through the first 14 respawn points in turn: with respawnChecked at 13 it picks point
    /// 13, moves to 14 and wraps to 0, so the list needs at least 14 entries.
    /// </summary>
    void CheckAllRespawnPositions()
    {
        currentRespawnPos = RespawnPositions[respawnChecked];
        if (respawnChecked < 14)
        {
            respawnChecked += 1;
        }

        if (respawnChecked >= 14)
        {
            respawnChecked = 0;
        }
    }

    /// <summary>
    /// Clears the choice and respawn flags and the search timer, setting maxTimeWait back to 1
    /// second.
    /// </summary>
    void OnDisable()
    {
        numCursor = 0;
        confirmedOption = false;
        searchSafePlace = false;
        searchingNow = false;
        spawnCharacter = false;
        elapsedSearch = 0;
        maxTimeWait = 1f;

     

        if (playerId == 0)
        {
            SettingsGamemanagger.Instance.p1OnContinueMenu = false;
        }
        if (playerId == 1)
        {
            SettingsGamemanagger.Instance.p2OnContinueMenu = false;
        }
    }

    /// <summary>
    /// Shows the gameplay HUD and swaps the player's skull icon for the heart icon on holderData.
    /// </summary>
    public void PlayerContinue()
    {
        gameplayHud.SetActive(true);
        holderData.skullImg.SetActive(false);
        holderData.hearthImg.SetActive(true);
    }
}
