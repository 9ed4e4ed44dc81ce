/*
 * Drives the arcade-mode setup menu, which has four rows: players, speed, button icons and start.
 * Start gets the Rewired player, writes the row labels in the chosen language and enables input.
 * Update then reads the stick one step per push, moves the highlight through VisualManagger and
 * writes each choice straight into SettingsGamemanagger.Instance. Confirming the start row sets
 * arcade mode, calls ActivatePause and runs LoadLevel, which fades the screen and music before
 * loading LevelToLoad.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartArcadeMode : MonoBehaviour
{
    public int playerId;
    /// <summary>
    /// Resolved from playerId in Start, before ConfigLanguage sets canMove, so Update never reads
    /// it unassigned through the input block.
    /// </summary>
    private Rewired.Player player;

    public GameObject myCanvas;
    public List<TMP_Text> textObjs;

    /// <summary>
    /// Highlighted row: 0 players, 1 speed, 2 buttons, 3 start; the navigation checks keep it
    /// within 0–3.
    /// </summary>
    public int currentOption;

    /// <summary>
    /// Edge latches: a direction acts once when pushed and is re-armed only when its axis returns
    /// exactly to 0, so holding the stick does not scroll.
    /// </summary>
    public bool pressingUp;
    public bool pressingDown;
    public bool pressingRight;
    public bool pressingLeft;

    /// <summary>
    /// Gates all menu input; it turns true in ConfigLanguage and false again once the start row is
    /// confirmed.
    /// </summary>
    public bool canMove;

    public Color colorOn;
    public Color colorOff;

    #region Options
    /// <summary>
    /// Each option is a 0/1 index: 1 or 2 players, Normal or Turbo, XBOX or PS icons.
    /// </summary>
    [Header("Optiones Control")]
    public int currentPlayers;
    public int difCurrent;
    public int currentButtons;

    /// <summary>
    /// Value labels for rows 0–2; the start row has none, which is why VisualManagger guards index
    /// 3.
    /// </summary>
    public List<TMP_Text> OptionsValuesText;

    #endregion

    /// <summary>
    /// Hint shown only while the locked speed row is highlighted.
    /// </summary>
    public TMP_Text textUnlockSpeed;

    public CanvasGroup blackScreen;
    public float fadeSpeed;

    public string LevelToLoad;

    bool goBlack;

    public AudioSource menuMusic;
    public float fadeMusicSpeed;
    bool fadeMusic;
    // Start is called before the first frame update
    void Start()
    {

        player = Rewired.ReInput.players.GetPlayer(playerId);
        ConfigLanguage();
        VisualManagger(0);
    }

    /// <summary>
    /// OnEnable runs before Start. The icon setting is forced to "xbox" when it holds neither known
    /// value, and the speed label is reset, with a leading asterisk marking Turbo as locked until
    /// story mode is completed.
    /// </summary>
    void OnEnable()
    {    
        if(SettingsGamemanagger.Instance.typeOfControlImages != "ps4" && SettingsGamemanagger.Instance.typeOfControlImages != "xbox")
        {
            SettingsGamemanagger.Instance.typeOfControlImages = "xbox";
        }

        if (!SettingsGamemanagger.Instance.storyModeCompleted)
        {
            OptionsValuesText[1].enableVertexGradient = true;
            OptionsValuesText[1].colorGradient = new VertexGradient(colorOff);
            OptionsValuesText[1].text = "* Normal";          
        }

        if (SettingsGamemanagger.Instance.storyModeCompleted)
        {
            OptionsValuesText[1].enableVertexGradient = true;
            OptionsValuesText[1].colorGradient = new VertexGradient(colorOff);
            OptionsValuesText[1].text = "Normal";
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (canMove)
        {
            //Inputs
            if (player.GetAxisRaw("MoveVertical") == 0)
            {
                pressingDown = false;
                pressingUp = false;
            }

            if (player.GetAxisRaw("MoveHorizontal") == 0)
            {
                pressingLeft = false;
                pressingRight = false;
            }

            // Down is a negative vertical axis; for example, from row 2 one push moves to row 3,
            // and further pushes are ignored there.
            if (player.GetAxisRaw("MoveVertical") < 0 && currentOption < 3
                && !pressingDown)
            {
                pressingDown = true;
                currentOption++;

                VisualManagger(currentOption); 
            }

            if (player.GetAxisRaw("MoveVertical") > 0 && currentOption > 0
                && !pressingUp)
            {
                pressingUp = true;
                currentOption--;

                VisualManagger(currentOption); 
            }

            if (currentOption == 0) //Players
            {
                #region Options control
                // The bounds make right and left act as toggles: right works only from 1 player
                // and left only from 2, each flipping coopMode.
                if (player.GetAxisRaw("MoveHorizontal") > 0 && currentPlayers < 1
                    && !pressingRight)
                {
                    pressingRight = true;
                    currentPlayers++;
                    OptionsValuesText[0].text = "2";
                    SettingsGamemanagger.Instance.coopMode = true;
                }

                if (player.GetAxisRaw("MoveHorizontal") < 0 && currentPlayers > 0 
                    && !pressingLeft)
                {
                    pressingLeft = true;
                    OptionsValuesText[0].text = "1";
                    currentPlayers--;
                    SettingsGamemanagger.Instance.coopMode = false;
                }
                #endregion

                // Hides the unlock hint whenever a row other than speed is highlighted.
                textUnlockSpeed.gameObject.SetActive(false);
            }

            if (currentOption == 1) //Speed
            {
                #region Options control
                // Turbo can only be chosen once storyModeCompleted is set, which StageComplete
                // does when story stage 8 ends.
                if (SettingsGamemanagger.Instance.storyModeCompleted)
                {
                    if (player.GetAxisRaw("MoveHorizontal") > 0 && difCurrent < 1
                           && !pressingRight)
                    {
                        pressingRight = true;
                        difCurrent++;
                        // Both languages show the same word.
                        if (SettingsGamemanagger.Instance.lenguage == "english")
                        {
                            OptionsValuesText[1].text = "Turbo";
                        }

                        if (SettingsGamemanagger.Instance.lenguage == "spanish")
                        {
                            OptionsValuesText[1].text = "Turbo";
                        }
                        SettingsGamemanagger.Instance.turboMode = true;
                    }

                    if (player.GetAxisRaw("MoveHorizontal") < 0 && difCurrent > 0
                        && !pressingLeft)
                    {
                        pressingLeft = true;
                        difCurrent--;
                        OptionsValuesText[1].text = "Normal";
                        SettingsGamemanagger.Instance.turboMode = false;
                    }
                }

                // While Turbo is locked, the label is rewritten every frame this row is
                // highlighted, and the hint is shown in the current language.
                if (!SettingsGamemanagger.Instance.storyModeCompleted)
                {
                    OptionsValuesText[1].enableVertexGradient = true;
                    OptionsValuesText[1].colorGradient = new VertexGradient(colorOff);

                    if(SettingsGamemanagger.Instance.lenguage == "english")
                    {
                        OptionsValuesText[1].text = "* Normal";
                        textUnlockSpeed.text = "* Complete Story Mode to unlock";
                    }
                    if (SettingsGamemanagger.Instance.lenguage == "spanish")
                    {
                        OptionsValuesText[1].text = "* Normal";
                        textUnlockSpeed.text = "* Completa el modo historia para desbloquear";
                    }

                    textUnlockSpeed.gameObject.SetActive(true);
                }
                #endregion
            }

            if (currentOption == 2) //Buttons
            {
                #region Options control
                if (player.GetAxisRaw("MoveHorizontal") > 0 && currentButtons < 1
                    && !pressingRight)
                {
                    pressingRight = true;
                    currentButtons++;
                    OptionsValuesText[2].text = "PS";
                    SettingsGamemanagger.Instance.typeOfControlImages = "ps4";
                }

                if (player.GetAxisRaw("MoveHorizontal") < 0 && currentButtons > 0
                    && !pressingLeft)
                {
                    pressingLeft = true;
                    currentButtons--;
                    OptionsValuesText[2].text = "XBOX";
                    SettingsGamemanagger.Instance.typeOfControlImages = "xbox";
                }
                #endregion

                textUnlockSpeed.gameObject.SetActive(false);
            }

            if (currentOption == 3)//Start
            {
                // Either UISubmit or Jump confirms. The Jump check sits inside !UISubmit, so a
                // frame where both go down starts LoadLevel only once, and clearing canMove stops
                // later frames from starting it again.
                if (player.GetButtonDown("UISubmit"))
                {
                    canMove = false;
                    SettingsGamemanagger.Instance.arcadeMode = true;
                    SettingsGamemanagger.Instance.ActivatePause();
                    StartCoroutine("LoadLevel");
                }

                if(!player.GetButtonDown("UISubmit"))
                {
                    if(player.GetButtonDown("Jump"))
                    {
                        canMove = false;
                        SettingsGamemanagger.Instance.arcadeMode = true;
                        SettingsGamemanagger.Instance.ActivatePause();
                        StartCoroutine("LoadLevel");
                    }
                }
                textUnlockSpeed.gameObject.SetActive(false);
            }
        }

        // These fades run outside the canMove block, so they keep going after input is frozen.
        if (goBlack)
        {
            if (blackScreen.alpha < 1)
            {
                blackScreen.alpha += fadeSpeed * Time.deltaTime;
            }
        }

        if (fadeMusic)
        {
            if (menuMusic.volume > 0)
            {
                menuMusic.volume -= fadeMusicSpeed * Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Half a second after confirmation both fades begin. A solo run marks player 2 as game over,
    /// so StageComplete skips their rank and points. Three seconds later LevelToLoad loads, however
    /// far the fades got.
    /// </summary>
    IEnumerator LoadLevel()
    {
        yield return new WaitForSeconds(.5f);

        goBlack = true;
        fadeMusic = true;

        if(currentPlayers == 0)
        {
            SettingsGamemanagger.Instance.p2GameOver = true;
        }

        yield return new WaitForSeconds(3f);

        SceneManager.LoadScene(LevelToLoad);
    }

   

    /// <summary>
    /// Needs textObjs to hold at least four labels; a language other than the two handled leaves
    /// the labels unchanged. Enabling the canvas and canMove here is what opens the menu.
    /// </summary>
    private void ConfigLanguage()
    {
        #region Language
        if (SettingsGamemanagger.Instance.lenguage == "english")
        {
            textObjs[0].text = "Players";
            textObjs[1].text = "Speed";
            textObjs[2].text = "Buttons";
            textObjs[3].text = "Start";
        }
      
        if (SettingsGamemanagger.Instance.lenguage == "spanish")
        {
            textObjs[0].text = "Jugadores";
            textObjs[1].text = "Velocidad";
            textObjs[2].text = "Botones";
            textObjs[3].text = "Comenzar";
        }
        #endregion

        myCanvas.SetActive(true);
        canMove = true;
    }

    /// <summary>
    /// Resets every row label and value label to colorOff, then recolors the selected row with
    /// colorOn; the value label is lit only for rows 0–2.
    /// </summary>
    public void VisualManagger(int currentOptionSelected)
    {
        #region Mainbuttons
        foreach (TMP_Text i in textObjs)
        {
            i.enableVertexGradient = true;
            i.colorGradient = new VertexGradient(colorOff);
        }

        textObjs[currentOptionSelected].enableVertexGradient = true;
        textObjs[currentOptionSelected].colorGradient = new VertexGradient(colorOn);
        #endregion

        #region Options control
        foreach(TMP_Text i in OptionsValuesText)
        {
            i.enableVertexGradient = true;
            i.colorGradient = new VertexGradient(colorOff);
        }

        if(currentOptionSelected < 3)
        {
            OptionsValuesText[currentOptionSelected].enableVertexGradient = true;
            OptionsValuesText[currentOptionSelected].colorGradient = new VertexGradient(colorOn);
        }
        #endregion
    }
}
