/*
 * Drives the title menu with one Rewired player: vertical input moves a highlight across the
 * option texts, and a submit hands control to another menu component. On confirming, it hides its
 * objects, enables the chosen component and disables itself; that component later re-enables this
 * one, and OnEnable then restores the objects and unlocks input. The highlight index persists
 * across these hand-offs, so returning shows the last chosen option.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;

public class MainMenu : MonoBehaviour
{
    public int playerId = 0;
    Player player;
    public bool pressingUp;
    public bool pressingDown;
    public int currentOption;
    public bool confirmed;
    /// <summary>
    /// Highest selectable index, inclusive; textObjs needs maxOptions + 1 entries.
    /// </summary>
    public int maxOptions;
    public List<TMP_Text> textObjs;
    public Color colorOn;
    public Color colorOff;
    public List<GameObject> objectsOff;
    public GameOptions optionsScript;
    public GameObject controlsCanvasRwrd;
    public GameObject controlsCanvasRwrdEsp;
    public CheckRwdCanvas checkScript;
    public StoryModeInfo storyScript;
    public ArcadeModeInfo arcadeScript;
    public quitMenu quitmenuScript;

    private void Awake()
    {
        player = ReInput.players.GetPlayer(playerId);
        currentOption = 0;
    }

    private void Start()
    {
        // Both canvas fields take the same mapper object from the settings singleton, and the
        // controls check component is given it to watch.
        controlsCanvasRwrd = SettingsGamemanagger.Instance.newChildMapper;
        controlsCanvasRwrdEsp = SettingsGamemanagger.Instance.newChildMapper;
        checkScript.canvasObj = controlsCanvasRwrd;
    }
    private void OnEnable()
    {
        VisualManagger(currentOption);

        foreach (GameObject obj in objectsOff)
        {
            obj.SetActive(true);
        }
        confirmed = false;

    }

    private void Update()
    {
        
        // The latches clear only when the stick returns to exactly zero, so holding a direction
        // moves one step; this runs even while confirmed.
        if(player.GetAxisRaw("MoveVertical") == 0)
        {
            pressingDown = false;
            pressingUp = false;
        }
        if(!confirmed)
        {
            // Negative vertical input moves down the list and raises the index; with maxOptions 4,
            // index 4 is the last reachable.
            if(player.GetAxisRaw("MoveVertical") < 0 && currentOption < maxOptions && !pressingDown)
            {
                pressingDown = true;
                    currentOption++;
                    VisualManagger(currentOption);
                
                
            }
            if(player.GetAxisRaw("MoveVertical") > 0 && currentOption > 0 && !pressingUp)
            {
                pressingUp = true;
                currentOption--;
                VisualManagger(currentOption);
            }
            // Either UISubmit or Jump confirms.
            if (player.GetButtonDown("UISubmit") || !player.GetButtonDown("UISubmit") && player.GetButtonDown("Jump"))
            {
                confirmed = true;
                SelectedOption();
            }

        }
    }

    /// <summary>
    /// Paints every text with colorOff, then repaints the selected one with colorOn.
    /// </summary>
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

    /// <summary>
    /// Indices 0 to 4 each open a different component; option 3 also opens the controls mapper
    /// first.
    /// </summary>
    private void SelectedOption()
    {
        if(currentOption == 0)
        {
            MenuOff();
            storyScript.enabled = true;
            enabled = false;
        }
        if (currentOption == 1)
        {
            MenuOff();
            arcadeScript.enabled = true;
            enabled = false;
        }
        if (currentOption == 2)
        {
            MenuOff();
            optionsScript.enabled = true;
            enabled = false;
        }
        if (currentOption == 3)
        {
            MenuOff();
            SettingsGamemanagger.Instance.ControlOpen();
            checkScript.enabled = true;
            enabled = false;
        }
        if (currentOption == 4)
        {
            MenuOff();
            quitmenuScript.enabled = true;
            enabled = false;
        }
    }

    private void MenuOff()
    {
        foreach (GameObject obj in objectsOff)
        {
            obj.SetActive(false);
        }
    }
}
