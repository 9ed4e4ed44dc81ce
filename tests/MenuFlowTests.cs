/*
 * Drives the menu scenes through simulated input on player 0 and checks what each screen shows and
 * enables. It covers the title reveal handing over to the main menu, each menu entry opening its
 * screen and coming back, and Spanish text surviving a menu reload. It also covers options written
 * to the save file and read back at the next launch, unreadable saves leaving settings alone, the
 * controls mapper, quitting, and the story and arcade setups loading their scenes. The helpers
 * wrap axis and button input, Launch starts from fixed screen and quality values, and Select moves
 * the cursor before submitting.
 */
using System.Collections.Generic;
using System.IO;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuFlowTests : EngineTest
{
    /// <summary>
    /// File name under DataPath; WriteSave writes it, and the options and quit tests look for it
    /// there.
    /// </summary>
    const string SaveFile = "playerInfo.dat";

    static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    /// <summary>
    /// A text counts as highlighted when the top-left corner of its colour gradient equals the
    /// menu's on colour; the other corners are not compared.
    /// </summary>
    static bool Lit(TMP_Text t)
    {
        return t.colorGradient.topLeft == Scenes.MenuOn;
    }

    /// <summary>
    /// Down makes currentOption grow and Up makes it shrink, which is what the loops in Select rely
    /// on.
    /// </summary>
    static void Down()
    {
        Push(0, "MoveVertical", -1f);
    }

    static void Up()
    {
        Push(0, "MoveVertical", 1f);
    }

    /// <summary>
    /// The hold time can be raised, as the options test does with 0.4 seconds to move the music
    /// volume by several units.
    /// </summary>
    static void Right(float seconds = 0.1f)
    {
        Push(0, "MoveHorizontal", 1f, seconds);
    }

    static void Left(float seconds = 0.1f)
    {
        Push(0, "MoveHorizontal", -1f, seconds);
    }

    static void Ok()
    {
        Hold(0, "UISubmit");
    }

    /// <summary>
    /// Reads an exposed parameter of the master mixer, failing the test when GetFloat reports it
    /// absent.
    /// </summary>
    static float Mixer(string parameter)
    {
        Assert.True(SettingsGamemanagger.Instance.masterMixer.GetFloat(parameter, out float value));
        return value;
    }

    /// <summary>A new start of the program on the stand-in desktop, up to the main menu taking input.</summary>
    static MainMenu Launch(string scene = Scenes.MenuEng)
    {
        // Reset comes before the screen and quality values are forced, so any value that differs
        // after launch can only come from a loaded save. The start point is 1920x1080 full screen,
        // all shadows, very high shadow resolution, 2x anti-aliasing and full textures.
        EngineHost.Reset();
        Screen.SetResolution(1920, 1080, true);
        QualitySettings.shadows = ShadowQuality.All;
        QualitySettings.shadowResolution = ShadowResolution.VeryHigh;
        QualitySettings.antiAliasing = 2;
        QualitySettings.masterTextureLimit = 0;
        EngineHost.LoadScene(scene);
        MainMenu main = Find<MainMenu>();
        // Waits up to 8 seconds for the intro to enable the main menu; the extra Step gives the
        // menu one frame before it is sent input.
        Assert.True(EngineHost.RunUntil(() => main.enabled, 8f));
        EngineHost.Step();
        return main;
    }

    /// <summary>
    /// Needs an enabled menu, since the loops only end when the cursor reaches entry; it then
    /// submits there.
    /// </summary>
    static void Select(MainMenu main, int entry)
    {
        while (main.currentOption < entry)
        {
            Down();
        }
        while (main.currentOption > entry)
        {
            Up();
        }
        Ok();
    }

    /// <summary>
    /// The extra text goes in before the closing brace, so it must start with a comma. FirstLaunch
    /// is set to 1, the value a launch leaves behind in the options test.
    /// </summary>
    void WriteSave(string extra)
    {
        File.WriteAllText(Path.Combine(DataPath, SaveFile), "{\"ScreenResolutionWidth\":1920,\"ScreenResolutionHeigth\":1080,\"FullScreenValue\":true,"
            + "\"AAValue\":2,\"TextureQualityValue\":1,\"ShadowsResolutionValue\":1,\"ShadowsQualityValue\":1,\"MusicVolValue\":0.0,\"FxsVolValue\":-7.0,"
            + "\"typeOfControlImagesValue\":\"xbox\"" + extra + "}");
        PlayerPrefs.SetInt("FirstLaunch", 1);
    }

    [Fact]
    public void TitleRevealThenTheMainMenuOpensEachScreenAndEachReturns()
    {
        // Loaded without Launch, so the intro is still playing: after 1.5 seconds only the title
        // background shows, and a Down is ignored while the main menu is disabled.
        EngineHost.LoadScene(Scenes.MenuEng);
        IntroMainMenu intro = Find<IntroMainMenu>();
        MainMenu main = Find<MainMenu>();
        EngineHost.RunSeconds(1.5f);
        Assert.True(intro.backGroundTitle.activeSelf);
        Assert.False(intro.subtitle.activeSelf);
        Down();
        Assert.Equal(0, main.currentOption);
        // Once the reveal ends, the intro disables itself and leaves every letter, the subtitle, a
        // fully visible options canvas and loud music.
        Assert.True(EngineHost.RunUntil(() => main.enabled, 5f));
        Assert.False(intro.enabled);
        Assert.True(intro.titleLetters.TrueForAll(l => l.activeSelf) && intro.subtitle.activeSelf);
        Assert.Equal(1f, intro.optionsCanvas.alpha);
        Assert.True(intro.sceneMusic.isPlaying && intro.sceneMusic.volume > 0.5f);
        EngineHost.Step();
        // Up at entry 0 keeps the cursor at 0, so it does not wrap at the top.
        Up();
        Assert.Equal(0, main.currentOption);
        Assert.True(Lit(main.textObjs[0]));

        Select(main, 1);
        ArcadeModeInfo arcadeInfo = Find<ArcadeModeInfo>();
        Assert.True(arcadeInfo.enabled && arcadeInfo.myCanvas.activeSelf);
        Assert.False(main.enabled || intro.optionsCanvas.gameObject.activeSelf);
        Assert.StartsWith("In arcade mode", arcadeInfo.mainText.text);
        // Down then Ok on the arcade notice brings back the main menu, still on entry 1.
        Down();
        Ok();
        Assert.True(main.enabled && intro.optionsCanvas.gameObject.activeSelf);
        Assert.False(arcadeInfo.enabled || arcadeInfo.myCanvas.activeSelf);
        Assert.True(Lit(main.textObjs[1]) && !Lit(main.textObjs[0]));

        Select(main, 2);
        GameOptions options = Find<GameOptions>();
        Assert.True(options.enabled && options.objectsOff[0].activeSelf);
        // Submitting on maxOptions, the last reachable row, closes the options.
        while (options.currentOption < options.maxOptions)
        {
            Down();
        }
        Ok();
        Assert.True(main.enabled && !options.enabled && !options.objectsOff[0].activeSelf);

        Select(main, 3);
        Assert.True(SettingsGamemanagger.Instance.newChildMapper.activeSelf);
        Hold(0, "UICancel");
        Assert.True(main.enabled);

        Select(main, 4);
        quitMenu quit = Find<quitMenu>();
        Assert.True(quit.enabled && quit.myCanvas.activeSelf);
        Ok();
        Assert.True(main.enabled && !quit.enabled);
        // Down at the last entry, 4, keeps the cursor there, so the bottom does not wrap either.
        Down();
        Assert.Equal(4, main.currentOption);

        Select(main, 0);
        StoryModeInfo storyInfo = Find<StoryModeInfo>();
        Assert.True(storyInfo.enabled);
        Ok();
        Assert.True(Find<StartStoryMode>().enabled && !storyInfo.enabled);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void SpanishMenuSpeaksSpanishAndALaterMenuLoadKeepsTheOneSettingsManager()
    {
        // The Spanish scene sets the manager's lenguage field to spanish, and the menu, notice and
        // setup texts are in Spanish.
        MainMenu main = Launch(Scenes.MenuEsp);
        SettingsGamemanagger settings = SettingsGamemanagger.Instance;
        Assert.Equal("spanish", settings.lenguage);
        Assert.Equal("MODO HISTORIA", main.textObjs[0].text);
        Select(main, 0);
        Assert.StartsWith("En modo historia", Find<StoryModeInfo>().mainText.text);
        Ok();
        Assert.Equal("Jugadores", Find<StartStoryMode>().textObjs[0].text);
        // Lives at 0 so the reset can be seen refilling them to 3.
        settings.player1Lives = 0;

        // The game over's reset scene clears the run and loads the main menu again.
        EngineHost.LoadScene(Scenes.ResetEsp);
        // The Spanish reset is expected to load Scenes.MenuEng, yet the arcade notice further down
        // still reads in Spanish with the same manager kept.
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == Scenes.MenuEng, 3f));
        EngineHost.Step();
        // The reload must not add a second SettingsGamemanagger: exactly one exists and Instance
        // is the same object.
        Assert.Single(Object.FindObjectsOfType<SettingsGamemanagger>());
        Assert.Same(settings, SettingsGamemanagger.Instance);
        Assert.Equal(3, settings.player1Lives);
        main = Find<MainMenu>();
        Assert.True(EngineHost.RunUntil(() => main.enabled, 8f));
        EngineHost.Step();
        Select(main, 1);
        Assert.Equal("Entendido", Find<ArcadeModeInfo>().continueText.text);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void OptionsAreSavedAndLoadedAtTheNextLaunch()
    {
        // No save is written here, yet after launch FirstLaunch is 1 and the Fx mixer is at -7.
        MainMenu main = Launch();
        Assert.Equal(1, PlayerPrefs.GetInt("FirstLaunch"));
        Assert.Equal(-7f, Mixer("Fx"));
        Select(main, 2);
        GameOptions o = Find<GameOptions>();
        Assert.Equal("1920 * 1080", o.OptionsValuesText[0].text);
        // Right at 1920 * 1080 leaves the width at 1920, so that is the top of the list; Left
        // steps to 1680 * 1050 and applies it at once.
        Right();
        Assert.Equal(1920, Screen.width);
        Left();
        Assert.Equal("1680 * 1050", o.OptionsValuesText[0].text);
        Assert.Equal(1680, Screen.width);
        Down();
        Right();
        Assert.Equal("WINDOW", o.OptionsValuesText[1].text);
        Assert.False(Screen.fullScreen);
        Down();
        // Holding Left 0.4 seconds takes music to between -11 and -9. The slider shows the mixer
        // value plus 50, so -10 reads as 40.
        Left(0.4f);
        float music = SettingsGamemanagger.Instance.MusicVolume;
        Assert.InRange(music, -11f, -9f);
        Assert.Equal(music, Mixer("Music"));
        Assert.Equal(music + 50f, o.MusicSlider.value);
        // Two Downs reach the texture row 4, where Left gives MEDIUM. On row 5 Left turns shadows
        // OFF, and on row 6 Right gives 4X.
        Down();
        Down();
        Left();
        Assert.Equal("MEDIUM", o.OptionsValuesText[4].text);
        Down();
        Left();
        Assert.Equal("OFF", o.OptionsValuesText[5].text);
        Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
        Down();
        Right();
        Assert.Equal("4X", o.OptionsValuesText[6].text);
        // Submitting on the row after anti-aliasing writes the save file.
        Down();
        Ok();
        Assert.True(File.Exists(Path.Combine(DataPath, SaveFile)));

        // Launch forces the start values again, so each value checked here comes from the save:
        // 1680 windowed, no shadows, low shadow resolution, texture limit 2 for MEDIUM, 4x and the
        // saved music volume.
        main = Launch();
        Assert.Equal(1680, Screen.width);
        Assert.False(Screen.fullScreen);
        Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
        Assert.Equal(ShadowResolution.Low, QualitySettings.shadowResolution);
        Assert.Equal(2, QualitySettings.masterTextureLimit);
        Assert.Equal(4, QualitySettings.antiAliasing);
        Assert.Equal(music, Mixer("Music"));
        Select(main, 2);
        o = Find<GameOptions>();
        Assert.Equal(new[] { "1680 * 1050", "WINDOW", "MEDIUM", "OFF", "4X" },
            new[] { o.OptionsValuesText[0].text, o.OptionsValuesText[1].text, o.OptionsValuesText[4].text, o.OptionsValuesText[5].text, o.OptionsValuesText[6].text });
        // Stopping on the music row must not change the volume.
        Down();
        Down();
        Assert.Equal(music, Mixer("Music"));
        Assert.Equal(music + 50f, o.MusicSlider.value);
        // Right at WINDOW stays WINDOW. Left on resolution steps from 1680 to 1600 without
        // bringing full screen back, and the manager's FullscreenValue agrees.
        Up();
        Right();
        Assert.Equal("WINDOW", o.OptionsValuesText[1].text);
        Up();
        Left();
        Assert.Equal(1600, Screen.width);
        Assert.False(Screen.fullScreen);
        Assert.False(SettingsGamemanagger.Instance.FullscreenValue);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ABrokenSaveFileLeavesTheSettingsAsTheyWere()
    {
        // A truncated object, a JSON array and an empty file.
        foreach (string broken in new[] { "{\"ScreenResolutionWidth\":12", "[1, 2]", "" })
        {
            WriteSave(",\"MusicVolValue\":-30.0");
            File.WriteAllText(Path.Combine(DataPath, SaveFile), broken);
            // Screen and shadows are set to values the save doesn't hold, so a load that took
            // effect would show. Music must stay 0 and no error may be logged.
            EngineHost.Reset();
            Screen.SetResolution(1366, 768, false);
            QualitySettings.shadows = ShadowQuality.HardOnly;
            EngineHost.LoadScene(Scenes.MenuEng);
            EngineHost.RunSeconds(0.5f);
            Assert.Equal(1366, Screen.width);
            Assert.False(Screen.fullScreen);
            Assert.Equal(ShadowQuality.HardOnly, QualitySettings.shadows);
            Assert.Equal(0f, SettingsGamemanagger.Instance.MusicVolume);
            Assert.Equal(1, PlayerPrefs.GetInt("FirstLaunch"));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void ControlsOpenTheMapperAndClosingItReturnsToTheMenu()
    {
        // Controls opens the mapper, enables CheckRwdCanvas and disables the main menu; Down and
        // Ok inside it leave the menu cursor at 3.
        MainMenu main = Launch();
        Select(main, 3);
        SettingsGamemanagger settings = SettingsGamemanagger.Instance;
        CheckRwdCanvas check = Find<CheckRwdCanvas>();
        Assert.True(settings.controlMapper.isOpen && settings.newChildMapper.activeInHierarchy);
        Assert.True(check.enabled && !main.enabled);
        Down();
        Ok();
        Assert.Equal(3, main.currentOption);
        Assert.True(settings.controlMapper.isOpen && !main.enabled);

        // Cancel hides the mapper, disables CheckRwdCanvas and re-enables the menu on entry 3, so
        // Ok opens the mapper again.
        Hold(0, "UICancel");
        Assert.False(settings.newChildMapper.activeInHierarchy);
        Assert.True(main.enabled && !check.enabled);
        Assert.True(Lit(main.textObjs[3]));
        Ok();
        Assert.True(settings.controlMapper.isOpen);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void QuitGoesBackToTheMenuOrSavesAndQuits()
    {
        // Quit entry 0 is highlighted first, and its Ok returns without quitting or writing a
        // save.
        MainMenu main = Launch();
        Select(main, 4);
        quitMenu quit = Find<quitMenu>();
        Assert.True(Lit(quit.textObjs[0]));
        Ok();
        Assert.True(main.enabled && !quit.myCanvas.activeSelf);
        Assert.False(Application.quitRequested);
        Assert.False(File.Exists(Path.Combine(DataPath, SaveFile)));

        // Two Downs stop at 1, the last entry, and its Ok requests quit and writes the save with
        // music still at 0.0.
        Ok();
        Assert.True(quit.enabled && Lit(quit.textObjs[0]));
        Down();
        Down();
        Assert.Equal(1, quit.currentOption);
        Assert.True(Lit(quit.textObjs[1]));
        Ok();
        Assert.True(Application.quitRequested);
        Assert.Contains("\"MusicVolValue\":0.0", File.ReadAllText(Path.Combine(DataPath, SaveFile)));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void StoryModeNoticeSetupAndStageSelectionLoadTheLevel()
    {
        // One completed level and rank A for stage 1 set what the stage menu shows below.
        WriteSave(",\"levelsCompletedValue\":1,\"BestRankStage1Value\":\"A\"");
        MainMenu main = Launch();
        // The cursor starts on entry 0, so Ok opens the story notice without Select.
        Ok();
        StoryModeInfo info = Find<StoryModeInfo>();
        Assert.StartsWith("In story mode", info.mainText.text);
        // Down then Ok on the notice returns to the menu. Reopening highlights continue, and Ok
        // there opens the setup.
        Down();
        Ok();
        Assert.True(main.enabled && !info.enabled);
        Ok();
        Assert.True(info.enabled && Lit(info.continueText));
        Ok();
        StartStoryMode story = Find<StartStoryMode>();
        SettingsGamemanagger settings = SettingsGamemanagger.Instance;
        Assert.Equal(new[] { "Players", "Speed", "Buttons", "Start" }, story.textObjs.ConvertAll(t => t.text).ToArray());
        // Right on players gives 2 and coop, and Left goes back. On speed, Right gives Normal with
        // turbo off and textUnlockSpeed shown. On buttons, Right switches images from xbox to ps4
        // and hides that text.
        Right();
        Assert.True(settings.coopMode);
        Assert.Equal("2", story.OptionsValuesText[0].text);
        Left();
        Assert.False(settings.coopMode);
        Down();
        Right();
        Assert.Equal("* Normal", story.OptionsValuesText[1].text);
        Assert.False(settings.turboMode);
        Assert.True(story.textUnlockSpeed.gameObject.activeSelf);
        Down();
        Right();
        Assert.Equal("ps4", settings.typeOfControlImages);
        Assert.False(story.textUnlockSpeed.gameObject.activeSelf);
        Down();
        // Start sets story mode and loads the selection scene within 4 seconds with p2GameOver
        // set.
        Ok();
        Assert.True(settings.storyMode);
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == Scenes.Selection, 4f));
        Assert.True(settings.p2GameOver);

        // The character choice (another job) opens the stage menu: open and locked stages, best ranks.
        EngineHost.RunSeconds(1f);
        // Ok makes the character choice; the wait ends once the stage menu exists with a status
        // sprite set.
        Ok();
        StoryModeSelectionMenu stages = null;
        Assert.True(EngineHost.RunUntil(() => (stages = Find<StoryModeSelectionMenu>()) != null && stages.statusImg.sprite != null, 6f));
        EngineHost.RunSeconds(1f);
        // Stage 1 shows status sprite 0 and rank sprite 1 for the saved A. Stage 2 shows status 0
        // and rank sprite 6, with no rank saved. Stage 3 shows status 1, and Ok there sets canPlay
        // and plays noSound.
        Assert.Equal("1", stages.levelValueText.text);
        Assert.Same(stages.statusSprites[0], stages.statusImg.sprite);
        Assert.Same(stages.rankSprites[1], stages.rankImg.sprite);
        Right();
        Assert.Same(stages.statusSprites[0], stages.statusImg.sprite);
        Assert.Same(stages.rankSprites[6], stages.rankImg.sprite);
        Right();
        Assert.Same(stages.statusSprites[1], stages.statusImg.sprite);
        Ok();
        Assert.True(stages.canPlay && stages.noSound.isPlaying);
        // Back on stage 1, Ok clears canPlay and loads Stage1.
        Left();
        Left();
        Ok();
        Assert.False(stages.canPlay);
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == Scenes.Stage1, 6f));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ArcadeModeNoticeSetupLoadTheLevelAndLivesRefill()
    {
        MainMenu main = Launch();
        Select(main, 1);
        Assert.Equal("Continue", Find<ArcadeModeInfo>().continueText.text);
        Ok();
        StartArcadeMode arcade = Find<StartArcadeMode>();
        SettingsGamemanagger settings = SettingsGamemanagger.Instance;
        // Two Rights give 2 players; four Downs leave the cursor at 3, the last row.
        Right();
        Right();
        Assert.Equal("2", arcade.OptionsValuesText[0].text);
        Down();
        Down();
        Down();
        Down();
        Assert.Equal(3, arcade.currentOption);
        // Jump starts the game: arcade and coop are set, the black screen fades in fully, and then
        // the selection scene loads with player 2 not out.
        Hold(0, "Jump");
        Assert.True(settings.arcadeMode && settings.coopMode);
        Assert.True(EngineHost.RunUntil(() => arcade.blackScreen.alpha >= 1f, 4f));
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == Scenes.Selection, 2f));
        Assert.False(settings.p2GameOver);

        // A stage's ArcadeModeMinusLives gives one life back to a player at zero lives who is not out.
        settings.player1Lives = 0;
        settings.player2Lives = 0;
        settings.p2GameOver = true;
        // Build adds the component and Step runs it. Player 1 at zero gets a life back, and player
        // 2 stays at 0 because p2GameOver is set.
        EngineHost.Build(() => new GameObject("ArcadeLives").AddComponent<ArcadeModeMinusLives>());
        EngineHost.Step();
        Assert.Equal(1, settings.player1Lives);
        Assert.Equal(0, settings.player2Lives);
        // With arcadeMode off, the same component gives no life back.
        settings.arcadeMode = false;
        settings.player1Lives = 0;
        EngineHost.Build(() => new GameObject("ArcadeLives").AddComponent<ArcadeModeMinusLives>());
        EngineHost.Step();
        Assert.Equal(0, settings.player1Lives);
        Assert.Empty(EngineHost.Errors);
    }
}
