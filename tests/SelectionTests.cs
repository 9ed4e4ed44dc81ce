/*
 * Drives the character selection scene with simulated pad input and checks the choices it writes
 * into the shared settings object. Enter builds the settings, sets the mode, game-over and
 * progress flags after one step, then loads the selection scene and runs half a second. Each test
 * finds the SelectionManagger, moves and confirms for each player, and then checks the story stage
 * menu or the level that loads. In every test the level loads between 4.8 and 5.2 seconds after
 * the last confirmation.
 */
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SelectionTests : EngineTest
{
    // The settings object as the menu scene holds it (kept across scenes), then the selection scene.
    static SettingsGamemanagger Enter(bool story, bool p1GameOver = false, bool p2GameOver = false, int levelsCompleted = 0, string language = "english")
    {
        SettingsGamemanagger s = null;
        // The settings are built first and stepped once, so their first frame runs before the mode
        // and progress flags below are written over it.
        EngineHost.Build(() => s = Scenes.BuildSettings(language));
        EngineHost.Step();
        s.storyMode = story;
        // Story and arcade are set as opposites, so exactly one of the two modes is on.
        s.arcadeMode = !story;
        s.p1GameOver = p1GameOver;
        s.p2GameOver = p2GameOver;
        s.levelsCompleted = levelsCompleted;
        EngineHost.LoadScene(Scenes.Selection);
        // Half a second in, the scene is still behind its black fade; the first test waits 2.5
        // seconds more before it checks that the fade has cleared.
        EngineHost.RunSeconds(0.5f);
        return s;
    }

    static string Scene()
    {
        return SceneManager.GetActiveScene().name;
    }

    [Fact]
    public void TwoPlayersPickTheSameFighterAndColourThenTheLevelLoadsWithTheClashResolved()
    {
        SettingsGamemanagger s = Enter(false);
        SelectionManagger m = Object.FindObjectOfType<SelectionManagger>();
        EngineHost.RunSeconds(2.5f);
        // About three seconds after loading, the fade-in has fully cleared.
        Assert.Equal(0f, m.blackScreen.alpha);

        // Player one looks at Asuna and at Z, whose confirm is refused while the story is unfinished.
        Push(0, "MoveHorizontal", 1f);
        Assert.Equal("Asuna", m.p1master.nameText.text);
        Push(0, "MoveHorizontal", 1f);
        Assert.True(m.p1master.zStatusObj.activeSelf);
        Hold(0, "UISubmit");
        Assert.True(m.p1master.canPlay);
        Assert.False(m.p1Ready);
        // Right, right, left, left ends back on Ray, so player one's fighters run Ray, Asuna, Z in
        // that order.
        Push(0, "MoveHorizontal", -1f);
        Push(0, "MoveHorizontal", -1f);
        Assert.False(m.p1master.zStatusObj.activeSelf);
        Assert.Contains("P1: Ray (RayGreen)", Scenes.Describe());
        Hold(0, "UISubmit");
        Assert.True(m.p1Ready);
        // Bomb withdraws the ready state and gives control back, so the player can pick again
        // before confirming.
        Hold(0, "Bomb");
        Assert.False(m.p1Ready);
        Assert.True(m.p1master.canPlay);
        Hold(0, "UISubmit");
        Assert.True(m.p1Ready);
        // One ready player is not enough while player two is still in the game.
        Assert.False(m.readyPlayers);

        // Player two starts on Asuna, moves to Ray in the same colour and confirms.
        Push(1, "MoveHorizontal", 1f);
        Assert.Equal("Ray", m.p2master.nameText.text);
        Hold(1, "Cross");
        Assert.True(m.readyPlayers);
        Assert.Equal("Ray", s.p2Character);
        // Both picked Ray in green: player one keeps RayGreen and player two is moved to RayRed.
        Assert.Equal("RayGreen", s.p1CharacterColor);
        Assert.Equal("RayRed", s.p2CharacterColor);
        Assert.Contains("chosen: P1 Ray RayGreen, P2 Ray RayRed", Scenes.Describe());

        // The level load lands between 4.8 and 5.2 seconds after both players are ready.
        EngineHost.RunSeconds(4.8f);
        Assert.Equal(Scenes.Selection, Scene());
        Assert.Empty(EngineHost.Errors);
        EngineHost.RunSeconds(0.4f);
        Assert.Equal(Scenes.Stage1, Scene());
    }

    [Fact]
    public void EachPlayerPicksTwoWeaponsAfterTheStageThenThatStageLoads()
    {
        // levelsCompleted 1 opens stage 2 in the story stage menu.
        SettingsGamemanagger s = Enter(true, levelsCompleted: 1);
        SelectionManagger m = Object.FindObjectOfType<SelectionManagger>();
        Hold(0, "Jump");
        Hold(1, "Jump");
        Assert.True(m.readyPlayers);
        // Two seconds after both players are ready the stage menu appears; its object name carries
        // the language.
        EngineHost.RunSeconds(2f);
        StoryModeSelectionMenu menu = Object.FindObjectOfType<StoryModeSelectionMenu>();
        Assert.Equal("StageMenuEng", menu.name);
        Push(0, "MoveHorizontal", 1f);
        Hold(0, "UISubmit");
        Assert.True(menu.wpnSelectManaggerObj.activeSelf);

        // Stage 2 offers weapons 0 to 2: pushing up a third time stays on Spread; pushing down on 0 does nothing.
        Push(0, "MoveVertical", 1f);
        Push(0, "MoveVertical", 1f);
        Push(0, "MoveVertical", 1f);
        Push(0, "MoveHorizontal", 1f);
        Push(0, "MoveVertical", -1f);
        Push(0, "MoveVertical", 1f);
        Assert.Contains("P1 weapons: slot A Spread, slot B Flame <", Scenes.Describe());
        Hold(0, "Jump");
        // Player one's slots are stored as ids, Spread as 4 and Flame as 3.
        Assert.Equal(4, s.player1SlotAId);
        Assert.Equal(3, s.player1SlotBId);
        Assert.Equal("Stage2", menu.levelToLoad[menu.currentOption]);

        Push(1, "MoveHorizontal", 1f);
        Push(1, "MoveVertical", 1f);
        Hold(1, "Cross");
        // Player two only changed slot B, so slot A keeps id 0.
        Assert.Equal(0, s.player2SlotAId);
        Assert.Equal(3, s.player2SlotBId);
        EngineHost.RunSeconds(4.8f);
        Assert.Equal(Scenes.Selection, Scene());
        EngineHost.RunSeconds(0.4f);
        Assert.Equal("Stage2", Scene());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void PlayerTwoAlonePlaysWhenPlayerOneIsInGameOver()
    {
        SettingsGamemanagger s = Enter(false, p1GameOver: true);
        SelectionManagger m = Object.FindObjectOfType<SelectionManagger>();
        // A player in game over has the selection controller turned off, so that player's presses
        // change nothing.
        Assert.False(m.p1master.enabled);
        Hold(0, "UISubmit");
        Assert.False(m.readyPlayers);
        // Down changes player two's colour from the default Asuna to AsunaBlue.
        Push(1, "MoveVertical", -1f);
        Hold(1, "Jump");
        Assert.True(m.readyPlayers);
        Assert.Equal("AsunaBlue", s.p2CharacterColor);
        EngineHost.RunSeconds(4.8f);
        Assert.Empty(EngineHost.Errors);
        EngineHost.RunSeconds(0.4f);
        Assert.Equal(Scenes.Stage1, Scene());
    }

    [Fact]
    public void OnePlayerGetsAPartnerCanCancelAndStageOneSkipsTheWeapons()
    {
        SettingsGamemanagger s = Enter(true, p2GameOver: true, levelsCompleted: 0, language: "spanish");
        SelectionManagger m = Object.FindObjectOfType<SelectionManagger>();
        Assert.False(m.p2master.enabled);
        Assert.Contains("P2: not playing", Scenes.Describe());

        // Asuna in blue gets Ray in red as partner; once ready, cancel is refused.
        Push(0, "MoveHorizontal", 1f);
        Push(0, "MoveVertical", -1f);
        Hold(0, "UISubmit");
        // Player one's confirm alone readies the pair, because player two is in game over and gets
        // a partner.
        Assert.True(m.readyPlayers);
        Assert.Equal("AsunaBlue", s.p1CharacterColor);
        Assert.Equal("Ray", s.p2Character);
        Assert.Equal("RayRed", s.p2CharacterColor);
        Hold(0, "UICancel");
        Assert.True(m.p1Ready);

        EngineHost.RunSeconds(2f);
        StoryModeSelectionMenu menu = Object.FindObjectOfType<StoryModeSelectionMenu>();
        Assert.Equal("StageMenuEsp", menu.name);
        Push(0, "MoveHorizontal", 1f);
        // With levelsCompleted 0 stage 2 shows Locked; confirming it leaves the menu open with
        // canPlay still true.
        Assert.Contains("stage 2 >, Locked", Scenes.Describe());
        Hold(0, "UISubmit");
        Assert.True(menu.canPlay);
        Push(0, "MoveHorizontal", -1f);
        Hold(0, "UISubmit");
        // Stage 1 goes straight to loading without opening the weapon menu.
        Assert.False(menu.wpnSelectManaggerObj.activeSelf);
        EngineHost.RunSeconds(4.8f);
        Assert.Empty(EngineHost.Errors);
        EngineHost.RunSeconds(0.4f);
        Assert.Equal(Scenes.Stage1, Scene());
    }
}
