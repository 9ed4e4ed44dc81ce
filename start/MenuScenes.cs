// The start's builders for the title and main menu scenes (English and Spanish) and the settings manager they hold
// (kept across scenes), as their scene files would hold them.
using System.Collections.Generic;
using System.Text;
using Rewired.UI.ControlMapper;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes
{
    /// <summary>
    /// Highlight color used by every menu built here. Lit spots the selected entry by comparing a
    /// text's top-left vertex gradient color with the colorOn passed in, so a menu's colorOn must
    /// equal the color it paints its selection with.
    /// </summary>
    public static readonly Color MenuOn = new Color(1f, 0.8f, 0f, 1f);
    public static readonly Color MenuOff = Color.white;

    /// <summary>
    /// Holds references to each script of one built menu scene, so that DescribeMenu can tell which
    /// screen takes input by checking which script is enabled.
    /// </summary>
    sealed class MenuScreen
    {
        public IntroMainMenu intro;
        public MainMenu main;
        public GameOptions options;
        public CheckRwdCanvas controls;
        public quitMenu quit;
        public StoryModeInfo storyInfo;
        public StartStoryMode story;
        public ArcadeModeInfo arcadeInfo;
        public StartArcadeMode arcade;
        public CanvasGroup black;
    }

    /// <summary>
    /// Set at the end of BuildMenu and replaced by each later build. DescribeMenu returns an empty
    /// string while it is null.
    /// </summary>
    static MenuScreen s_menu;

    /// <summary>
    /// Both languages share one builder and one describer. Each lambda captures its language
    /// string, which BuildMenu uses to choose the Spanish or English texts.
    /// </summary>
    static partial void RegisterMenus()
    {
        EngineHost.RegisterScene(MenuEng, () => BuildMenu("english"));
        EngineHost.RegisterScene(MenuEsp, () => BuildMenu("spanish"));
        s_describe[MenuEng] = DescribeMenu;
        s_describe[MenuEsp] = DescribeMenu;
    }

    /// <summary>
    /// The settings manager as the menu scenes hold it, with its children (loading canvas, control mapper, pause
    /// scripts and menu, game over canvas, debug caps). A second copy destroys itself in Awake, as the script does.
    /// </summary>
    public static SettingsGamemanagger BuildSettings(string lenguage)
    {
        // When a manager already exists, its mixer is reused. That way this copy, its game over
        // canvas and the options screen all point at the same mixer; only a build with no existing
        // manager creates a new one.
        AudioMixer mixer = SettingsGamemanagger.Instance != null ? SettingsGamemanagger.Instance.masterMixer : new AudioMixer();
        SettingsGamemanagger s = Add<SettingsGamemanagger>("SettingsGamemanagger");
        Transform root = s.transform;
        s.lenguage = lenguage;
        s.masterMixer = mixer;
        s.typeOfControlImages = "xbox";
        s.defaultTime = 1f;
        s.currentGameTime = 1f;
        s.gameDifficulty = 1;
        s.player1Lives = 3;
        s.player2Lives = 3;
        s.p1Continues = 2;
        s.p2Continues = 2;
        s.p1baseMgLevel = s.p2baseMgLevel = 1;
        s.p1LaserLevel = s.p2LaserLevel = 1;
        s.p1ChaserLevel = s.p2ChaserLevel = 2;
        s.p1FireLevel = s.p2FireLevel = 1;
        s.p1SpreadLevel = s.p2SpreadLevel = 1;
        s.p1SuperMgLevel = s.p2SuperMgLevel = 3;
        s.pauseScripts = new List<PlayerPause>();
        s.canvasLoading = Obj("CanvasLoading", root);
        s.pauseText = Add<TextMeshProUGUI>("PauseText", root, false);

        ControlMapper mapper = Add<ControlMapper>("ControlMapper", root);
        mapper.canvas = Obj("ControlMapperCanvas", mapper.transform, false);
        s.controlMapper = mapper;
        s.newChildMapper = mapper.canvas;

        GameOverCanvas over = Add<GameOverCanvas>("GameOverCanvas", root);
        over.blackScreenGm = Group("BlackScreen", 0f, over.transform);
        over.fadeSpeed = 0.5f;
        over.gameOverText = Add<TextMeshProUGUI>("GameOverText", over.transform, false);
        over.masterMixer = mixer;
        over.fadeSoundSpeed = 10f;
        s.gameOverScript = over;

        DebugMode debug = Add<DebugMode>("DebugMode", root);
        debug.myManagger = s;
        s.myDebug = debug;

        PlayerPause p1 = Add<PlayerPause>("PlayerPauseP1", root);
        PlayerPause p2 = Add<PlayerPause>("PlayerPauseP2", root);
        // Only p2 gets an explicit id of 1; p1 keeps the component's default.
        p2.playerId = 1;
        PauseMenuAssistant assistant = Add<PauseMenuAssistant>("PauseMenuAssistant", root);
        assistant.enabled = false;
        // The assistant starts disabled but already holds both pause scripts in player order, p1
        // then p2.
        assistant.pauseScripts = new List<PlayerPause> { p1, p2 };
        PauseMenu pause = Add<PauseMenu>("PauseMenu", root, false);
        // As in every menu built here, maxOptions is one less than the number of entries: three
        // texts and 2 here, five and 4 in the main menu, eight and 7 in the options.
        pause.maxOptions = 2;
        pause.textObjs = Texts(pause.transform, lenguage == "spanish" ? new[] { "CONTINUAR", "CONTROLES", "ABANDONAR" } : new[] { "RESUME", "CONTROLS", "GIVE UP" });
        pause.colorOn = MenuOn;
        pause.colorOff = MenuOff;
        // Invoke runs on scaled time and the pause scales time by 0.0001: this is 0.3 s of real time.
        pause.timeWait = 0.00003f;
        pause.pauseScriptsp1 = p1;
        pause.bothpauseScripts = new List<PlayerPause>();
        pause.gameOverScript = over;
        pause.menuAssistant = assistant;
        // Each pause script gets its own new list holding both scripts, along with the manager and
        // the pause menu object. The menu itself reaches p1 through pauseScriptsp1 and starts with
        // an empty bothpauseScripts.
        foreach (PlayerPause p in new[] { p1, p2 })
        {
            p.gmScript = s;
            p.pauseMenu = pause.gameObject;
            p.pauseScripts = new List<PlayerPause> { p1, p2 };
        }
        s.pauseScriptsp1 = p1;
        return s;
    }

    /// <summary>
    /// Makes one text per string under parent, in order, so a list index equals its entry index. An
    /// empty string still gets a text, named "Value" but with empty text, which keeps value lists
    /// as long as the strings passed.
    /// </summary>
    static List<TMP_Text> Texts(Transform parent, params string[] texts)
    {
        List<TMP_Text> list = new List<TMP_Text>();
        foreach (string t in texts)
        {
            TMP_Text text = Add<TextMeshProUGUI>(t.Length > 0 ? t : "Value", parent);
            text.text = t;
            list.Add(text);
        }
        return list;
    }

    /// <summary>
    /// Builds one menu scene: the settings manager, a looping music source, and, under one canvas,
    /// the intro, the main menu and the screens it leads to, each wired to and from the main menu.
    /// Every menu script except the intro is set disabled here.
    /// </summary>
    static void BuildMenu(string lenguage)
    {
        bool esp = lenguage == "spanish";
        MenuScreen m = new MenuScreen();
        SettingsGamemanagger settings = BuildSettings(lenguage);
        // Volume starts at 0 with playOnAwake off. The intro gets this source with a maximum
        // volume of 0.7, and the story and arcade starters share the same source.
        AudioSource music = Sound("MenuMusic", null, 180f);
        music.playOnAwake = false;
        music.loop = true;
        music.volume = 0f;
        Transform canvas = Obj("Canvas").transform;

        IntroMainMenu intro = Add<IntroMainMenu>("IntroMainMenu", canvas);
        intro.backGroundTitle = Obj("TitleBackground", canvas, false);
        intro.titleLetters = new List<GameObject>();
        // Eight letters, matching the "/8" that DescribeMenu prints for the title.
        for (int i = 0; i < 8; i++)
        {
            intro.titleLetters.Add(Obj("TitleLetter" + i, canvas, false));
        }
        intro.titleMain = Obj("Title", canvas, false);
        intro.subtitle = Obj("Subtitle", canvas, false);
        intro.waitTimes = new List<float> { 0.5f, 0.4f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.4f, 0.4f, 0.5f };
        intro.fadeSpeed = 1f;
        // The black image starts fully opaque and the options canvas fully transparent.
        // DescribeMenu reports this canvas's alpha as the menu alpha.
        intro.blackImg = Group("BlackImage", 1f, canvas);
        intro.optionsCanvas = Group("MenuOptions", 0f, canvas);
        intro.sceneMusic = music;
        intro.timeMusic = 1f;
        intro.fadeMusicSpeed = 0.25f;
        intro.musicMaxVolume = 0.7f;
        intro.bigFall = Sound("BigFall", intro.transform);
        intro.smallFall = Sound("SmallFall", intro.transform);
        m.intro = intro;

        MainMenu main = Add<MainMenu>("MainMenu", canvas);
        main.enabled = false;
        main.maxOptions = 4;
        // The main menu's entries are placed under the intro's options canvas, which is also the
        // only object in its objectsOff.
        main.textObjs = Texts(intro.optionsCanvas.transform, esp
            ? new[] { "MODO HISTORIA", "MODO ARCADE", "OPCIONES", "CONTROLES", "SALIR" }
            : new[] { "STORY MODE", "ARCADE MODE", "OPTIONS", "CONTROLS", "QUIT" });
        main.colorOn = MenuOn;
        main.colorOff = MenuOff;
        main.objectsOff = new List<GameObject> { intro.optionsCanvas.gameObject };
        intro.menuScript = main;
        m.main = main;

        CheckRwdCanvas check = Add<CheckRwdCanvas>("CheckRwdCanvas", canvas);
        check.enabled = false;
        check.menuScript = main;
        main.checkScript = check;
        m.controls = check;

        GameObject panel = Obj("OptionsPanel", canvas, false);
        GameOptions options = Add<GameOptions>("GameOptions", canvas);
        options.enabled = false;
        options.mainScript = main;
        options.maxOptions = 7;
        options.objectsOff = new List<GameObject> { panel };
        options.OptionsTexts = Texts(panel.transform, esp
            ? new[] { "RESOLUCION", "PANTALLA", "MUSICA", "EFECTOS", "TEXTURAS", "SOMBRAS", "ANTIALIASING", "VOLVER" }
            : new[] { "RESOLUTION", "SCREEN", "MUSIC", "EFFECTS", "TEXTURES", "SHADOWS", "ANTIALIASING", "BACK" });
        // Eight empty value texts pair by index with the eight labels; while they have no text,
        // Rows prints the labels alone.
        options.OptionsValuesText = Texts(panel.transform, "", "", "", "", "", "", "", "");
        options.TextOnColor = MenuOn;
        options.TextOffColor = MenuOff;
        options.ValueTextOnColor = MenuOn;
        options.MusicSlider = Add<Slider>("MusicSlider", panel.transform);
        options.FxsSlider = Add<Slider>("FxsSlider", panel.transform);
        foreach (Slider slider in new[] { options.MusicSlider, options.FxsSlider })
        {
            slider.maxValue = 60f;
            slider.minValue = 10f;
        }
        // The starting values match the level fields below if level = slider value minus 50. So 50
        // gives the music level of 0 dB, 43 the effects level of -7 dB, and the slider range 10 to
        // 60 spans -40 to 10 dB.
        options.MusicSlider.value = 50f;
        options.FxsSlider.value = 43f;
        options.Fill1 = Add<Image>("Fill", options.MusicSlider.transform);
        options.FillHeader1 = Add<Image>("Header", options.MusicSlider.transform);
        options.Fill2 = Add<Image>("Fill", options.FxsSlider.transform);
        options.FillHeader2 = Add<Image>("Header", options.FxsSlider.transform);
        options.masterMixer = settings.masterMixer;
        options.CurrentMusicVol = 0f;
        options.CurrentFxVol = -7f;
        options.MinAudioLevel = -40f;
        options.MaxAudioLevel = 10f;
        options.speedAudioSliders = 25f;
        options.numres = 11;
        options.window = true;
        options.TextureQualityNum = 1;
        options.ShadowQuality = 1;
        options.AAQuality = 1;
        main.optionsScript = options;
        m.options = options;

        quitMenu quit = Add<quitMenu>("QuitMenu", canvas);
        quit.enabled = false;
        quit.myCanvas = Obj("QuitCanvas", canvas, false);
        quit.textObjs = Texts(quit.myCanvas.transform, esp ? new[] { "VOLVER", "GUARDAR Y SALIR" } : new[] { "BACK", "SAVE AND QUIT" });
        quit.colorOn = MenuOn;
        quit.colorOff = MenuOff;
        quit.menuScript = main;
        main.quitmenuScript = quit;
        m.quit = quit;

        // One fade shared by the story and arcade starters. DescribeMenu appends its alpha to
        // whatever screen it reports while it is above 0.
        m.black = Group("FadeToBlack", 0f, canvas);

        StoryModeInfo storyInfo = Add<StoryModeInfo>("StoryModeInfo", canvas);
        storyInfo.enabled = false;
        storyInfo.myCanvas = Obj("StoryInfoCanvas", canvas, false);
        storyInfo.mainText = Add<TextMeshProUGUI>("MainText", storyInfo.myCanvas.transform);
        storyInfo.continueText = Add<TextMeshProUGUI>("ContinueText", storyInfo.myCanvas.transform);
        storyInfo.backText = Add<TextMeshProUGUI>("BackText", storyInfo.myCanvas.transform);
        storyInfo.colorOn = MenuOn;
        storyInfo.colorOff = MenuOff;
        storyInfo.menuScript = main;
        main.storyScript = storyInfo;
        m.storyInfo = storyInfo;

        StartStoryMode story = Add<StartStoryMode>("StartStoryMode", canvas);
        story.enabled = false;
        story.myCanvas = Obj("StoryModeCanvas", canvas, false);
        // Four empty labels but only three values. In DescribeMenu the fourth row therefore has no
        // value and, with an empty label, prints only its indent.
        story.textObjs = Texts(story.myCanvas.transform, "", "", "", "");
        story.OptionsValuesText = Texts(story.myCanvas.transform, "1", "Normal", "XBOX");
        story.textUnlockSpeed = Add<TextMeshProUGUI>("UnlockSpeedText", story.myCanvas.transform, false);
        story.colorOn = MenuOn;
        story.colorOff = MenuOff;
        story.blackScreen = m.black;
        story.fadeSpeed = 0.5f;
        story.LevelToLoad = Selection;
        story.menuMusic = music;
        story.fadeMusicSpeed = 0.25f;
        storyInfo.startScript = story;
        m.story = story;

        ArcadeModeInfo arcadeInfo = Add<ArcadeModeInfo>("ArcadeModeInfo", canvas);
        arcadeInfo.enabled = false;
        arcadeInfo.myCanvas = Obj("ArcadeInfoCanvas", canvas, false);
        arcadeInfo.mainText = Add<TextMeshProUGUI>("MainText", arcadeInfo.myCanvas.transform);
        arcadeInfo.continueText = Add<TextMeshProUGUI>("ContinueText", arcadeInfo.myCanvas.transform);
        arcadeInfo.backText = Add<TextMeshProUGUI>("BackText", arcadeInfo.myCanvas.transform);
        arcadeInfo.colorOn = MenuOn;
        arcadeInfo.colorOff = MenuOff;
        arcadeInfo.menuScript = main;
        main.arcadeScript = arcadeInfo;
        m.arcadeInfo = arcadeInfo;

        StartArcadeMode arcade = Add<StartArcadeMode>("StartArcadeMode", canvas);
        arcade.enabled = false;
        arcade.myCanvas = Obj("ArcadeModeCanvas", canvas, false);
        arcade.textObjs = Texts(arcade.myCanvas.transform, "", "", "", "");
        arcade.OptionsValuesText = Texts(arcade.myCanvas.transform, "1", "Normal", "XBOX");
        arcade.textUnlockSpeed = Add<TextMeshProUGUI>("UnlockSpeedText", arcade.myCanvas.transform, false);
        arcade.colorOn = MenuOn;
        arcade.colorOff = MenuOff;
        arcade.blackScreen = m.black;
        arcade.fadeSpeed = 0.5f;
        arcade.LevelToLoad = Selection;
        arcade.menuMusic = music;
        arcade.fadeMusicSpeed = 0.25f;
        arcadeInfo.startScript = arcade;
        m.arcade = arcade;
        // Assigned only once all screens are wired; until then DescribeMenu still reads the
        // previous build, or nothing.
        s_menu = m;
    }

    /// <summary>
    /// A text counts as selected only if vertex gradients are on and the top-left corner has
    /// exactly the on color. A text tinted only by its plain color is never seen as lit.
    /// </summary>
    static bool Lit(TMP_Text t, Color on)
    {
        return t.enableVertexGradient && t.colorGradient.topLeft == on;
    }

    /// <summary>
    /// Example: the quit texts BACK and SAVE AND QUIT, with the second one lit, give "BACK  [SAVE
    /// AND QUIT]".
    /// </summary>
    static string Entries(List<TMP_Text> texts, Color on)
    {
        List<string> parts = new List<string>();
        foreach (TMP_Text t in texts)
        {
            parts.Add(Lit(t, on) ? "[" + t.text + "]" : t.text);
        }
        return string.Join("  ", parts);
    }

    /// <summary>
    /// One line per label: a lit label gets "  &gt; " and the others four spaces, and ": value" is
    /// added only for a non-empty value. For example, a lit label A with value 1 adds a new line
    /// reading "  &gt; A: 1".
    /// </summary>
    static string Rows(List<TMP_Text> labels, List<TMP_Text> values, Color on)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < labels.Count; i++)
        {
            // Values may be fewer than labels; a missing value counts as empty.
            string value = i < values.Count ? values[i].text : "";
            sb.Append(Lit(labels[i], on) ? "\n  > " : "\n    ").Append(labels[i].text);
            if (value.Length > 0)
            {
                sb.Append(": ").Append(value);
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Reads the menu through s_menu but the manager through SettingsGamemanagger.Instance. The
    /// controls line therefore reports that instance's mapper canvas, which need not belong to the
    /// copy BuildSettings just made.
    /// </summary>
    static string DescribeMenu()
    {
        MenuScreen m = s_menu;
        SettingsGamemanagger s = SettingsGamemanagger.Instance;
        if (m == null || m.main == null || s == null)
        {
            return "";
        }
        string text;
        // The checks run in this order and the first enabled script decides the text. If two are
        // enabled at once, the earlier one hides the other.
        if (m.intro.enabled)
        {
            // Counts the active title letters; for example, five shown letters print as "letters
            // 5/8".
            int letters = m.intro.titleLetters.FindAll(l => l.activeSelf).Count;
            text = string.Format("title: background {0}, letters {1}/8, title {2}, subtitle {3}, menu alpha {4:0.00}",
                m.intro.backGroundTitle.activeSelf ? "on" : "off", letters, m.intro.titleMain.activeSelf ? "on" : "off",
                m.intro.subtitle.activeSelf ? "on" : "off", m.intro.optionsCanvas.alpha);
        }
        else if (m.main.enabled)
        {
            text = "main menu: " + Entries(m.main.textObjs, m.main.colorOn);
        }
        else if (m.options.enabled)
        {
            GameOptions o = m.options;
            text = "options:" + Rows(o.OptionsTexts, o.OptionsValuesText, o.TextOnColor)
                + string.Format("\n  sliders: music {0:0.0} (level {1:0.0} dB), effects {2:0.0} (level {3:0.0} dB)",
                    o.MusicSlider.value, o.CurrentMusicVol, o.FxsSlider.value, o.CurrentFxVol);
        }
        else if (m.controls.enabled)
        {
            text = "controls: the control mapper is " + (s.newChildMapper.activeInHierarchy ? "open (back closes it)" : "closed");
        }
        else if (m.quit.enabled)
        {
            text = "quit: " + Entries(m.quit.textObjs, m.quit.colorOn);
        }
        else if (m.storyInfo.enabled)
        {
            // The info screens show their main text, then continue and back as a two-entry list
            // with the selected one in brackets.
            text = "story mode: " + m.storyInfo.mainText.text + "\n  " + Entries(new List<TMP_Text> { m.storyInfo.continueText, m.storyInfo.backText }, m.storyInfo.colorOn);
        }
        else if (m.arcadeInfo.enabled)
        {
            text = "arcade mode: " + m.arcadeInfo.mainText.text + "\n  " + Entries(new List<TMP_Text> { m.arcadeInfo.continueText, m.arcadeInfo.backText }, m.arcadeInfo.colorOn);
        }
        else if (m.story.enabled)
        {
            // The unlock speed line is added only while its object is active in the hierarchy.
            text = "story mode setup:" + Rows(m.story.textObjs, m.story.OptionsValuesText, m.story.colorOn)
                + (m.story.textUnlockSpeed.gameObject.activeInHierarchy ? "\n  " + m.story.textUnlockSpeed.text : "");
        }
        else if (m.arcade.enabled)
        {
            text = "arcade mode setup:" + Rows(m.arcade.textObjs, m.arcade.OptionsValuesText, m.arcade.colorOn)
                + (m.arcade.textUnlockSpeed.gameObject.activeInHierarchy ? "\n  " + m.arcade.textUnlockSpeed.text : "");
        }
        else
        {
            text = "(no menu takes input)";
        }
        // Appended after any screen text, including the no-input case.
        if (m.black.alpha > 0f)
        {
            text += string.Format("\nfading to black: {0:0.00}", m.black.alpha);
        }
        return text;
    }
}
