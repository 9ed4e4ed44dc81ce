/*
 * Shows a two-choice quit confirmation opened from MainMenu: index 0 returns to the main menu, and
 * index 1 saves settings and quits. Navigation and confirm match MainMenu, with the lower bound
 * fixed at 0 and the upper at 1.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;

public class quitMenu : MonoBehaviour
{
    public int playerId = 0;
    Player player;
    public bool pressingUp;
    public bool pressingDown;
    public int currentOption;
    public bool confirmed;
    public List<TMP_Text> textObjs;
    public Color colorOn;
    public Color colorOff;
    public GameObject myCanvas;
    public MainMenu menuScript;

    private void Start()
    {
        player = ReInput.players.GetPlayer(playerId);
        currentOption = 0;
    }

    private void OnEnable()
    {
        // Each opening resets the highlight and the choice to the first option and unlocks input.
        VisualManagger(0);
        currentOption = 0;
        confirmed = false;
        myCanvas.SetActive(true);

    }

    private void Update()
    {

        if (player.GetAxisRaw("MoveVertical") == 0)
        {
            pressingDown = false;
            pressingUp = false;
        }
        if (!confirmed)
        {
            // The hard bound of 1 limits the list to two entries, so textObjs needs at least two.
            if (player.GetAxisRaw("MoveVertical") < 0 && currentOption < 1 && !pressingDown)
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
            // UISubmit or Jump confirms.
            if (player.GetButtonDown("UISubmit") || !player.GetButtonDown("UISubmit") && player.GetButtonDown("Jump"))
            {
                confirmed = true;
                SelectedOption();
            }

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

    private void SelectedOption()
    {
        if (currentOption == 0)
        {
            // Re-enabling MainMenu runs its OnEnable, which restores its hidden objects and clears
            // its confirmed flag.
            myCanvas.SetActive(false);
            menuScript.enabled = true;
            enabled = false;
        }
        if (currentOption == 1)
        {
            // Settings are saved before quitting; in the editor Application.Quit does nothing, and
            // confirmed stays true.
            SettingsGamemanagger.Instance.Save();
            Application.Quit();
        }
    }
}
