/*
 * Shows a two-option arcade-mode notice in the language chosen in the global settings, and hands
 * control to another script once the player confirms. Start and OnEnable both rebuild the texts,
 * open the canvas, allow input and highlight option 0, so enabling the component again reopens the
 * screen. While canMove is set, Update moves the selection with the vertical axis. On confirm it
 * closes the canvas, enables startScript for option 0 or menuScript for option 1, and then
 * disables itself.
 */
using UnityEngine;
using TMPro;
using Rewired;
using UnityEngine.UI;

public class ArcadeModeInfo : MonoBehaviour
{

    public int playerId = 0;
    private Player player;

    public GameObject myCanvas;

    public TMP_Text mainText;
    public TMP_Text continueText;
    public TMP_Text backText;

    public int currentOption = 0;
    public bool canMove = false;

    public Color colorOn;
    public Color colorOff;

    public StartArcadeMode startScript;
    public MainMenu menuScript;

    // Start is called before the first frame update
    void Start()
    {
        // The Rewired player is fetched here and not in OnEnable. OnEnable runs first on
        // activation but reads no input, and Start always runs before the first Update, which
        // needs player.
        player = ReInput.players.GetPlayer(playerId);
        ConfigLanguage();
        VisualManagger(0);
    }

    private void OnEnable()
    {
        ConfigLanguage();
        VisualManagger(0);
    }

    // Update is called once per frame
    void Update()
    {

        if (canMove)
        {

            // The selection is clamped to 0..1. A held stick acts every frame, but the value stops
            // changing once it reaches the end.
            if (player.GetAxisRaw("MoveVertical") < -0f && currentOption < 1)
            {
                currentOption = currentOption + 1;
                VisualManagger(currentOption);
            }

            if (player.GetAxisRaw("MoveVertical") > 0f && currentOption > 0)
            {
                currentOption = currentOption - 1;
                VisualManagger(currentOption);
            }

            // Either a UISubmit press or a Jump press confirms.
            if(player.GetButtonDown("UISubmit") || (!player.GetButtonDown("UISubmit") && player.GetButtonDown("Jump")))
            {
                if(currentOption == 0)
                {
                    // canMove is cleared and the component is disabled, so no more input is read
                    // here until something enables it again.
                    canMove = false;
                    myCanvas.SetActive(false);
                    startScript.enabled = true;
                    this.enabled = false;
                }

                if (currentOption == 1)
                {
                    canMove = false;
                    myCanvas.SetActive(false);
                    menuScript.enabled = true;
                    this.enabled = false;
                }
            }
        }

    }

    private void ConfigLanguage()
    {

        // A language other than these two leaves the texts unchanged, but the canvas is still
        // opened below.
        if (SettingsGamemanagger.Instance.lenguage == "english")
        {
            mainText.text = "In arcade mode you only have your starting lives and two continues. like old times.";
            continueText.text = "Continue";
            backText.text = "Back";
        }

        if (SettingsGamemanagger.Instance.lenguage == "spanish")
        {
            mainText.text = "En modo arcade solo tienes tus vidas de inicio y dos continuaciones. como en los viejos tiempos.";
            continueText.text = "Entendido";
            backText.text = "Volver";
        }

        myCanvas.SetActive(true);
        canMove = true;
        currentOption = 0;

    }

    public void VisualManagger(int currentOptionSelected)
    {

        // Both options are first set to colorOff, so only the selected one ends up with colorOn.
        // Any value other than 0 or 1 leaves both off.
        continueText.enableVertexGradient = true;
        continueText.colorGradient = new VertexGradient(colorOff);

        backText.enableVertexGradient = true;
        backText.colorGradient = new VertexGradient(colorOff);

        if (currentOptionSelected == 0)
        {
            continueText.enableVertexGradient = true;
            continueText.colorGradient = new VertexGradient(colorOn);
        }

        if (currentOptionSelected == 1)
        {
            backText.enableVertexGradient = true;
            backText.colorGradient = new VertexGradient(colorOn);
        }

    }

}
