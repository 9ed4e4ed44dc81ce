/*
 * Runs the in-game pause menu for whichever player opened it, using the same step-once vertical
 * navigation as the other menus and the Start button to confirm. It resumes play, opens the
 * controls mapper through PauseMenuAssistant, or starts the game-over routine, and in each case
 * deactivates its own object.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;

public class PauseMenu : MonoBehaviour
{
    public int playerId;
    Player player;
    public bool pressingUp;
    public bool pressingDown;
    public int currentOption;
    public bool confirmed;
    public int maxOptions;
    public bool canPlay;
    public List<TMP_Text> textObjs;
    public Color colorOn;
    public Color colorOff;
    public float timeWait;
    public PlayerPause pauseScriptsp1;
    public List<PlayerPause> bothpauseScripts;
    public GameOverCanvas gameOverScript;
    public PauseMenuAssistant menuAssistant;

    /// <summary>
    /// Appends the PlayerPause list held by player one's pause component once, so resuming
    /// re-enables and resets all of them.
    /// </summary>
    private void Start()
    {
        for(int i = 0; i < pauseScriptsp1.pauseScripts.Count; i++)
        {
            bothpauseScripts.Add(pauseScriptsp1.pauseScripts[i]);
        }
    }

    private void OnEnable()
    {
        // PlayerPause writes playerId before activating this object, so the player is fetched here
        // on each enable rather than once.
        player = ReInput.players.GetPlayer(playerId);
        currentOption = 0;
        VisualManagger(currentOption);
        confirmed = false;
        // Input stays ignored until ResetPlay runs timeWait seconds later; canPlay is cleared only
        // by option 1.
        Invoke("ResetPlay", timeWait);
    }

    void ResetPlay()
    {
        canPlay = true;
    }

    private void Update()
    {

        if (player.GetAxisRaw("MoveVertical") == 0)
        {
            pressingDown = false;
            pressingUp = false;
        }
        if (!confirmed && canPlay)
        {
            if (player.GetAxisRaw("MoveVertical") < 0 && currentOption < maxOptions && !pressingDown)
            {
                pressingDown = true;
                currentOption++;
                VisualManagger(currentOption);
            }
            if (player.GetAxisRaw("MoveVertical") > 0 && currentOption > 0 && !pressingUp)
            {
                pressingUp = true;
                currentOption--;
                VisualManagger(currentOption);
            }
            if (player.GetButtonDown("Start"))
            {
                confirmed = true;
                SelectedOption();
               
            }
        }
    }

    private void SelectedOption()
    {
        if (currentOption == 0)
        {
            // Both pressedStart flags are cleared because the disabled PlayerPause scripts never
            // saw the Start release.
            SettingsGamemanagger.Instance.UnPauseGame();
            foreach(PlayerPause script in bothpauseScripts)
            {
                script.pressedStart = false;
                script.pressedStartp2 = false;
                script.enabled = true;
            }
            gameObject.SetActive(false);
        }
        

        if (currentOption == 1)
        {
            SettingsGamemanagger.Instance.ControlOpen();
            // canPlay is cleared so the next opening waits timeWait again.
            canPlay = false;
            menuAssistant.enabled = true;
            gameObject.SetActive(false);
        }

        if (currentOption == 2)
        {
            Time.timeScale = 1;
            // The coroutine is started on gameOverScript, so it belongs to that component rather
            // than this one, which is deactivated next.
            gameOverScript.StartCoroutine("GameOverRoutine");
            gameObject.SetActive(false);
        }

    }

    public void VisualManagger(int currentOptionSelected)
    {
        foreach (TMP_Text Objeto in textObjs)
        {
            Objeto.enableVertexGradient = true;
            Objeto.colorGradient = new VertexGradient(colorOff);
        }


        textObjs[currentOptionSelected].enableVertexGradient = true;
        textObjs[currentOptionSelected].colorGradient = new VertexGradient(colorOn);

    }

  
}
