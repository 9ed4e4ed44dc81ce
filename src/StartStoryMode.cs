/*
 * Runs the story-mode setup menu, which has four rows: players, speed, buttons and start. The
 * vertical axis moves between rows, and the horizontal axis changes the value of the highlighted
 * row. Each change is written straight into SettingsGamemanagger, so the co-op, turbo and
 * button-image choices are already set when the level loads. Choosing Start stops input, marks
 * story mode, calls ActivatePause and runs LoadLevel, whose flags make Update fade the screen and
 * music before LevelToLoad loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using com.ootii.Messages;
using UnityEngine.SceneManagement;
using Rewired;

public class StartStoryMode : MonoBehaviour
{
    public int playerId; // The Rewired player id of this character
    private Player player; // The Rewired Player

    public GameObject myCanvas;
    public List<TMP_Text> textObjs;
    /// <summary>
    /// Selected row, 0 to 3. Row 3 is Start, which has no value text.
    /// </summary>
    public int currentOption;
    /// <summary>
    /// Latch flags that allow one step per push. They are cleared only when the matching axis
    /// returns to exactly zero.
    /// </summary>
    public bool pressingUp;
    public bool pressingDown;
    public bool pressingRight;
    public bool pressingLeft;
    public bool canMove;
    public Color colorOn;
    public Color colorOff;

    [Header("Optiones Control")]
    public int currentPlayers;
    /// <summary>
    /// 0 is Normal and 1 is Turbo. It can change only after story mode is completed.
    /// </summary>
    public int difCurrent;
    /// <summary>
    /// 0 shows XBOX images and 1 shows PS images.
    /// </summary>
    public int currentButtons;
    public List<TMP_Text> OptionsValuesText;
    public TMP_Text textUnlockSpeed;

    public CanvasGroup blackScreen;
    public float fadeSpeed;
    public string LevelToLoad;
    /// <summary>
    /// Set by LoadLevel; Update then raises blackScreen alpha until it reaches 1.
    /// </summary>
    bool goBlack;
    public AudioSource menuMusic;
    public float fadeMusicSpeed;
    bool fadeMusic;

    private void Start()
    {
        // Get the Rewired Player object for this player.
        player = ReInput.players.GetPlayer(playerId);
        // ConfigLanguage also shows the canvas and turns on canMove, so the rows become usable
        // from here.
        ConfigLanguage();
        VisualManagger(0);
    }
    /// <summary>
    /// On first activation OnEnable runs before Start. It therefore touches only shared settings
    /// and the speed text, not the Rewired player.
    /// </summary>
    private void OnEnable()
    {
        // Any image style other than ps4 or xbox is reset to xbox, so the buttons row starts from
        // a known value.
        if(SettingsGamemanagger.Instance.typeOfControlImages!="ps4" && SettingsGamemanagger.Instance.typeOfControlImages!="xbox")
        {
            SettingsGamemanagger.Instance.typeOfControlImages="xbox";
        }

        // The asterisk marks Normal as locked until story mode is completed. It refers to the
        // unlock note shown on the speed row.
        if(!SettingsGamemanagger.Instance.storyModeCompleted)
        {
            OptionsValuesText[1].enableVertexGradient = true;
            OptionsValuesText[1].colorGradient = new VertexGradient(colorOff);
            OptionsValuesText[1].text = "* Normal";
        }

        if(SettingsGamemanagger.Instance.storyModeCompleted)
        {
            OptionsValuesText[1].enableVertexGradient = true;
            OptionsValuesText[1].colorGradient = new VertexGradient(colorOff);
            OptionsValuesText[1].text = "Normal";
        }
    }

    private void Update()
    {
        if(canMove)
        {
            // Releasing an axis clears both latches for that axis, so holding the stick moves only
            // one step.
            if(player.GetAxisRaw("MoveVertical")==0)
            {
                pressingDown = false;
                pressingUp = false;
            }

            if(player.GetAxisRaw("MoveHorizontal")==0)
            {
                pressingLeft = false;
                pressingRight = false;
            }

            // Down reads as negative and moves to a higher index, capped at 3 (Start). Up moves
            // back toward 0.
            if(player.GetAxisRaw("MoveVertical")<0 && currentOption<3 && !pressingDown)
            {
                pressingDown = true;
                currentOption++;
                VisualManagger(currentOption);
            }

            if(player.GetAxisRaw("MoveVertical")>0 && currentOption>0 && !pressingUp)
            {
                pressingUp = true;
                currentOption--;
                VisualManagger(currentOption);
            }

            // Players Option
            if(currentOption==0)
            {
                // Values change only while their row is highlighted. Each row also decides whether
                // the unlock note is visible.
                if(player.GetAxisRaw("MoveHorizontal")>0 && currentPlayers<1 && !pressingRight)
                {
                    pressingRight=true;
                    currentPlayers++;
                    OptionsValuesText[0].text = "2";
                    SettingsGamemanagger.Instance.coopMode = true;
                }

                if(player.GetAxisRaw("MoveHorizontal")<0 && currentPlayers>0 && !pressingLeft)
                {
                    pressingLeft=true;
                    OptionsValuesText[0].text = "1";
                    currentPlayers--;
                    SettingsGamemanagger.Instance.coopMode = false;
                }

                textUnlockSpeed.gameObject.SetActive(false);
            }

            // Difu Option
            if(currentOption==1)
            {
                // Turbo can be toggled only after story mode is completed. Otherwise the row is
                // redrawn as locked every frame while highlighted, and the unlock note stays
                // shown.
                if(SettingsGamemanagger.Instance.storyModeCompleted)
                {
                    if(player.GetAxisRaw("MoveHorizontal")>0 && difCurrent<1 && !pressingRight)
                    {
                        pressingRight=true;
                        difCurrent++;

                        if(SettingsGamemanagger.Instance.lenguage=="english")
                        {
                            OptionsValuesText[1].text = "Turbo";
                        }

                        if(SettingsGamemanagger.Instance.lenguage=="spanish")
                        {
                            OptionsValuesText[1].text = "Turbo";
                        }

                        SettingsGamemanagger.Instance.turboMode = true;
                    }

                    if(player.GetAxisRaw("MoveHorizontal")<0 && difCurrent>0 && !pressingLeft)
                    {
                        pressingLeft=true;
                        difCurrent--;
                        OptionsValuesText[1].text = "Normal";
                        SettingsGamemanagger.Instance.turboMode = false;
                    }
                }

                if(!SettingsGamemanagger.Instance.storyModeCompleted)
                {
                     OptionsValuesText[1].enableVertexGradient = true;
                     OptionsValuesText[1].colorGradient = new VertexGradient(colorOff);

                     if(SettingsGamemanagger.Instance.lenguage=="english")
                        {
                            OptionsValuesText[1].text = "* Normal";
                            textUnlockSpeed.text = "* Complete Story Mode to unlock";
                        }

                        if(SettingsGamemanagger.Instance.lenguage=="spanish")
                        {
                            OptionsValuesText[1].text = "* Normal";
                            textUnlockSpeed.text = "* Completa el modo historia para desbloquear";
                        }

                     textUnlockSpeed.gameObject.SetActive(true);
                }
            }

             // Buttons Option
            if(currentOption==2)
            {
                // Right switches to PS images and left goes back to XBOX. The chosen style goes
                // straight into the shared settings.
                if(player.GetAxisRaw("MoveHorizontal")>0 && currentButtons<1 && !pressingRight)
                {
                    pressingRight=true;
                    currentButtons++;
                    OptionsValuesText[2].text = "PS";
                    SettingsGamemanagger.Instance.typeOfControlImages = "ps4";
                }

                if(player.GetAxisRaw("MoveHorizontal")<0 && currentButtons>0 && !pressingLeft)
                {
                    pressingLeft=true;
                    currentButtons--;
                    OptionsValuesText[2].text = "XBOX";
                     SettingsGamemanagger.Instance.typeOfControlImages = "xbox";
                }

                  textUnlockSpeed.gameObject.SetActive(false);
            }

            //Start Option
            if(currentOption==3)
            {
                  // Pressing UISubmit or Jump this frame starts the level. canMove is cleared
                  // first, so this block and the coroutine run only once.
                  if(player.GetButtonDown("UISubmit") || (!player.GetButtonDown("UISubmit") && player.GetButtonDown("Jump")))
                    {
                       canMove = false;
                        SettingsGamemanagger.Instance.storyMode = true;
                       SettingsGamemanagger.Instance.ActivatePause();
                         StartCoroutine("LoadLevel");
                    }

                  textUnlockSpeed.gameObject.SetActive(false);
            }
        }

        if(goBlack && blackScreen.alpha<1)
        {
            // Alpha rises per second: with fadeSpeed 0.5 the screen goes from clear to black in 2
            // seconds, inside the 3 seconds LoadLevel waits before loading.
            blackScreen.alpha+= fadeSpeed * Time.deltaTime;
        }

        if(fadeMusic && menuMusic.volume>0)
        {
            menuMusic.volume -= fadeMusicSpeed * Time.deltaTime;
        }
    }

    /// <summary>
    /// Waits half a second, starts the screen and music fades, and loads the scene 3 seconds later.
    /// In total that is 3.5 seconds after Start is chosen.
    /// </summary>
    IEnumerator LoadLevel()
    {
        yield return new WaitForSeconds(.5f);
        goBlack = true;
        fadeMusic= true;

        // With one player selected, player 2 is marked game over, so level setup leaves the second
        // character inactive.
        if(currentPlayers==0)
        {
            SettingsGamemanagger.Instance.p2GameOver = true;
        }

        yield return new WaitForSeconds(3);
        SceneManager.LoadScene(LevelToLoad);
    }

    /// <summary>
    /// Sets the row labels for english or spanish; any other language leaves them unchanged. It
    /// then shows the canvas and enables input.
    /// </summary>
    void ConfigLanguage()
    {
        if(SettingsGamemanagger.Instance.lenguage=="english")
        {
            textObjs[0].text = "Players";
            textObjs[1].text = "Speed";
            textObjs[2].text = "Buttons";
            textObjs[3].text = "Start";
        }

        if(SettingsGamemanagger.Instance.lenguage=="spanish")
        {
            textObjs[0].text = "Jugadores";
            textObjs[1].text = "Velocidad";
            textObjs[2].text = "Botones";
            textObjs[3].text = "Comenzar";
        }

        myCanvas.SetActive(true);
        canMove = true;
    }

    /// <summary>
    /// Resets every label and value to colorOff, then colors the chosen label and its value with
    /// colorOn. Only rows 0 to 2 have a value, because Start has no entry in OptionsValuesText;
    /// hence the index check.
    /// </summary>
    public void VisualManagger(int currentOptionSelected)
    {
        foreach(TMP_Text textObj in textObjs)
        {
            textObj.enableVertexGradient = true;
            textObj.colorGradient = new VertexGradient(colorOff);
        }

        textObjs[currentOptionSelected].enableVertexGradient = true;
        textObjs[currentOptionSelected].colorGradient = new VertexGradient(colorOn);

        foreach(TMP_Text valueText in OptionsValuesText)
        {
            valueText.enableVertexGradient = true;
            valueText.colorGradient = new VertexGradient(colorOff);
        }

        if(currentOptionSelected<3)
        {
            OptionsValuesText[currentOptionSelected].enableVertexGradient = true;
            OptionsValuesText[currentOptionSelected].colorGradient = new VertexGradient(colorOn);
        }
    }
}
