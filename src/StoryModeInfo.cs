/*
 * Shows a story-mode info panel with Continue and Back choices. Up and down move between the two
 * choices, and submit hands control to another menu. Continue enables the StartStoryMode script
 * and Back enables the MainMenu script; either way this panel hides its canvas and disables
 * itself. Each time the component is enabled, ConfigLanguage redraws the text, shows the canvas
 * again, turns input back on and resets the choice to Continue.
 */
using UnityEngine;
using TMPro;
using Rewired;

public class StoryModeInfo : MonoBehaviour
{
     public int playerId; // The Rewired player id of this character
    private Player player; // The Rewired Player

    public GameObject myCanvas;
    public TMP_Text mainText;
    public TMP_Text continueText;
    public TMP_Text backText;
    public int currentOption;
    public bool canMove;
    public Color colorOn;
    public Color colorOff;

    public StartStoryMode startScript;
    public MainMenu menuScript;

    private void Start()
    {
        // Get the Rewired Player object for this player.
        player = ReInput.players.GetPlayer(playerId);
        ConfigLanguage();
        VisualManagger(0);
    }

    private void OnEnable()
    {
        ConfigLanguage();
        VisualManagger(0);
    }

    private void Update()
    {
        if(canMove)
        {
            // No latch is needed: with only indexes 0 and 1, holding the stick just stays at the
            // end.
            if(player.GetAxisRaw("MoveVertical")<0 && currentOption<1)
            {
                currentOption++;
                VisualManagger(currentOption);
            }

            if(player.GetAxisRaw("MoveVertical")>0 && currentOption>0)
            {
                currentOption--;
                VisualManagger(currentOption);
            }

            // Enabling startScript triggers its OnEnable, so the setup menu refreshes its settings
            // as it takes over.
            if(player.GetButtonDown("UISubmit") || (!player.GetButtonDown("UISubmit") && player.GetButtonDown("Jump")))
            {
                if(currentOption==0)
                {
                    // canMove is cleared and the component disabled in the same frame, so this
                    // panel handles the press only once.
                    canMove= false;
                    myCanvas.SetActive(false);
                    startScript.enabled= true;
                    this.enabled= false;
                }

                if(currentOption==1)
                {
                     canMove= false;
                    myCanvas.SetActive(false);
                    menuScript.enabled= true;
                    this.enabled= false;
                }
            }
        }
    }

    void ConfigLanguage()
    {
        if(SettingsGamemanagger.Instance.lenguage=="english")
        {
            mainText.text = "In story mode, every time you lose lives you go down a ranking rank. Your lives are infinite";
            continueText.text = "Continue";
            backText.text= "Back";
        }

        if(SettingsGamemanagger.Instance.lenguage=="spanish")
        {
            mainText.text = "En modo historia cada vez que pierdes vidas desciendes un rango de clasificacion. Tus vidas son infinitas.";
            continueText.text = "Entendido";
            backText.text= "Volver";
        }

        myCanvas.SetActive(true);
        canMove = true;
        // Every reopen starts on Continue, matching the VisualManagger(0) calls in Start and
        // OnEnable.
        currentOption = 0;
    }

    public void VisualManagger(int currentOptionSelected)
    {
        continueText.enableVertexGradient = true;
        continueText.colorGradient = new VertexGradient(colorOff);
        backText.enableVertexGradient = true;
        backText.colorGradient = new VertexGradient(colorOff);

        if(currentOptionSelected==0)
        {
            continueText.enableVertexGradient = true;
            continueText.colorGradient = new VertexGradient(colorOn);
        }

        if(currentOptionSelected==1)
        {
            backText.enableVertexGradient = true;
            backText.colorGradient = new VertexGradient(colorOn);
        }
    }
}
