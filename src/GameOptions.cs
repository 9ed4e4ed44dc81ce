/*
 * Runs an options menu driven by a Rewired player. Vertical input moves a highlight over rows 0 to
 * maxOptions, and horizontal input changes the highlighted row's value. Each change is applied at
 * once to Screen, QualitySettings or the audio mixer and mirrored into
 * SettingsGamemanagger.Instance. OnEnable resets the selection and reads the live screen, quality
 * and saved volume values back into the row indices through CurrentResolutionStart, so the labels
 * match the current state. Rows 0, 1, 4, 5 and 6 step once per push, rows 2 and 3 change volume
 * continuously while held, and the last row confirms by saving, hiding objectsOff, re-enabling
 * mainScript and disabling this component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using TMPro;
using UnityEngine.UI;
using Rewired;
using Rewired.UI.ControlMapper;

public class GameOptions : MonoBehaviour
{
    public int playerId;
    Player player;

    public MainMenu mainScript;
    public ControlMapper controlMapper;

    [Header("Inputs Control")]
    public bool pressingUp;
    /// <summary>
    /// Latches: each is set when a step is taken and cleared only when its raw axis reads exactly
    /// 0, so holding a direction moves one step per push.
    /// </summary>
    public bool pressingDown, pressingRight, pressingLeft;
    /// <summary>
    /// Row index: 0 resolution, 1 display mode, 2 music, 3 effects, 4 textures, 5 shadows, 6
    /// anti-aliasing, and maxOptions is the confirm row.
    /// </summary>
    public int currentOption;
    public bool confirmed;
    /// <summary>
    /// Index of the last row; it bounds downward navigation and is the only row on which submit
    /// confirms.
    /// </summary>
    public int maxOptions;
    /// <summary>
    /// Activated each time the menu opens and deactivated on confirm.
    /// </summary>
    public List<GameObject> objectsOff;

    //TEXT ARRAYS I NUMS
    [Header("Textos Control")]
    public List<TMP_Text> OptionsTexts;
    /// <summary>
    /// Indexed by row like OptionsTexts. VisualManagger looks up both lists by the selected row, so
    /// each needs an entry at every index from 0 to maxOptions, or the lookup throws.
    /// </summary>
    public List<TMP_Text> OptionsValuesText;
    
    public Color TextOnColor;
    public Color TextOffColor;

    public Color ValueTextOnColor;

    /// <summary>
    /// The music row (2) highlights Fill1 and FillHeader1, and the effects row (3) highlights Fill2
    /// and FillHeader2, in place of a value text.
    /// </summary>
    public Image Fill1;
    public Image FillHeader1;
    public Image Fill2;
    public Image FillHeader2;

    //Resolution Control
    [Header("Resolution Control")]
    public int numres;
    /// <summary>
    /// numres indexes a 12-entry table from 0 = 896*504 to 11 = 1920*1080. window is the value
    /// passed as the fullscreen argument of Screen.SetResolution, true when fullscreen is 0.
    /// </summary>
    public bool window;
    public int fullscreen;

    /// <summary>
    /// TextureQualityNum equals QualitySettings.masterTextureLimit in 0..3; a higher number means
    /// lower texture resolution.
    /// </summary>
    [Header("Texture Quality")]
    public int TextureQualityNum;

    /// <summary>
    /// ShadowQuality 0..3 maps to shadowResolution Low, Medium, High, VeryHigh.
    /// </summary>
    [Header("Shadows")]
    public int ShadowQuality;

    /// <summary>
    /// AAQuality 0..3 maps to 0, 2, 4 and 8 anti-aliasing samples.
    /// </summary>
    [Header("A Aliasing")]
    public int AAQuality;

    //Audio Control
    [Header("Audio Options")]
    public AudioMixer masterMixer;
    /// <summary>
    /// Values written straight to the mixer parameters and kept between MinAudioLevel and
    /// MaxAudioLevel; the sliders show each value plus 50.
    /// </summary>
    public float CurrentMusicVol;
    public float CurrentFxVol;
    public float MaxAudioLevel, MinAudioLevel;

    public Slider MusicSlider;
    public Slider FxsSlider;

    /// <summary>
    /// Volume change per second while the horizontal axis is held.
    /// </summary>
    public float speedAudioSliders;

    private void Awake()
    {
        player = ReInput.players.GetPlayer(playerId);
    }

    void OnEnable()
    {
        // Runs each time the menu is shown. Starting at row 0 with confirmed cleared lets input
        // work again after a previous confirm disabled this component.
        currentOption = 0;
        VisualManagger(currentOption);
        foreach (GameObject item in objectsOff)
        {
            item.SetActive(true);
        }
        confirmed = false;

        // Resyncs every row index and label with the live settings before the first input is read.
        CurrentResolutionStart();
    }

    void Update()
    {
        PlayerInputs();
    }

    void PlayerInputs()
    {
        if(player.GetAxisRaw("MoveVertical") == 0)
        {
            pressingDown = false;
            pressingUp = false;
        }
        if (player.GetAxisRaw("MoveHorizontal") == 0)
        {
            pressingLeft = false;
            pressingRight = false;
        }

        // Once set, confirmed blocks all navigation and value changes until the next OnEnable.
        if(!confirmed)
        {
            // Down raises the index. For example, with maxOptions 7, a push on row 7 is ignored.
            if (player.GetAxisRaw("MoveVertical") < 0 && currentOption < maxOptions && !pressingDown)
            {
                pressingDown = true;
                currentOption += 1;
                VisualManagger(currentOption);
            }
            if (player.GetAxisRaw("MoveVertical") > 0 && currentOption > 0 && !pressingUp)
            {
                pressingUp = true;
                currentOption -= 1;
                VisualManagger(currentOption);
            }

            // This reduces to UISubmit or Jump pressed this frame while on the last row.
            if((player.GetButtonDown("UISubmit")  && currentOption == maxOptions) || (player.GetButtonDown("Jump") && !player.GetButtonDown("UISubmit") && currentOption == maxOptions))
            {
                confirmed = true;
                MenuOff();
                mainScript.enabled = true;
                SettingsGamemanagger.Instance.Save();
                // Disabling itself last stops Update; mainScript was enabled just before, so it
                // takes over input.
                this.enabled = false;
            }

            // While a volume row is selected, each frame first applies the stored value to the
            // mixer, slider and settings, then steps it. A change therefore reaches the mixer on
            // the next frame. Example: value -10 shows as slider 40.
            if(currentOption == 2)
            {
                SetMusicLvl(CurrentMusicVol);
                MusicSlider.value = CurrentMusicVol + 50;
                SettingsGamemanagger.Instance.MusicVolume = CurrentMusicVol;

                // No latch here: the value moves every frame the stick is held. The bound is
                // tested before the step, so the value may settle up to one frame's step past the
                // limit until LimitesVol runs on the next OnEnable.
                if (player.GetAxisRaw("MoveHorizontal") > 0 && CurrentMusicVol < MaxAudioLevel)
                {
                    CurrentMusicVol += speedAudioSliders * Time.deltaTime;
                }
                if (player.GetAxisRaw("MoveHorizontal") < 0 && CurrentMusicVol > MinAudioLevel)
                {
                    CurrentMusicVol -= speedAudioSliders * Time.deltaTime;
                }
            }
            if(currentOption == 3)
            {
                SetSfxLvl(CurrentFxVol);
                FxsSlider.value = CurrentFxVol + 50;
                SettingsGamemanagger.Instance.FxsVolume = CurrentFxVol;

                if (player.GetAxisRaw("MoveHorizontal") > 0 && CurrentFxVol < MaxAudioLevel)
                {
                    CurrentFxVol += speedAudioSliders * Time.deltaTime;
                }
                if (player.GetAxisRaw("MoveHorizontal") < 0 && CurrentFxVol > MinAudioLevel)
                {
                    CurrentFxVol -= speedAudioSliders * Time.deltaTime;
                }
            }

            // Each stepping row has its own bound, and a shared latch makes one push take one
            // step. For example, on row 0 at numres 11, pushing right is ignored.
            if (player.GetAxisRaw("MoveHorizontal") > 0)
            {
                //Resolutions
                if (currentOption == 0 && numres < 11 && !pressingRight)
                {
                    pressingRight = true;
                    numres++;
                    resolucioness();
                }
                // Fullscreno
                if (currentOption == 1 && fullscreen < 1 && !pressingRight)
                {
                    pressingRight = true;
                    fullscreen++;
                    pantalla();
                }
                //Texture
                if (currentOption == 4 && TextureQualityNum > 0 && !pressingRight)
                {
                    pressingRight = true;
                    TextureQualityNum--;
                    TextureInfo();
                }
                //Shadows
                if (currentOption == 5 && ShadowQuality < 3 && !pressingRight)
                {
                    pressingRight = true;
                    ShadowQuality++;
                    ShadowQualityInfo();
                }
                //AntiAliasing
                if (currentOption == 6 && AAQuality < 3 && !pressingRight)
                {
                    pressingRight = true;
                    AAQuality++;
                    AAInfo();
                }

            }

            if (player.GetAxisRaw("MoveHorizontal") < 0)
            {
                //Resolutions
                if (currentOption == 0 && numres > 0 && !pressingLeft)
                {
                    pressingLeft = true;
                    numres--;
                    resolucioness();
                }
                //Fullscreen
                if(currentOption == 1 && fullscreen > 0 && !pressingLeft)
                {
                    pressingLeft = true;
                    fullscreen--;
                    pantalla();
                }
                //Texture
                if (currentOption == 4 && TextureQualityNum < 3 && !pressingLeft)
                {
                    pressingLeft = true;
                    TextureQualityNum++;
                    TextureInfo();
                }
                //Shadows
                if (currentOption == 5 && ShadowQuality > 0 && !pressingLeft)
                {
                    pressingLeft = true;
                    ShadowQuality--;
                    ShadowQualityInfo();
                }
                //AntiAliasing
                if (currentOption == 6 && AAQuality > 0 && !pressingLeft)
                {
                    pressingLeft = true;
                    AAQuality--;
                    AAInfo();
                }
            }
        }

        
    }

    /// <summary>
    /// Paints every label and value text with TextOffColor and every fill with TextOffColor, then
    /// repaints only the selected row with TextOnColor.
    /// </summary>
    void VisualManagger(int currentOptionSelected)
    {
        foreach (TMP_Text text in OptionsTexts)
        {
            text.enableVertexGradient = true;
            text.colorGradient = new VertexGradient(TextOffColor);
        }

        OptionsTexts[currentOptionSelected].enableVertexGradient = true;
        OptionsTexts[currentOptionSelected].colorGradient = new VertexGradient(TextOnColor);

        foreach (TMP_Text textV in OptionsValuesText)
        {
            textV.enableVertexGradient = true;
            textV.colorGradient = new VertexGradient(TextOffColor);
        }

        Fill1.color = TextOffColor;
        FillHeader1.color = TextOffColor;
        Fill2.color = TextOffColor;
        FillHeader2.color = TextOffColor;

        // The volume rows show sliders, so their fills are highlighted instead of a value text.
        if(currentOptionSelected != 2 && currentOptionSelected != 3)
        {
            OptionsValuesText[currentOptionSelected].enableVertexGradient = true;
            OptionsValuesText[currentOptionSelected].colorGradient = new VertexGradient(TextOnColor);
        }

        if(currentOptionSelected == 2)
        {
            Fill1.color = TextOnColor;
            FillHeader1.color = TextOnColor;
        }
        if (currentOptionSelected == 3)
        {
            Fill2.color = TextOnColor;
            FillHeader2.color = TextOnColor;
        }


    }

    void MenuOff()
    {
        foreach (GameObject item in objectsOff)
        {
            item.SetActive(false);
        }
    }


    /// <summary>
    /// Maps the current screen size to numres. A size not in the table leaves numres at its
    /// previous value, so the label then shows that entry and not the real size.
    /// </summary>
    void CurrentResolutionStart()
    {

        if (Screen.width == 896 && Screen.height == 504)
            numres = 0;

        if (Screen.width == 960 && Screen.height == 600)
            numres = 1;

        if (Screen.width == 1024 && Screen.height == 576)
            numres = 2;

        if (Screen.width == 1152 && Screen.height == 648)
            numres = 3;

        if (Screen.width == 1280 && Screen.height == 720)
            numres = 4;

        if (Screen.width == 1280 && Screen.height == 800)
            numres = 5;

        if (Screen.width == 1360 && Screen.height == 768)
            numres = 6;

        if (Screen.width == 1366 && Screen.height == 768)
            numres = 7;

        if (Screen.width == 1440 && Screen.height == 900)
            numres = 8;

        if (Screen.width == 1600 && Screen.height == 900)
            numres = 9;

        if (Screen.width == 1680 && Screen.height == 1050)
            numres = 10;

        if (Screen.width == 1920 && Screen.height == 1080)
            numres = 11;


        // The "FULL"/"WINDOW" text set here is replaced by pantallaInicio below, which goes by the
        // fullscreen field, kept here in step with Screen.fullScreen.
        if (Screen.fullScreen)
        {
            // resolucionessInicio only labels the current size; unlike resolucioness it never
            // calls SetResolution, so opening the menu does not change the screen.
            fullscreen = 0;
            window = true;
            OptionsValuesText[1].text = "FULL";
            resolucionessInicio();
        }

        if (!Screen.fullScreen)
        {
            fullscreen = 1;
            OptionsValuesText[1].text = "WINDOW";
            window = false;
            resolucionessInicio();
        }

        // masterTextureLimit is used directly as the index; TextureInfo writes it back and labels
        // it, and a limit above 3 gets no label.
        TextureQualityNum = QualitySettings.masterTextureLimit;
        TextureInfo();

        if (QualitySettings.shadowResolution == ShadowResolution.Low)
            ShadowQuality = 0;

        if (QualitySettings.shadowResolution == ShadowResolution.Medium)
            ShadowQuality = 1;

        if (QualitySettings.shadowResolution == ShadowResolution.High)
            ShadowQuality = 2;

        if (QualitySettings.shadowResolution == ShadowResolution.VeryHigh)
            ShadowQuality = 3;

        // ShadowQualityInfo also writes QualitySettings.shadows from the index. For example,
        // shadowResolution High with shadows set to All comes back as HardOnly.
        ShadowQualityInfo();

        // Sample counts other than 0, 2, 4 or 8 leave AAQuality at its previous value.
        if (QualitySettings.antiAliasing == 0)
            AAQuality = 0;

        if (QualitySettings.antiAliasing == 2)
            AAQuality = 1;

        if (QualitySettings.antiAliasing == 4)
            AAQuality = 2;

        if (QualitySettings.antiAliasing == 8)
            AAQuality = 3;

        // Volumes start from the settings (loaded at launch) and are clamped into range before the
        // rows can show or apply them.
        CurrentMusicVol = SettingsGamemanagger.Instance.MusicVolume;
        CurrentFxVol = SettingsGamemanagger.Instance.FxsVolume;
        // Clamping happens before the first frame applies these values to the mixer. Example: Min
        // -80, Max 0 and a saved 5 gives 0.
        LimitesVol();
        pantallaInicio();
        AAInfo();
    }

    /// <summary>
    /// Writes only the label for numres and stores the actual current Screen size in the settings.
    /// </summary>
    void resolucionessInicio()
    {
        //Resolution
        if (numres == 0)
        {
            OptionsValuesText[0].text = "896 * 504";
        }
        else if (numres == 1)
        {
            OptionsValuesText[0].text = "960 * 600";
        }
        else if (numres == 2)
        {
            OptionsValuesText[0].text = "1024 * 576";
        }
        else if (numres == 3)
        {
            OptionsValuesText[0].text = "1152 * 648";
        }
        else if (numres == 4)
        {
            OptionsValuesText[0].text = "1280 * 720";
        }
        else if (numres == 5)
        {
            OptionsValuesText[0].text = "1280 * 800";
        }
        else if (numres == 6)
        {
            OptionsValuesText[0].text = "1360 * 768";
        }
        else if (numres == 7)
        {
            OptionsValuesText[0].text = "1366 * 768";
        }
        else if (numres == 8)
        {
            OptionsValuesText[0].text = "1440 * 900";
        }
        else if (numres == 9)
        {
            OptionsValuesText[0].text = "1600 * 900";
        }
        else if (numres == 10)
        {
            OptionsValuesText[0].text = "1680 * 1050";
        }
        else if (numres == 11)
        {
            OptionsValuesText[0].text = "1920 * 1080";
        }

        SettingsGamemanagger.Instance.ScreenResolutionHeigth = Screen.height;
        SettingsGamemanagger.Instance.ScreenResolutionWidth = Screen.width;
    }

    /// <summary>
    /// Applies the table entry for numres with window as the fullscreen flag, then updates the
    /// label.
    /// </summary>
    void resolucioness()
    {
        //Resolution
        if (numres == 0)
        {
            Screen.SetResolution(896, 504, window);
            OptionsValuesText[0].text = "896 * 504";
        }
        else if (numres == 1)
        {
            Screen.SetResolution(960, 600, window);
            OptionsValuesText[0].text = "960 * 600";
        }
        else if (numres == 2)
        {
            Screen.SetResolution(1024, 576, window);
            OptionsValuesText[0].text = "1024 * 576";
        }
        else if (numres == 3)
        {
            Screen.SetResolution(1152, 648, window);
            OptionsValuesText[0].text = "1152 * 648";
        }
        else if (numres == 4)
        {
            Screen.SetResolution(1280, 720, window);
            OptionsValuesText[0].text = "1280 * 720";
        }
        else if (numres == 5)
        {
            Screen.SetResolution(1280, 800, window);
            OptionsValuesText[0].text = "1280 * 800";
        }
        else if (numres == 6)
        {
            Screen.SetResolution(1360, 768, window);
            OptionsValuesText[0].text = "1360 * 768";
        }
        else if (numres == 7)
        {
            Screen.SetResolution(1366, 768, window);
            OptionsValuesText[0].text = "1366 * 768";
        }
        else if (numres == 8)
        {
            Screen.SetResolution(1440, 900, window);
            OptionsValuesText[0].text = "1440 * 900";
        }
        else if (numres == 9)
        {
            Screen.SetResolution(1600, 900, window);
            OptionsValuesText[0].text = "1600 * 900";
        }
        else if (numres == 10)
        {
            Screen.SetResolution(1680, 1050, window);
            OptionsValuesText[0].text = "1680 * 1050";
        }
        else if (numres == 11)
        {
            Screen.SetResolution(1920, 1080, window);
            OptionsValuesText[0].text = "1920 * 1080";
        }

        // Screen.width and height are read in the same frame as SetResolution, which Unity applies
        // when the frame ends, so these may hold the size from before the change.
        SettingsGamemanagger.Instance.ScreenResolutionHeigth = Screen.height;
        SettingsGamemanagger.Instance.ScreenResolutionWidth = Screen.width;
    }

    /// <summary>
    /// Sets the display-mode label in the current language and records window in the settings
    /// without touching the screen; a language other than english or spanish leaves the label
    /// unchanged.
    /// </summary>
    void pantallaInicio()
    {//  0 = Full  -  1 = Window
        if (fullscreen == 0)
        {
            window = true;
            if(SettingsGamemanagger.Instance.lenguage == "english")
            {
                OptionsValuesText[1].text = "FULL";
            }
            if (SettingsGamemanagger.Instance.lenguage == "spanish")
            {
                OptionsValuesText[1].text = "COMPLETA";
            }
        }
        else if (fullscreen == 1)
        {
            if (SettingsGamemanagger.Instance.lenguage == "english")
            {
                OptionsValuesText[1].text = "WINDOW";
            }
            if (SettingsGamemanagger.Instance.lenguage == "spanish")
            {
                OptionsValuesText[1].text = "VENTANA";
            }
            window = false;
        }

        SettingsGamemanagger.Instance.FullscreenValue = window;
    }

    /// <summary>
    /// Like pantallaInicio, but also calls resolucioness so the current table resolution is
    /// re-applied in the new mode.
    /// </summary>
    void pantalla()
    {//  0 = Full  -  1 = Window
        if (fullscreen == 0)
        {
            window = true;
            if (SettingsGamemanagger.Instance.lenguage == "english")
            {
                OptionsValuesText[1].text = "FULL";
            }
            if (SettingsGamemanagger.Instance.lenguage == "spanish")
            {
                OptionsValuesText[1].text = "COMPLETA";
            }
            resolucioness();
        }
        else if (fullscreen == 1)
        {
            if (SettingsGamemanagger.Instance.lenguage == "english")
            {
                OptionsValuesText[1].text = "WINDOW";
            }
            if (SettingsGamemanagger.Instance.lenguage == "spanish")
            {
                OptionsValuesText[1].text = "VENTANA";
            }
            window = false;
            resolucioness();
        }
        SettingsGamemanagger.Instance.FullscreenValue = window;
    }

    /// <summary>
    /// The index is written as masterTextureLimit and labelled FULL, HIGH, MEDIUM or LOW (or the
    /// Spanish words); the settings always store the index.
    /// </summary>
    void TextureInfo()
    {
        if (TextureQualityNum == 0)
        {
            QualitySettings.masterTextureLimit = 0;
            if (SettingsGamemanagger.Instance.lenguage == "english")
            {
                OptionsValuesText[4].text = "FULL";
            }
            if (SettingsGamemanagger.Instance.lenguage == "spanish")
            {
                OptionsValuesText[4].text = "MAXIMA";
            }
        }
        if (TextureQualityNum == 1)
        {
            QualitySettings.masterTextureLimit = 1;
            if (SettingsGamemanagger.Instance.lenguage == "english")
            {
                OptionsValuesText[4].text = "HIGH";
            }
            if (SettingsGamemanagger.Instance.lenguage == "spanish")
            {
                OptionsValuesText[4].text = "ALTA";
            }
        }
        if (TextureQualityNum == 2)
        {
            QualitySettings.masterTextureLimit = 2;
            if (SettingsGamemanagger.Instance.lenguage == "english")
            {
                OptionsValuesText[4].text = "MEDIUM";
            }
            if (SettingsGamemanagger.Instance.lenguage == "spanish")
            {
                OptionsValuesText[4].text = "MEDIA";
            }
        }
        if (TextureQualityNum == 3)
        {
            QualitySettings.masterTextureLimit = 3;
            if (SettingsGamemanagger.Instance.lenguage == "english")
            {
                OptionsValuesText[4].text = "LOW";
            }
            if (SettingsGamemanagger.Instance.lenguage == "spanish")
            {
                OptionsValuesText[4].text = "MINIMA";
            }
        }
        SettingsGamemanagger.Instance.TextureQuality = TextureQualityNum;
    }

    /// <summary>
    /// Index 0 disables shadows at Low resolution, 1 and 2 allow hard shadows only, and 3 allows
    /// all shadows at VeryHigh.
    /// </summary>
    void ShadowQualityInfo()
    {
        if (ShadowQuality == 0)
        {
            QualitySettings.shadowResolution = ShadowResolution.Low;
            QualitySettings.shadows = UnityEngine.ShadowQuality.Disable;
            if (SettingsGamemanagger.Instance.lenguage == "english")
            {
                OptionsValuesText[5].text = "OFF";
            }
            if (SettingsGamemanagger.Instance.lenguage == "spanish")
            {
                OptionsValuesText[5].text = "APAGADA";
            }
        }
        if (ShadowQuality == 1)
        {
            QualitySettings.shadows = UnityEngine.ShadowQuality.HardOnly;
            QualitySettings.shadowResolution = ShadowResolution.Medium;
            if (SettingsGamemanagger.Instance.lenguage == "english")
            {
                OptionsValuesText[5].text = "MEDIUM";
            }
            if (SettingsGamemanagger.Instance.lenguage == "spanish")
            {
                OptionsValuesText[5].text = "MEDIA";
            }
        }
        if (ShadowQuality == 2)
        {
            QualitySettings.shadows = UnityEngine.ShadowQuality.HardOnly;
            QualitySettings.shadowResolution = ShadowResolution.High;
            if (SettingsGamemanagger.Instance.lenguage == "english")
            {
                OptionsValuesText[5].text = "HIGH";
            }
            if (SettingsGamemanagger.Instance.lenguage == "spanish")
            {
                OptionsValuesText[5].text = "ALTA";
            }
        }
        if (ShadowQuality == 3)
        {
            QualitySettings.shadows = UnityEngine.ShadowQuality.All;
            QualitySettings.shadowResolution = ShadowResolution.VeryHigh;
            if (SettingsGamemanagger.Instance.lenguage == "english")
            {
                OptionsValuesText[5].text = "FULL";
            }
            if (SettingsGamemanagger.Instance.lenguage == "spanish")
            {
                OptionsValuesText[5].text = "MAXIMA";
            }
        }
        SettingsGamemanagger.Instance.ShadowsResolution = ShadowQuality;
        // Save and Load keep QualitySettings.shadows in ShadowsQuality: 0 All, 1 HardOnly, 2 Disable.
        SettingsGamemanagger.Instance.ShadowsQuality = 2 - (int)QualitySettings.shadows;
    }

    /// <summary>
    /// Applies the sample count to QualitySettings and stores the same count in the settings; only
    /// the off label depends on the language.
    /// </summary>
    void AAInfo()
    {
        if (AAQuality == 0)
        {
            QualitySettings.antiAliasing = 0;
            SettingsGamemanagger.Instance.antiAliasing = 0;
            if (SettingsGamemanagger.Instance.lenguage == "english")
            {
                OptionsValuesText[6].text = "OFF";
            }
            if (SettingsGamemanagger.Instance.lenguage == "spanish")
            {
                OptionsValuesText[6].text = "APAGADA";
            }
        }
        if (AAQuality == 1)
        {
            QualitySettings.antiAliasing = 2;
            SettingsGamemanagger.Instance.antiAliasing = 2;
            OptionsValuesText[6].text = "2X";
        }
        if (AAQuality == 2)
        {
            QualitySettings.antiAliasing = 4;
            SettingsGamemanagger.Instance.antiAliasing = 4;
            OptionsValuesText[6].text = "4X";
        }
        if (AAQuality == 3)
        {
            QualitySettings.antiAliasing = 8;
            SettingsGamemanagger.Instance.antiAliasing = 8;
            OptionsValuesText[6].text = "8X";
        }
    }

    /// <summary>
    /// Clamps both volumes into MinAudioLevel..MaxAudioLevel.
    /// </summary>
    void LimitesVol()
    {
        if(CurrentMusicVol < MinAudioLevel)
        {
            CurrentMusicVol = MinAudioLevel;
        }
        if (CurrentMusicVol > MaxAudioLevel)
        {
            CurrentMusicVol = MaxAudioLevel;
        }

        if (CurrentFxVol < MinAudioLevel)
        {
            CurrentFxVol = MinAudioLevel;
        }
        if (CurrentFxVol > MaxAudioLevel)
        {
            CurrentFxVol = MaxAudioLevel;
        }
    }

    /// <summary>
    /// Sets the mixer's exposed "Fx" parameter to the given value.
    /// </summary>
    public void SetSfxLvl(float sfxLvl)
    {
        masterMixer.SetFloat("Fx", sfxLvl);        
    }

    public void SetMusicLvl(float musicLvl)
    {
        masterMixer.SetFloat("Music", musicLvl);        
    }

}
