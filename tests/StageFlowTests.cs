// Stage clear and ranks, cutscenes, stage scripting, credits and ending, debug keys.
using System.Collections.Generic;
using System.IO;
using StandIn;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StageFlowTests : EngineTest
{
    /// <summary>
    /// Grade letters from best to worst; the lists built by Letters and GradeSprites keep this
    /// order, so index i of any of them stands for Grades[i], which Shown relies on.
    /// </summary>
    static readonly string[] Grades = { "S", "A", "B", "C", "D", "E", "F" };

    static string Scene()
    {
        return SceneManager.GetActiveScene().name;
    }

    static string Saved()
    {
        // Spaces are removed so the JSON substring checks below do not depend on how the save file
        // is laid out.
        return File.ReadAllText(Application.persistentDataPath + "/playerInfo.dat").Replace(" ", "");
    }

    /// <summary>The settings object as the menu scene makes it, after its first frame.</summary>
    static SettingsGamemanagger MenuSettings(string lenguage = "english")
    {
        SettingsGamemanagger gm = null;
        EngineHost.Build(() => gm = Scenes.BuildSettings(lenguage));
        // Campaign values are reset first, so points and progress start from their reset defaults
        // and each test sets only what it needs.
        gm.ResetCampaignValues();
        gm.storyMode = true;
        gm.p1Character = "Ray";
        gm.p1CharacterColor = "RayGreen";
        gm.p2Character = "Asuna";
        gm.p2CharacterColor = "AsunaRed";
        gm.p2GameOver = true;
        // One step runs the settings object's first frame with these values already in place.
        EngineHost.Step();
        return gm;
    }

    /// <summary>The first stage as the menus leave it: story mode, one or two players.</summary>
    static Scenes.StageRig Stage(bool twoPlayers, bool turbo = false)
    {
        // EnsureSettings provides the shared settings instance, and the flags are set before
        // Stage1 loads so the stage starts with them.
        EngineHost.Build(() => Scenes.EnsureSettings());
        SettingsGamemanagger gm = SettingsGamemanagger.Instance;
        gm.storyMode = true;
        gm.turboMode = turbo;
        gm.p2GameOver = !twoPlayers;
        EngineHost.LoadScene(Scenes.Stage1);
        // Waits up to 3 seconds for player one to spawn and the stage's black fade to clear, then
        // 0.3 seconds more so the stage settles before the checks.
        EngineHost.RunUntil(() => Scenes.ActivePlayer(0) != null && Scenes.Stage.Config.blackImg.alpha <= 0f, 3f);
        EngineHost.RunSeconds(0.3f);
        return Scenes.Stage;
    }

    static List<GameObject> Letters(string name, Transform parent)
    {
        // One inactive object per grade, named name plus the letter, under parent; a test switches
        // the right one on.
        List<GameObject> list = new List<GameObject>();
        foreach (string g in Grades)
        {
            list.Add(SceneKit.Obj(name + g, parent, false));
        }
        return list;
    }

    static string Shown(List<GameObject> letters)
    {
        // Joins the letters of the active objects in Grades order, so a single shown S gives "S"
        // and none shown gives an empty string.
        string shown = "";
        for (int i = 0; i < letters.Count; i++)
        {
            shown += letters[i].activeSelf ? Grades[i] : "";
        }
        return shown;
    }

    static List<Sprite> GradeSprites()
    {
        // One sprite per grade, named after its letter; the final ranking checks compare sprite
        // names against these.
        List<Sprite> list = new List<Sprite>();
        foreach (string g in Grades)
        {
            list.Add(new Sprite { name = g });
        }
        return list;
    }

    /// <summary>A player's HUD rank part, as the stage's player canvas holds it.</summary>
    static CanvasStoryModeManagger Hud(int id)
    {
        CanvasStoryModeManagger c = null;
        EngineHost.Build(() =>
        {
            // The HUD starts at rank S with its S letter already shown; playerID ties it to one
            // player's settings, so a game-over player's HUD can switch itself off.
            c = SceneKit.Add<CanvasStoryModeManagger>("CanvasPlayer" + (id + 1));
            c.playerID = id;
            c.rankObj = SceneKit.Obj("Rank", c.transform);
            c.rankLetters = Letters("Rank", c.rankObj.transform);
            c.rankLetters[0].SetActive(true);
            c.myRank = "S";
            // The arcade group starts at alpha 1 so a test can see story mode hide it.
            c.arcadeObj = SceneKit.Group("Arcade", 1f, c.transform);
            c.bombObj = SceneKit.Obj("BombIcon", c.transform);
            c.zBombObj = SceneKit.Obj("ZBombIcon", c.transform, false);
        });
        return c;
    }

    /// <summary>The stage-clear object (letters, rank canvas, black fade), off until the stage's end turns it on.</summary>
    static StageComplete StageClear(int stage, CanvasStoryModeManagger p1, CanvasStoryModeManagger p2, string next, out CanvasRank rank)
    {
        StageComplete clear = null;
        CanvasRank r = null;
        EngineHost.Build(() =>
        {
            // The root starts inactive and is switched on only after Build, so the stage clear
            // starts with every field below already set.
            GameObject root = SceneKit.Obj("StageComplete", null, false);
            clear = root.AddComponent<StageComplete>();
            clear.victorySong = SceneKit.Sound("VictorySong", root.transform, 6f);
            clear.CanvasLetters = SceneKit.Obj("StageClearLetters", root.transform, false);
            clear.blackScreen = SceneKit.Group("BlackScreen", 0f, root.transform);
            // Short times keep the whole sequence of letters, rank canvas, fade and level load
            // within a few seconds of simulated time.
            clear.screenBlackammount = 2f;
            clear.timeToFade = 0.5f;
            clear.LevelToLoad = next;
            clear.timeToChangeLevel = 0.5f;
            clear.p1CanvasM = p1;
            clear.p2CanvasM = p2;
            clear.stageNumber = stage;
            clear.stageCompletedInvoke = 0.5f;
            // The rank canvas starts inactive; the clear turns it on a few seconds in, after the
            // stage-clear letters.
            GameObject canvas = SceneKit.Obj("CanvasRank", root.transform, false);
            clear.myCanvasRank = canvas;
            r = canvas.AddComponent<CanvasRank>();
            r.p1Canvas = SceneKit.Add<Image>("RankP1", canvas.transform, false).gameObject;
            r.p2Canvas = SceneKit.Add<Image>("RankP2", canvas.transform, false).gameObject;
            r.myLetters = Letters("P1Letter", r.p1Canvas.transform);
            r.myLettersp2 = Letters("P2Letter", r.p2Canvas.transform);
            r.lenguajeCanvas = new Sprite { name = "RangoP1" };
            r.lenguajeCanvasp2 = new Sprite { name = "RangoP2" };
            r.stageNum = stage;
        });
        // Switching the root on starts the clear: ranks, points, best rank, progress and the save
        // are written within the next two steps.
        clear.gameObject.SetActive(true);
        rank = r;
        return clear;
    }

    /// <summary>The final ranking scene: the players' and stages' grades, then the rank table that unlocks and leaves by language.</summary>
    static void BuildFinalRanking()
    {
        Transform root = SceneKit.Obj("Canvas").transform;
        FInalCanvasRank f = SceneKit.Add<FInalCanvasRank>("FinalRank", root);
        f.p1Canvas = SceneKit.Obj("GradeP1", root, false);
        f.p2Canvas = SceneKit.Obj("GradeP2", root, false);
        f.myLetters = Letters("P1Eng", f.p1Canvas.transform);
        f.myLettersEsp = Letters("P1Esp", f.p1Canvas.transform);
        f.myLettersp2 = Letters("P2Eng", f.p2Canvas.transform);
        f.myLettersp2Esp = Letters("P2Esp", f.p2Canvas.transform);
        f.LettersEng = new List<Image>();
        f.LettersEsp = new List<Image>();
        // Eight stage slots per language, one per stage: slot i shows the best rank of stage i +
        // 1.
        for (int i = 0; i < 8; i++)
        {
            f.LettersEng.Add(SceneKit.Add<Image>("StageEng" + (i + 1), root));
            f.LettersEsp.Add(SceneKit.Add<Image>("StageEsp" + (i + 1), root));
        }
        f.LettersSprites = GradeSprites();
        f.averageImg = SceneKit.Add<Image>("Average", root);
        f.promedioImg = SceneKit.Add<Image>("Promedio", root);

        RankTableScene t = SceneKit.Add<RankTableScene>("RankTable", root);
        // Both menu lists are indexed Spanish first, English second; the group at the language's
        // index is the one faded in.
        t.FirstMenusCg = new List<CanvasGroup> { SceneKit.Group("FirstEsp", 0f, root), SceneKit.Group("FirstEng", 0f, root) };
        t.SecondMenusCg = new List<CanvasGroup> { SceneKit.Group("SecondEsp", 0f, root), SceneKit.Group("SecondEng", 0f, root) };
        t.fadeSpeed = 1f;
        t.timeChange = 1f;
        t.goBlackTime = 2.5f;
        t.changeEspScene = Scenes.MenuEsp;
        t.changeEngScene = Scenes.MenuEng;
        // The black screen starts opaque and the rank table fades in from it.
        t.blackScreen = SceneKit.Group("Black", 1f, root);
        t.music = SceneKit.Sound("RankMusic", root, 60f);
        // Both unlock lines start hidden and are shown only when something new is unlocked.
        t.textAlienUnlock = SceneKit.Obj("AlienUnlock", root, false);
        t.textTurboUnlock = SceneKit.Obj("TurboUnlock", root, false);
        t.alienText = SceneKit.Add<TextMeshProUGUI>("AlienText", t.textAlienUnlock.transform);
        t.turboText = SceneKit.Add<TextMeshProUGUI>("TurboText", t.textTurboUnlock.transform);
    }

    [Fact]
    public void ClearingTheLastStageRanksBothPlayersKeepsTheBestSavesAndEndsOnTheFinalGradesAndUnlocks()
    {
        // Registers the builder, so loading "FinalRanking" by name builds this scene.
        EngineHost.RegisterScene("FinalRanking", BuildFinalRanking);
        Scenes.StageRig s = Stage(twoPlayers: true);
        SettingsGamemanagger gm = SettingsGamemanagger.Instance;
        // Earlier bests are A for stages 1 to 7 and B for stage 8, so only stage 8 can change when
        // it is cleared with S.
        gm.BestRankStage1 = gm.BestRankStage2 = gm.BestRankStage3 = gm.BestRankStage4 = "A";
        gm.BestRankStage5 = gm.BestRankStage6 = gm.BestRankStage7 = "A";
        gm.BestRankStage8 = "B";
        // Seven levels done makes stage 8 a first clear: levelsCompleted rises to 8 and the story
        // counts as completed.
        gm.levelsCompleted = 7;
        // Starting points: 60 plus 8 for rank A gives the 68 checked below, and 70 plus 10 for
        // rank S gives 80.
        gm.p1RankPoints = 60;
        gm.p2RankPoints = 70;
        // Only player one takes a hit, which is the one difference between the players before the
        // clear; the test then waits for player one to move again.
        Scenes.ActivePlayer(0).GetComponent<Health>().ReceiveDamage("Normal", 1f, s.Soldiers[0].gameObject);
        Assert.True(EngineHost.RunUntil(() => Scenes.ActivePlayer(0).canMove, 6f));
        // The soldiers are switched off so nothing hurts a player while the clear runs.
        foreach (SoldierMovement soldier in s.Soldiers)
        {
            soldier.gameObject.SetActive(false);
        }

        // The clear uses the stage's own HUDs, so the ranks come from how the players fared on
        // this stage.
        StageComplete clear = StageClear(8, s.Hud[0].GetComponent<CanvasStoryModeManagger>(), s.Hud[1].GetComponent<CanvasStoryModeManagger>(), "FinalRanking", out CanvasRank rank);
        EngineHost.Step(2);
        Assert.Equal("A", gm.p1Rank);
        Assert.Equal("S", gm.p2Rank);
        Assert.Equal(68, gm.p1RankPoints);
        Assert.Equal(80, gm.p2RankPoints);
        Assert.Equal("S", gm.BestRankStage8);
        Assert.Equal(8, gm.levelsCompleted);
        Assert.True(gm.storyModeCompleted);
        // The new best and the progress are already in the save file two steps after the clear
        // started.
        Assert.Contains("\"BestRankStage8Value\":\"S\"", Saved());
        Assert.Contains("\"levelsCompletedValue\":8", Saved());

        // The letters appear within a second and the rank canvas within 4.5 seconds more; one step
        // after the canvas the letters are gone.
        Assert.True(EngineHost.RunUntil(() => clear.CanvasLetters.activeSelf, 1f));
        Assert.True(EngineHost.RunUntil(() => rank.gameObject.activeSelf, 4.5f));
        EngineHost.Step();
        Assert.False(clear.CanvasLetters.activeSelf);
        Assert.Equal("A", Shown(rank.myLetters));
        Assert.Equal("S", Shown(rank.myLettersp2));

        // The final ranking scene loads within 6 seconds of the rank canvas.
        Assert.True(EngineHost.RunUntil(() => Scene() == "FinalRanking", 6f));
        EngineHost.Step();
        FInalCanvasRank final = Object.FindObjectOfType<FInalCanvasRank>();
        RankTableScene table = Object.FindObjectOfType<RankTableScene>();
        Assert.Equal("A", Shown(final.myLetters));
        Assert.Equal("S", Shown(final.myLettersp2));
        Assert.Equal("S", final.LettersEng[7].sprite.name);
        Assert.Equal("A", final.LettersEsp[0].sprite.name);
        // 66 is not the mean of 68 and 80, which would be 74; it equals seven A stages at 8 plus
        // one S stage at 10.
        Assert.Equal(66, final.playerPointsAverage);
        Assert.Equal("A", final.averageImg.sprite.name);
        // English settings: the English first menu at index 1 is shown and the Spanish one at
        // index 0 stays hidden.
        Assert.Equal(1f, table.FirstMenusCg[1].alpha);
        Assert.Equal(0f, table.FirstMenusCg[0].alpha);

        // Finishing the story unlocks Z and turbo; both unlock lines appear in English, the unlock
        // is saved, and the English menu loads afterwards with unlockedAlien still set.
        Assert.True(EngineHost.RunUntil(() => table.textAlienUnlock.activeSelf, 8f));
        Assert.Equal("CHARACTER -Z- UNLOCKED", table.alienText.text);
        Assert.Equal("TURBO SPEED UNLOCKED", table.turboText.text);
        Assert.Equal(1f, table.SecondMenusCg[1].alpha);
        Assert.Contains("\"unlockedAlienValue\":true", Saved());
        Assert.True(EngineHost.RunUntil(() => Scene() == Scenes.MenuEng, 6f));
        Assert.True(SettingsGamemanagger.Instance.unlockedAlien);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void StageClearKeepsTheBetterRankProgressAndArcadeEndAndGrantsSoloSRankAchievements()
    {
        // Achievement names for a solo S rank on stages 2, 3 and 4; they are cleared before and
        // after so one run cannot affect the next.
        string[] names = { "ST2S", "ST3S", "ST4S" };
        // Steam is started here, and the finally block starts it again, clears the achievements
        // and shuts it down.
        SteamManager.StandInStart();
        try
        {
            foreach (string n in names)
            {
                SteamUserStats.ClearAchievement(n);
            }
            SettingsGamemanagger gm = MenuSettings("spanish");
            gm.storyMode = true;
            gm.p1Character = "Ray";
            gm.p2GameOver = true;
            // Player two is in game over with rank B, so the clear must leave player two's rank
            // and points untouched.
            gm.p2Rank = "B";
            // A best of A and levelsCompleted 5 make stage 2 a replayed stage.
            gm.BestRankStage2 = "A";
            gm.levelsCompleted = 5;
            CanvasStoryModeManagger p1 = Hud(0);
            CanvasStoryModeManagger p2 = Hud(1);
            EngineHost.Step();
            // A game-over player's HUD switches itself off, and story mode hides the arcade group.
            Assert.False(p2.gameObject.activeSelf);
            Assert.Equal(0f, p1.arcadeObj.alpha);
            // Four deaths take player one from S down to C.
            for (int i = 0; i < 4; i++)
            {
                p1.Newp1Death();
            }
            Assert.Equal("C", p1.myRank);
            Assert.Equal("C", Shown(p1.rankLetters));

            // A worse rank on a replayed stage: the best and the progress stay, the points still add up; a game-over player is left alone.
            StageComplete clear = StageClear(2, p1, p2, "Stage3", out CanvasRank rank);
            EngineHost.Step(2);
            Assert.Equal("A", gm.BestRankStage2);
            Assert.Equal(5, gm.levelsCompleted);
            // The points started at 0 after the reset, and a C clear adds 4.
            Assert.Equal(4, gm.p1RankPoints);
            Assert.Equal("B", gm.p2Rank);
            Assert.Equal(0, gm.p2RankPoints);
            Assert.Contains("\"BestRankStage2Value\":\"A\"", Saved());
            Assert.True(EngineHost.RunUntil(() => rank.gameObject.activeSelf, 5f));
            EngineHost.Step();
            Assert.Equal("C", Shown(rank.myLetters));
            // The rank canvas takes the player-one sprite, and player two's panel stays hidden.
            Assert.Equal("RangoP1", rank.p1Canvas.GetComponent<Image>().sprite.name);
            Assert.False(rank.p2Canvas.activeSelf);
            // A C rank stores no achievement.
            Assert.DoesNotContain("ST2S", SteamUserStats.StoredAchievements);
            // The clear then moves on to its LevelToLoad.
            Assert.True(EngineHost.RunUntil(() => Scene() == "Stage3", 5f));

            // Life pickups win the rank back one band at a time: C, B, A, S. A solo S rank stores the stage's achievement.
            p1 = Hud(0);
            p2 = Hud(1);
            EngineHost.Step();
            for (int i = 0; i < 4; i++)
            {
                p1.Newp1Death();
            }
            // Each life pickup raises the rank by one band: C to B, then A, then S.
            p1.LifeUpRecoverRank();
            Assert.Equal("B", p1.myRank);
            p1.LifeUpRecoverRank();
            p1.LifeUpRecoverRank();
            Assert.Equal("S", p1.myRank);
            Assert.Equal("S", Shown(p1.rankLetters));
            // Clearing stage 2 again with S replaces the best A, adds 10 points (4 to 14) and
            // stores ST2S, because player one is alone and not playing Z.
            clear = StageClear(2, p1, p2, "Stage3", out rank);
            Assert.True(EngineHost.RunUntil(() => rank.gameObject.activeSelf, 5f));
            EngineHost.Step();
            Assert.Equal("S", gm.BestRankStage2);
            Assert.Equal(14, gm.p1RankPoints);
            Assert.Contains("ST2S", SteamUserStats.StoredAchievements);
            // Each clear is destroyed before the next is built, so only one runs at a time.
            Object.Destroy(clear.gameObject);

            // Z gets no achievement; with Steam off none is asked for; a first clear raises levelsCompleted.
            gm.p1Character = "Z";
            // levelsCompleted 2 makes stage 3 a first clear, so it rises to 3.
            gm.levelsCompleted = 2;
            clear = StageClear(3, p1, p2, "Stage4", out rank);
            Assert.True(EngineHost.RunUntil(() => rank.gameObject.activeSelf, 5f));
            EngineHost.Step();
            Assert.Equal("S", gm.BestRankStage3);
            Assert.Equal(3, gm.levelsCompleted);
            Assert.DoesNotContain("ST3S", SteamUserStats.StoredAchievements);
            Object.Destroy(clear.gameObject);
            // With Steam shut down the stage 4 S is still shown, and after Steam starts again ST4S
            // is absent, so no achievement was stored.
            SteamManager.StandInShutdown();
            gm.p1Character = "Ray";
            clear = StageClear(4, p1, p2, "Stage5", out rank);
            Assert.True(EngineHost.RunUntil(() => rank.gameObject.activeSelf, 5f));
            EngineHost.Step();
            Assert.Equal("S", Shown(rank.myLetters));
            Object.Destroy(clear.gameObject);
            SteamManager.StandInStart();
            Assert.DoesNotContain("ST4S", SteamUserStats.StoredAchievements);

            // Arcade mode records only that stage 8 was finished; no best rank, no rank canvas.
            gm.storyMode = false;
            gm.arcadeMode = true;
            clear = StageClear(8, p1, p2, "Credits", out rank);
            Assert.True(EngineHost.RunUntil(() => clear.CanvasLetters.activeSelf, 1f));
            Assert.True(gm.arcadeModeCompleted);
            // Null and empty both pass, as the reset may leave the best rank null.
            Assert.Equal("", gm.BestRankStage8 ?? "");
            Assert.False(gm.storyModeCompleted);
            Assert.Contains("\"arcadeModeCompletedValue\":true", Saved());
            // 4.5 seconds covers the time when the rank canvas showed in story mode, yet here it
            // stays hidden.
            EngineHost.RunSeconds(4.5f);
            Assert.False(rank.gameObject.activeSelf);
            Assert.True(EngineHost.RunUntil(() => Scene() == "Credits", 5f));
            Assert.Empty(EngineHost.Errors);
        }
        finally
        {
            // Steam is started again so the achievements can be cleared even if an assertion
            // failed while Steam was shut down.
            SteamManager.StandInStart();
            foreach (string n in names)
            {
                SteamUserStats.ClearAchievement(n);
            }
            SteamManager.StandInShutdown();
        }
    }

    [Fact]
    public void FinalGradesFollowThePointBandsAndTheRankTableLeavesInSpanishWhenZIsAlreadyUnlocked()
    {
        SettingsGamemanagger gm = MenuSettings("spanish");
        gm.p1RankPoints = 80;
        gm.p2RankPoints = 15;
        // Both players are in, so both grade panels are shown.
        gm.p2GameOver = false;
        gm.BestRankStage1 = "S";
        gm.BestRankStage2 = "F";
        // Z is already unlocked, so the table shows no unlock line and writes no save.
        gm.unlockedAlien = true;
        // Built directly rather than loaded, with the Spanish settings already in place.
        EngineHost.Build(BuildFinalRanking);
        EngineHost.Step();
        FInalCanvasRank final = Object.FindObjectOfType<FInalCanvasRank>();
        RankTableScene table = Object.FindObjectOfType<RankTableScene>();
        // 80 points grades S and 15 grades F, shown in the Spanish letter sets.
        Assert.Equal("S", Shown(final.myLettersEsp));
        Assert.Equal("F", Shown(final.myLettersp2Esp));
        Assert.True(final.p1Canvas.activeSelf && final.p2Canvas.activeSelf);
        Assert.Equal("S", final.LettersEsp[0].sprite.name);
        // Stage 2's F shows in the English slots as well, and stage 3, with no best rank, gets no
        // sprite.
        Assert.Equal("F", final.LettersEng[1].sprite.name);
        Assert.Null(final.LettersEng[2].sprite);
        // 11 is not the mean of 80 and 15, which would be 47.5.
        Assert.Equal(11, final.playerPointsAverage);
        Assert.Equal("F", final.promedioImg.sprite.name);
        // Spanish settings show the Spanish first menu at index 0.
        Assert.Equal(1f, table.FirstMenusCg[0].alpha);
        Assert.True(EngineHost.RunUntil(() => Scene() == Scenes.MenuEsp, 8f));
        Assert.False(table.textAlienUnlock.activeSelf);
        // No save file exists afterwards, so leaving without a new unlock saved nothing.
        Assert.False(File.Exists(Application.persistentDataPath + "/playerInfo.dat"));
        Assert.Empty(EngineHost.Errors);
    }

    static List<Sprite> Sprites(params string[] names)
    {
        List<Sprite> list = new List<Sprite>();
        foreach (string n in names)
        {
            list.Add(new Sprite { name = n });
        }
        return list;
    }

    /// <summary>The skip prompt and its four hints (ps4 Spanish, ps4 English, xbox Spanish, xbox English).</summary>
    static SkipSceneCinema Skip(float timeCanSkip)
    {
        SkipSceneCinema skip = SceneKit.Add<SkipSceneCinema>("SkipScene");
        skip.timeCanSkip = timeCanSkip;
        skip.SkipObj = new List<GameObject>();
        // The order matters: index 0 is ps4 Spanish, 1 ps4 English, 2 xbox Spanish, 3 xbox
        // English, and the tests pick the shown hint by index.
        foreach (string n in new[] { "Ps4Esp", "Ps4Eng", "XboxEsp", "XboxEng" })
        {
            skip.SkipObj.Add(SceneKit.Obj("Skip" + n, skip.transform, false));
        }
        return skip;
    }

    static PreStage1Cinema Dialogs(string[] speakers, float next)
    {
        // One line per speaker, "line i" in English and "linea i" in Spanish, each held for next
        // seconds, with the first at 0.5 seconds; the portrait is looked up by the speaker's name
        // among the four sprites.
        PreStage1Cinema talk = SceneKit.Add<PreStage1Cinema>("Dialogs");
        talk.currentCharacterPicture = SceneKit.Add<Image>("Portrait", talk.transform, false);
        talk.charactersPictures = Sprites("Ray", "Asuna", "Kleng", "Boss");
        talk.currentText = SceneKit.Add<TextMeshProUGUI>("Line", talk.transform);
        talk.dialogsEng = new List<string>();
        talk.dialogsEsp = new List<string>();
        talk.timeNextDialog = new List<float>();
        talk.charTalking = new List<string>(speakers);
        for (int i = 0; i < speakers.Length; i++)
        {
            talk.dialogsEng.Add("line " + i);
            talk.dialogsEsp.Add("linea " + i);
            talk.timeNextDialog.Add(next);
        }
        talk.timeStartDialogs = 0.5f;
        talk.radioSound = SceneKit.Sound("Radio", talk.transform);
        return talk;
    }

    [Fact]
    public void PreStageHelicopterSceneTalksLineByLineThenASkipFadesOutAndLoadsTheStage()
    {
        // English settings without a ps4 pad type, so the xbox English hint at index 3 is the one
        // shown.
        MenuSettings();
        Helicoptero3d heli = null;
        SkipSceneCinema skip = null;
        PreStage1Cinema talk = null;
        EngineHost.Build(() =>
        {
            heli = SceneKit.Add<Helicoptero3d>("HelicopterScene");
            heli.helicoptero = SceneKit.Obj("Helicopter");
            heli.speed = 1f;
            heli.timeStart = 0.5f;
            heli.timeReset = 1f;
            heli.helicopterSound = SceneKit.Sound("Helicopter", heli.transform, 30f);
            heli.Helice3d = SceneKit.Obj("Rotor", heli.helicoptero.transform);
            heli.HeliceSpeed = 90f;
            heli.Camara = SceneKit.Add<Camera>("Camera").gameObject;
            heli.camSpeed = 0.5f;
            // The black screen starts opaque and FadeIn clears it at fadeSpeed.
            heli.blackScreen = SceneKit.Group("Black", 1f);
            heli.fadeSpeed = 1f;
            heli.FadeIn = true;
            heli.chopperSound = SceneKit.Sound("Chopper", heli.transform, 30f);
            heli.fadeSoundSpeed = 0.5f;
            heli.LevelToLoad = Scenes.Stage1;
            // 30 seconds is beyond this test's run, so only the skip can load the stage.
            heli.timeToChangeScene = 30f;
            skip = Skip(1f);
            skip.preStage1Scene = true;
            skip.preScene1ManaggerScript = heli;
            talk = Dialogs(new[] { "Ray", "Asuna", "Kleng" }, 1f);
        });

        // Too early: the press is ignored.
        Hold(0, "UISubmit");
        Assert.False(heli.fadeOut);
        // 0.4 seconds after the press the first line is up, spoken by Ray.
        EngineHost.RunSeconds(0.4f);
        Assert.True(talk.currentCharacterPicture.gameObject.activeSelf);
        Assert.Equal("line 0", talk.currentText.text);
        Assert.Equal("Ray", talk.currentCharacterPicture.sprite.name);
        // About a second in, only the xbox English skip hint shows and the fade-in has cleared.
        EngineHost.RunSeconds(0.6f);
        Assert.True(skip.SkipObj[3].activeSelf);
        Assert.False(skip.SkipObj[0].activeSelf || skip.SkipObj[1].activeSelf || skip.SkipObj[2].activeSelf);
        Assert.Equal(0f, heli.blackScreen.alpha);
        EngineHost.RunSeconds(0.6f);
        Assert.Equal("line 1", talk.currentText.text);
        Assert.Equal("Asuna", talk.currentCharacterPicture.sprite.name);
        EngineHost.RunSeconds(1f);
        Assert.Equal("line 2", talk.currentText.text);
        Assert.Equal("Kleng", talk.currentCharacterPicture.sprite.name);
        // After the last line the text stays on it.
        EngineHost.RunSeconds(1.5f);
        Assert.Equal("line 2", talk.currentText.text);
        Assert.Empty(EngineHost.Errors);
        // Meanwhile the helicopter has left y 0 and the camera has moved forward past z 1.5.
        Assert.NotEqual(0f, heli.helicoptero.transform.position.y);
        Assert.True(heli.Camara.transform.position.z > 1.5f);

        // Jump also skips, and the skip clears canSkip so a second press cannot restart it.
        Hold(0, "Jump");
        Assert.True(heli.fadeOut || heli.blackScreen.alpha >= 1f);
        Assert.False(skip.canSkip);
        // About 1.2 seconds later the screen is fully black and the chopper sound is under half
        // volume.
        EngineHost.RunSeconds(1.2f);
        Assert.Equal(1f, heli.blackScreen.alpha);
        Assert.True(heli.chopperSound.volume < 0.5f);
        // The active scene has no name at this point, and Stage1 follows within 2 seconds with
        // player one spawning.
        Assert.Equal("", Scene());
        Assert.True(EngineHost.RunUntil(() => Scene() == Scenes.Stage1, 2f));
        Assert.True(EngineHost.RunUntil(() => Scenes.ActivePlayer(0) != null, 3f));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void CutsceneRulesSpanishLinesPortraitsSelfTimedFadeAndTheTwoDHelicopterFires()
    {
        SettingsGamemanagger gm = MenuSettings("spanish");
        // Spanish settings with ps4 pads, so the ps4 Spanish hint at index 0 shows.
        gm.typeOfControlImages = "ps4";
        PreStage1Cinema talk = null;
        PreStage3 pre = null;
        SkipSceneCinema skip = null;
        EngineHost.Build(() =>
        {
            // Boss speaks, then Nobody, who has no portrait sprite, so the portrait stays on Boss.
            talk = Dialogs(new[] { "Boss", "Nobody" }, 0.5f);
            pre = SceneKit.Add<PreStage3>("PreStage3");
            pre.LevelToLoad = "Stage3";
            pre.blackScreen = SceneKit.Group("Black", 1f);
            pre.fadeSpeed = 1f;
            // Without a skip the scene starts darkening by itself at timeChangeStartScene.
            pre.timeChangeStartScene = 4f;
            pre.music = SceneKit.Sound("Music", pre.transform, 30f);
            skip = Skip(1f);
            skip.preStage3Scene = true;
            skip.preScene3ManaggerScript = pre;
        });
        EngineHost.RunSeconds(0.6f);
        Assert.Equal("linea 0", talk.currentText.text);
        Assert.Equal("Boss", talk.currentCharacterPicture.sprite.name);
        EngineHost.RunSeconds(0.5f);
        Assert.Equal("linea 1", talk.currentText.text);
        Assert.Equal("Boss", talk.currentCharacterPicture.sprite.name);
        Assert.True(skip.SkipObj[0].activeSelf);
        Assert.False(skip.SkipObj[1].activeSelf || skip.SkipObj[3].activeSelf);

        // Nobody skips: the scene clears after 2 s, darkens at its own time, and loads 3 s after black.
        Assert.Equal(1f, pre.blackScreen.alpha);
        EngineHost.RunSeconds(2f);
        Assert.Equal(0f, pre.blackScreen.alpha);
        // 1.5 seconds into the fade-out the screen is past 0.3 and the music is lowering.
        EngineHost.RunSeconds(1.5f);
        Assert.True(pre.blackScreen.alpha > 0.3f);
        Assert.True(pre.music.volume < 0.8f);
        Assert.True(EngineHost.RunUntil(() => pre.blackScreen.alpha >= 1f, 1f));
        // Stage3 loads about 3 seconds after the screen goes fully black.
        EngineHost.RunSeconds(2.8f);
        Assert.Equal("", Scene());
        Assert.True(EngineHost.RunUntil(() => Scene() == "Stage3", 0.5f));
        Assert.Empty(EngineHost.Errors);

        // The 2D helicopter: rotors swap, it bobs, and each fire plays its own frames.
        Helicoptero h = null;
        EngineHost.Build(() =>
        {
            h = SceneKit.Add<Helicoptero>("Helicopter2D");
            h.helicoptero = SceneKit.Obj("Body");
            h.speed = 2f;
            h.timeStart = 0.5f;
            h.timeReset = 1f;
            h.cityImg = SceneKit.Obj("City");
            h.sizeSpeed = 0.1f;
            h.heliceImg = SceneKit.Add<Image>("Rotor1");
            h.helice2Img = SceneKit.Add<Image>("Rotor2");
            h.heliceA = new Sprite { name = "RotorA" };
            h.heliceB = new Sprite { name = "RotorB" };
            h.helice2A = new Sprite { name = "Rotor2A" };
            h.helice2B = new Sprite { name = "Rotor2B" };
            // The rotors swap sprites every 0.15 seconds and the fires step a frame every 0.2
            // seconds.
            h.heliceTimer = 0.15f;
            h.fire1 = SceneKit.Add<Image>("Fire1");
            h.fire2 = SceneKit.Add<Image>("Fire2");
            h.fireSprites = Sprites("FireA0", "FireA1", "FireA2");
            h.fireSprites2 = Sprites("FireB0", "FireB1", "FireB2");
            h.timeNextSprite = 0.2f;
        });
        // At 0.25 seconds both fires are on frame 0 and both rotors on their A sprite.
        EngineHost.RunSeconds(0.25f);
        Assert.Equal("FireA0", h.fire1.sprite.name);
        Assert.Equal("FireB0", h.fire2.sprite.name);
        Assert.Equal("RotorA", h.heliceImg.sprite.name);
        Assert.Equal("Rotor2A", h.helice2Img.sprite.name);
        // By 0.35 seconds the first rotor has swapped to B.
        EngineHost.RunSeconds(0.1f);
        Assert.Equal("RotorB", h.heliceImg.sprite.name);
        // By 0.5 seconds the second fire has stepped to frame 1.
        EngineHost.RunSeconds(0.15f);
        Assert.Equal("FireB1", h.fire2.sprite.name);
        // With three frames each, both fires are back on frame 0 by 0.85 seconds.
        EngineHost.RunSeconds(0.35f);
        Assert.Equal("FireA0", h.fire1.sprite.name);
        Assert.Equal("FireB0", h.fire2.sprite.name);
        // The body bobs below 0 and then back above -0.9, while the city keeps growing past scale
        // 1.15.
        Assert.True(h.helicoptero.transform.position.y < 0f);
        EngineHost.RunSeconds(1f);
        Assert.True(h.helicoptero.transform.position.y > -0.9f);
        Assert.True(h.cityImg.transform.localScale.x > 1.15f);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void StagePromptsRunThroughEveryArrowAndShowTheStoredControllersButton()
    {
        // Spanish settings, so the run text reads CORRE!.
        SettingsGamemanagger gm = MenuSettings("spanish");
        CanvasFlechas arrows = null;
        CanvasPushStage1 push = null;
        CanvasPushStage1 hold = null;
        EngineHost.Build(() =>
        {
            // The arrows start inactive and begin cycling when the object is switched on.
            arrows = SceneKit.Add<CanvasFlechas>("RunArrows", null, false);
            arrows.Arrows = new List<GameObject>();
            for (int i = 0; i < 3; i++)
            {
                arrows.Arrows.Add(SceneKit.Obj("Arrow" + i, arrows.transform, false));
            }
            arrows.timeNextArrow = 0.2f;
            arrows.text = SceneKit.Obj("RunText", arrows.transform);
            arrows.maxSize = 1.2f;
            arrows.minSize = 0.8f;
            arrows.ammountIncrease = 1f;
            arrows.textRun = SceneKit.Add<TextMeshProUGUI>("Run", arrows.text.transform);
            foreach (bool isHold in new[] { false, true })
            {
                CanvasPushStage1 c = SceneKit.Add<CanvasPushStage1>(isHold ? "HoldPrompt" : "PushPrompt");
                c.canvasToSize = SceneKit.Obj("Button", c.transform);
                c.maxLocalScale = 1.3f;
                c.minLocalScale = 1f;
                c.ammountIncrease = 1f;
                c.ButtonImg = SceneKit.Add<Image>("ButtonImg", c.canvasToSize.transform);
                c.ButtonImg.sprite = new Sprite { name = "Ps4Square" };
                c.xboxSprite = new Sprite { name = "XboxX" };
                c.isHold = isHold;
                // The hold prompt keeps its sprite; the push prompt takes the stored pad's sprite.
                c.fixedSprite = isHold;
                if (isHold)
                {
                    hold = c;
                }
                else
                {
                    push = c;
                }
            }
        });
        arrows.gameObject.SetActive(true);
        EngineHost.Step();
        Assert.Equal("CORRE!", arrows.textRun.text);
        // The stored pad type is not ps4, so the push prompt swaps to the xbox sprite while the
        // fixed hold prompt keeps Ps4Square.
        Assert.Equal("XboxX", push.ButtonImg.sprite.name);
        Assert.Equal("Ps4Square", hold.ButtonImg.sprite.name);
        List<int> shown = new List<int>();
        // One arrow is shown at a time, advancing every 0.2 seconds and wrapping after the third:
        // 1, 2, 0, 1.
        for (int i = 0; i < 4; i++)
        {
            EngineHost.RunSeconds(0.2f);
            shown.Add(arrows.Arrows.FindIndex(a => a.activeSelf));
            Assert.Single(arrows.Arrows.FindAll(a => a.activeSelf));
        }
        Assert.Equal(new List<int> { 1, 2, 0, 1 }, shown);
        Transform pushed = push.canvasToSize.transform;
        // The push prompt grows to near 1.3 and shrinks back to near 1 within 0.4 seconds each
        // way, with z held at 1.
        Assert.True(EngineHost.RunUntil(() => pushed.localScale.x > 1.27f, 0.4f));
        Assert.True(EngineHost.RunUntil(() => pushed.localScale.x < 1.03f, 0.4f));
        Assert.Equal(1f, pushed.localScale.z);
        // The hold prompt settles at a scale of (1, 1, 0).
        Assert.True(EngineHost.RunUntil(() => hold.canvasToSize.transform.localScale == new Vector3(1f, 1f, 0f), 0.4f));
        // Switching the arrows off resets them to the first arrow.
        arrows.gameObject.SetActive(false);
        Assert.True(arrows.Arrows[0].activeSelf && !arrows.Arrows[1].activeSelf);

        // Pads stored as "ps4" keep the scene's own sprite.
        gm.typeOfControlImages = "ps4";
        EngineHost.Build(() =>
        {
            push = SceneKit.Add<CanvasPushStage1>("PushPrompt2");
            push.canvasToSize = SceneKit.Obj("Button", push.transform);
            push.maxLocalScale = 1.3f;
            push.minLocalScale = 1f;
            push.ButtonImg = SceneKit.Add<Image>("ButtonImg", push.canvasToSize.transform);
            push.ButtonImg.sprite = new Sprite { name = "Ps4Square" };
            push.xboxSprite = new Sprite { name = "XboxX" };
        });
        EngineHost.Step();
        Assert.Equal("Ps4Square", push.ButtonImg.sprite.name);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void CameraSensorLocksTheCameraForAWaveAndTheCounterUnlocksItWhenTheWaveIsDown()
    {
        Scenes.StageRig s = Stage(twoPlayers: true);
        CamPlataforma cam = s.Cam;
        BoxCollider sensorBox = null;
        ActivateSoldiers spawner = null;
        SpawnerEnemyCounter counter = null;
        Transform target = null;
        List<SoldierMovement> wave = new List<SoldierMovement>();
        EngineHost.Build(() =>
        {
            GameObject sensor = SceneKit.Obj("SensorCam", cam.transform);
            // The spawner reacts only to a collider tagged SensorCam, which here rides on the
            // camera.
            sensor.tag = "SensorCam";
            sensorBox = sensor.AddComponent<BoxCollider>();
            sensorBox.isTrigger = true;
            SensorCam sc = sensor.AddComponent<SensorCam>();
            sc.TheCamera = cam.gameObject;
            sc.camScript = cam;
            spawner = SceneKit.Add<ActivateSoldiers>("StaticWaveSpawner");
            spawner.transform.position = new Vector3(8f, 0f, 0f);
            spawner.cameraScript = cam;
            // A static-camera spawner takes control of the camera and moves it to camTargetPos at
            // speedForCam.
            spawner.staticCam = true;
            target = SceneKit.Obj("CamTarget").transform;
            target.position = new Vector3(6f, 5f, -10f);
            spawner.camTargetPos = target;
            spawner.speedForCam = 8f;
            spawner.specialAction = "";
            // Two soldiers form the base wave and the third is a co-op extra; with two players all
            // three come out.
            spawner.enableCoopMode = true;
            spawner.enemies = new List<GameObject>();
            spawner.enemiesTwoPlayers = new List<GameObject>();
            spawner.enemiesHardMode = new List<GameObject>();
            for (int i = 0; i < 3; i++)
            {
                SoldierMovement so = Scenes.BuildSoldier(new Vector3(9f + i, 0f, 0f), 1 << Scenes.FloorLayer);
                so.transform.SetParent(spawner.transform);
                // Each wave soldier gets the death fade, so killing it can switch it off.
                FadeOut(so);
                so.gameObject.SetActive(false);
                (i < 2 ? spawner.enemies : spawner.enemiesTwoPlayers).Add(so.gameObject);
                wave.Add(so);
            }
            // The counter starts inactive under the spawner; the trigger switches it on and
            // unparents it, so it stays active when the spawner switches itself off.
            counter = SceneKit.Add<SpawnerEnemyCounter>("WaveCounter", spawner.transform, false);
            counter.camScript = cam;
            counter.waveEnemies = wave.ConvertAll(w => w.gameObject);
            spawner.enemyCounterAssist = counter.gameObject;
        });
        foreach (SoldierMovement soldier in s.Soldiers)
        {
            soldier.gameObject.SetActive(false);
        }

        // A player walking into the zone is not the camera's sensor.
        spawner.SendMessage("OnTriggerEnter", Scenes.ActivePlayer(0).GetComponent<Collider>());
        EngineHost.Step();
        Assert.False(cam.underControl);
        Assert.False(counter.gameObject.activeSelf);

        // The camera's sensor takes control at once and frees the counter, but the soldiers wait
        // until the camera reaches the target.
        spawner.SendMessage("OnTriggerEnter", sensorBox);
        EngineHost.Step();
        Assert.True(cam.underControl);
        Assert.True(counter.gameObject.activeSelf);
        Assert.Null(counter.transform.parent);
        Assert.False(wave[0].gameObject.activeSelf);
        Assert.True(EngineHost.RunUntil(() => cam.transform.position == target.position, 2f));
        EngineHost.Step();
        // Once the camera is there the wave is static, the spawner is off and all three soldiers
        // are active and unparented.
        Assert.True(cam.StaticWave);
        Assert.False(spawner.gameObject.activeSelf);
        Assert.True(wave.TrueForAll(w => w.gameObject.activeSelf && w.transform.parent == null));

        // Locked: running right leaves the camera where it is.
        Push(0, "MoveHorizontal", 1f, 0.5f);
        Assert.Equal(target.position, cam.transform.position);
        GameObject p1 = Scenes.ActivePlayer(0).gameObject;
        // Two of three down is not enough: 3.5 seconds later the camera is still locked.
        wave[0].GetComponent<Health>().ReceiveDamage("Normal", 100f, p1);
        wave[1].GetComponent<Health>().ReceiveDamage("Normal", 100f, p1);
        EngineHost.RunSeconds(3.5f);
        Assert.True(cam.StaticWave);
        wave[2].GetComponent<Health>().ReceiveDamage("Normal", 100f, p1);
        // The last one down frees the camera within 1.5 seconds; the counter then destroys itself,
        // and a destroyed object compares equal to null.
        Assert.True(EngineHost.RunUntil(() => !cam.StaticWave, 1.5f));
        Assert.False(cam.underControl);
        EngineHost.Step();
        Assert.True(counter == null);
        Assert.False(wave[0].gameObject.activeSelf);
        // Both players run right and the camera leaves the target again.
        Push(0, "MoveHorizontal", 1f, 1f);
        Push(1, "MoveHorizontal", 1f, 1f);
        EngineHost.RunSeconds(0.5f);
        Assert.NotEqual(target.position.x, cam.transform.position.x);
        Assert.Empty(EngineHost.Errors);
    }

    static List<GameObject> Enemies(string name, int count, Transform parent, string tag = "Enemy")
    {
        // Inactive objects tagged tag, named name plus index.
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            GameObject go = SceneKit.Obj(name + i, parent, false);
            go.tag = tag;
            list.Add(go);
        }
        return list;
    }

    [Fact]
    public void StageScriptingRulesWaveExtrasRespawnPointsGatesAndTheZombieSoldierFight()
    {
        Scenes.StageRig s = Stage(twoPlayers: false);
        SettingsGamemanagger gm = SettingsGamemanagger.Instance;
        CamPlataforma cam = s.Cam;
        foreach (SoldierMovement soldier in s.Soldiers)
        {
            soldier.gameObject.SetActive(false);
        }
        ActivateSoldiers hard = null;
        ActivateSoldiers easy = null;
        ChangeRespawnPositionFixed respawns = null;
        PortonManagger gate = null;
        ZvsSoldierManagger fight = null;
        CheckEnemiesStaticCams bosses = null;
        BoxCollider sensor = null;
        EngineHost.Build(() =>
        {
            GameObject sc = SceneKit.Obj("SensorCam", cam.transform);
            sc.tag = "SensorCam";
            sensor = sc.AddComponent<BoxCollider>();
            // Both spawners get one base, one hard and one co-op enemy; they differ only in the
            // difficulty set before each trigger.
            foreach (bool isHard in new[] { true, false })
            {
                ActivateSoldiers a = SceneKit.Add<ActivateSoldiers>(isHard ? "HardSpawner" : "EasySpawner");
                a.cameraScript = cam;
                a.enemies = Enemies("Wave", 1, a.transform);
                a.enemiesHardMode = Enemies("Hard", 1, a.transform);
                a.enemiesTwoPlayers = Enemies("Coop", 1, a.transform);
                a.enableHardMode = true;
                a.enableCoopMode = true;
                if (isHard)
                {
                    hard = a;
                }
                else
                {
                    easy = a;
                }
            }
            respawns = SceneKit.Add<ChangeRespawnPositionFixed>("RespawnChange");
            respawns.plRespawnScripts = new List<PlayerFadeRespawn>();
            gate = SceneKit.Add<PortonManagger>("Gate");
            gate.StartWave = Enemies("GateZombie", 2, gate.transform, "Zombie");
            gate.timeOn = 0.5f;
            gate.camScript = cam;
            bosses = SceneKit.Add<CheckEnemiesStaticCams>("BossCheck");
            bosses.camScript = cam;
            bosses.bosses = Enemies("Boss", 2, null);
            bosses.bosses.ForEach(b => b.SetActive(true));
            bosses.defeatedBosses = new List<GameObject>();
            bosses.timeCheck = 0.5f;
            bosses.timeToResetCam = 1f;
        });

        // Hard difficulty adds its extras; a lone player gets no co-op extras; each zone fires once.
        hard.SendMessage("OnTriggerEnter", sensor);
        // The hard extra comes out because gameDifficulty is still at its starting value; the base
        // enemy is unparented.
        Assert.True(hard.enemies[0].activeSelf && hard.enemiesHardMode[0].activeSelf);
        Assert.Null(hard.enemies[0].transform.parent);
        Assert.False(hard.enemiesTwoPlayers[0].activeSelf);
        // A spawner that has fired switches itself off, so it cannot fire twice.
        Assert.False(hard.gameObject.activeSelf);
        // Difficulty 0 leaves the hard extras out.
        gm.gameDifficulty = 0;
        easy.SendMessage("OnTriggerEnter", sensor);
        Assert.True(easy.enemies[0].activeSelf);
        Assert.False(easy.enemiesHardMode[0].activeSelf);

        // Respawn points go to every player; with nobody on the field it keeps trying until one comes back.
        PlayerFadeRespawn p1 = Scenes.ActivePlayer(0).GetComponent<PlayerFadeRespawn>();
        // Respawn point 4 reaches the active player at once.
        respawns.SendMessage("UpdatePlayersRespawnPos", 4);
        Assert.Equal(4, p1.numOfRespawnPosition);
        // With player one off, point 6 is held back: after 1.2 seconds it still reads 4, and
        // within 0.6 seconds of the player's return it reads 6.
        p1.gameObject.SetActive(false);
        respawns.SendMessage("UpdatePlayersRespawnPos", 6);
        EngineHost.RunSeconds(1.2f);
        Assert.Equal(4, p1.numOfRespawnPosition);
        p1.gameObject.SetActive(true);
        EngineHost.RunSeconds(0.6f);
        Assert.Equal(6, p1.numOfRespawnPosition);

        // The gate's zombies came out on time; the camera stays locked until the door is down and no zombie is left.
        Assert.True(gate.StartWave.TrueForAll(z => z.activeSelf && z.transform.parent == null));
        cam.StaticWave = cam.underControl = true;
        // With the door down but one zombie left, the lock holds; the last zombie gone frees the
        // camera within a second.
        gate.SendMessage("DoorDestroyed");
        gate.StartWave[0].SetActive(false);
        EngineHost.RunSeconds(1.2f);
        Assert.True(cam.StaticWave);
        gate.StartWave[1].SetActive(false);
        EngineHost.RunSeconds(1f);
        Assert.False(cam.StaticWave || cam.underControl);

        // Boss check: both bosses must be gone, then the camera is let go after its delay.
        cam.StaticWave = cam.underControl = true;
        // One boss gone keeps the lock for 1.6 seconds; both gone, the next 0.5-second check plus
        // the 1-second reset delay leave it locked at 0.6 seconds and free by 1.6.
        bosses.bosses[0].SetActive(false);
        EngineHost.RunSeconds(1.6f);
        Assert.True(cam.StaticWave);
        bosses.bosses[1].SetActive(false);
        EngineHost.RunSeconds(0.6f);
        Assert.True(cam.StaticWave);
        EngineHost.RunSeconds(1f);
        Assert.False(cam.StaticWave || cam.underControl);

        // Zombies against soldiers behind two grilles: reserves replace the fallen and are tracked until they fall too.
        cam.StaticWave = cam.underControl = true;
        gm.gameDifficulty = 1;
        EngineHost.Build(() =>
        {
            fight = SceneKit.Add<ZvsSoldierManagger>("ZvsSoldiers");
            fight.rejaLeft = SceneKit.Obj("GrilleLeft");
            fight.rejaRight = SceneKit.Obj("GrilleRight");
            fight.rejaRight.transform.position = new Vector3(10f, 0f, 0f);
            fight.rejasFinalPos = new List<Transform> { SceneKit.Obj("LeftOpen").transform, SceneKit.Obj("RightOpen").transform };
            fight.rejasFinalPos[0].position = new Vector3(0f, 4f, 0f);
            fight.rejasFinalPos[1].position = new Vector3(10f, 4f, 0f);
            // The grilles start at x 0 and 10 and open upward to y 4 at rejasSpeed.
            fight.rejasSpeed = 10f;
            fight.timeToMove = 0.2f;
            fight.openSound = SceneKit.Sound("Open", fight.transform);
            fight.gogogoSound = SceneKit.Sound("GoGoGo", fight.transform);
            fight.soldiersEnemiesStart = Enemies("Soldier", 2, fight.transform);
            fight.soldiersEnemiesPost = Enemies("ReserveSoldier", 1, fight.transform);
            fight.zombiesEnemiesStart = Enemies("Zombie", 1, fight.transform, "Zombie");
            fight.zombiesEnemiesPost = Enemies("ReserveZombie", 1, fight.transform, "Zombie");
            fight.allEnemies = new List<GameObject>();
            fight.allEnemies.AddRange(fight.soldiersEnemiesStart);
            fight.allEnemies.AddRange(fight.soldiersEnemiesPost);
            fight.allEnemies.AddRange(fight.zombiesEnemiesStart);
            fight.allEnemies.AddRange(fight.zombiesEnemiesPost);
            fight.allEnemies.AddRange(Enemies("EarlierEnemy", 24, null));
            fight.camScript = cam;
        });
        List<GameObject> soldiers = new List<GameObject>(fight.soldiersEnemiesStart);
        GameObject reserve = fight.soldiersEnemiesPost[0];
        GameObject zombie = fight.zombiesEnemiesStart[0];
        GameObject reserveZombie = fight.zombiesEnemiesPost[0];
        // By 1.2 seconds the go sound plays and the starting soldiers and zombie are out, while
        // the reserve waits.
        EngineHost.RunSeconds(1.2f);
        Assert.True(fight.gogogoSound.isPlaying);
        Assert.True(soldiers.TrueForAll(x => x.activeSelf) && zombie.activeSelf);
        Assert.False(reserve.activeSelf);
        EngineHost.RunSeconds(5f);
        // A fallen soldier is replaced by the reserve within 0.2 seconds, and the reserve joins
        // the start list so it is tracked.
        soldiers[0].SetActive(false);
        EngineHost.RunSeconds(0.2f);
        Assert.True(reserve.activeSelf);
        Assert.Contains(reserve, fight.soldiersEnemiesStart);
        // The reserve still stands, so soldiers do not count as defeated; the fallen zombie is
        // replaced the same way.
        soldiers[1].SetActive(false);
        zombie.SetActive(false);
        EngineHost.RunSeconds(0.2f);
        Assert.False(fight.allSoldiersDefeated);
        Assert.True(reserveZombie.activeSelf);
        Assert.Contains(reserveZombie, fight.zombiesEnemiesStart);
        Assert.True(cam.StaticWave);
        // Once every tracked enemy is down the fight switches off, both sides count as defeated
        // and the camera is let go.
        reserve.SetActive(false);
        reserveZombie.SetActive(false);
        Assert.True(EngineHost.RunUntil(() => !fight.gameObject.activeSelf, 0.5f));
        Assert.True(fight.allSoldiersDefeated && fight.allZombiesDefeated);
        Assert.False(cam.StaticWave || cam.underControl);
        Assert.Empty(EngineHost.Errors);
    }

    static Transform Spot(string name, Vector3 pos, float yaw)
    {
        // A camera mark at pos, turned yaw degrees about the vertical axis.
        Transform t = SceneKit.Obj(name).transform;
        t.position = pos;
        t.rotation = Quaternion.Euler(0f, yaw, 0f);
        return t;
    }

    /// <summary>The ending: the escape helicopter, the ending cameras and the skip prompt; it leaves for the credits.</summary>
    static void BuildEnding()
    {
        SettingsGamemanagger gm = SettingsGamemanagger.Instance;
        Camera camera = SceneKit.Add<Camera>("Main Camera");
        camera.tag = "MainCamera";
        CamPlataforma shake = camera.gameObject.AddComponent<CamPlataforma>();
        // The camera's CamPlataforma starts disabled and is handed to the ending as camScript.
        shake.enabled = false;
        shake.timerBig = 0.5f;
        shake.big = 0.4f;
        shake.lerpSpeed = 4f;
        shake.timeToChangeDir = 0.05f;
        Helicoptero3d heli = SceneKit.Add<Helicoptero3d>("Helicopter3d");
        heli.helicoptero = SceneKit.Obj("HelicopterModel");
        heli.speed = 0.5f;
        heli.timeStart = 1f;
        heli.timeReset = 1f;
        heli.Helice3d = SceneKit.Obj("Rotor", heli.helicoptero.transform);
        heli.HeliceSpeed = 90f;
        heli.Camara = camera.gameObject;
        heli.blackScreen = SceneKit.Group("Black", 0f);
        heli.fadeSpeed = 1f;
        heli.chopperSound = SceneKit.Sound("Chopper", heli.transform, 60f);
        heli.fadeSoundSpeed = 0.5f;
        heli.LevelToLoad = "Credits";
        heli.timeToChangeScene = 40f;
        heli.endingScene = true;
        EndingCamera end = SceneKit.Add<EndingCamera>("EndingCamera");
        heli.endingScript = end;
        end.mainCamera = camera.gameObject;
        end.jumpHelicopterPos = Spot("JumpShot", new Vector3(0f, 2f, -6f), 0f);
        end.explotionPos = Spot("ExplosionShot", new Vector3(20f, 8f, -30f), 10f);
        end.sideHelicopterPos = Spot("SideShot", new Vector3(-8f, 3f, 0f), 90f);
        end.farCityPos = Spot("FarCityShot", new Vector3(0f, 30f, -100f), 0f);
        end.charactersTalkPos = Spot("TalkShot", new Vector3(1f, 2f, 1f), 180f);
        // Five one-second shots; the camera cuts to the next mark on each.
        end.timesCamChangePos = new List<float> { 1f, 1f, 1f, 1f, 1f };
        end.hscript = heli;
        end.camScript = shake;
        end.helicopterSound = heli.chopperSound;
        end.volumeFadeSpeed = 0.2f;
        end.helicopterModel = heli.helicoptero;
        end.helicopterSpeed = 2f;
        end.warpFx = SceneKit.Add<ParticleSystem>("WarpFx");
        end.whiteScreen = SceneKit.Group("White", 0f);
        end.whiteScreenSpeed = 1f;
        end.chargeSound = SceneKit.Sound("Charge", end.transform, 3f);
        end.explotionSound = SceneKit.Sound("Explosion", end.transform, 3f);
        end.timeExplotionSound = 0.5f;
        end.musicEnding = SceneKit.Sound("EndingMusic", end.transform, 60f);
        end.helicopterSidePos = Spot("HelicopterSide", new Vector3(-4f, 3f, 4f), 90f);
        end.dialogImg = SceneKit.Obj("Dialog", null, false);
        end.timeImgOn = 0.5f;
        end.speedMusicFade = 0.5f;
        SkipSceneCinema skip = Skip(1f);
        skip.endingScene = true;
        skip.endingManaggerScript = heli;
        // The skip fades the shared master mixer at fadeSoundSpeed 20, which brings MasterVol
        // below -15 within a second.
        skip.masterMixer = gm.masterMixer;
        skip.fadeSoundSpeed = 20f;
    }

    /// <summary>The credits roll; story mode goes on to LevelToLoad, arcade mode to the reset scene of its language.</summary>
    static void BuildCredits()
    {
        Credits c = SceneKit.Add<Credits>("Credits");
        c.masterMixer = SettingsGamemanagger.Instance.masterMixer;
        c.music = SceneKit.Sound("CreditsMusic", c.transform, 120f);
        c.scrollSpeed = 40f;
        c.canvasText = SceneKit.Obj("CreditsText", null, false);
        c.canvasTextEsp = SceneKit.Obj("TextEsp", c.canvasText.transform, false);
        c.canvasTextEng = SceneKit.Obj("TextEng", c.canvasText.transform, false);
        c.blackScreen = SceneKit.Group("Black", 0f);
        c.fadeSpeed = 1f;
        c.LevelToLoad = Scenes.ResetEng;
        // The credits end by themselves after 8 seconds, and a skip is accepted only after 2.
        c.timeChangeScene = 8f;
        c.timeCanSkip = 2f;
        c.SkipObj = new List<GameObject>();
        foreach (string n in new[] { "Ps4Esp", "Ps4Eng", "XboxEsp", "XboxEng" })
        {
            c.SkipObj.Add(SceneKit.Obj("Skip" + n, c.transform, false));
        }
        c.levelResetEsp = Scenes.ResetEsp;
        c.levelResetEng = Scenes.ResetEng;
    }

    static float MasterVol()
    {
        // Reads the MasterVol parameter of the shared mixer.
        SettingsGamemanagger.Instance.masterMixer.GetFloat("MasterVol", out float v);
        return v;
    }

    [Fact]
    public void SkippingTheEndingAndTheCreditsResetsTheCampaignAndReturnsToTheMainMenu()
    {
        EngineHost.RegisterScene("Ending", BuildEnding);
        EngineHost.RegisterScene("Credits", BuildCredits);
        SettingsGamemanagger gm = MenuSettings();
        gm.p2GameOver = false;
        gm.coopMode = true;
        gm.turboMode = true;
        // Campaign values the reset must restore: one life, no continues, points, co-op and turbo
        // on; BestRankStage1 must survive it.
        gm.player1Lives = 1;
        gm.p1Continues = 0;
        gm.p1RankPoints = 70;
        gm.p2RankPoints = 64;
        gm.BestRankStage1 = "A";
        // MasterVol starts at 0, so the skip's fade can be seen lowering it and the credits
        // putting it back.
        gm.masterMixer.SetFloat("MasterVol", 0f);
        EngineHost.LoadScene("Ending");
        EngineHost.Step();
        EndingCamera end = Object.FindObjectOfType<EndingCamera>();
        Helicoptero3d heli = Object.FindObjectOfType<Helicoptero3d>();
        // The first shot is on the jump mark.
        Assert.Equal(end.jumpHelicopterPos.position, end.mainCamera.transform.position);

        // An early press does nothing; once the prompt shows, a press fades out sound and picture and goes to the credits.
        Hold(0, "UISubmit");
        Assert.False(heli.fadeOut);
        // A second in, the camera has cut to the explosion mark and the xbox English hint is up.
        EngineHost.RunSeconds(1f);
        Assert.Equal(end.explotionPos.position, end.mainCamera.transform.position);
        Assert.True(Object.FindObjectOfType<SkipSceneCinema>().SkipObj[3].activeSelf);
        Hold(0, "UISubmit");
        // One skip fades the picture, the chopper sound and the ending music together.
        Assert.True(heli.fadeOut && heli.offSound && end.musicOff);
        EngineHost.RunSeconds(1f);
        Assert.Equal(1f, heli.blackScreen.alpha);
        // Within a second: black screen, master volume under -15, music under 0.6; the credits
        // load within 2.5 seconds more.
        Assert.True(MasterVol() < -15f);
        Assert.True(end.musicEnding.volume < 0.6f);
        Assert.True(EngineHost.RunUntil(() => Scene() == "Credits", 2.5f));
        EngineHost.Step();

        Credits credits = Object.FindObjectOfType<Credits>();
        // The credits put master volume back to 0.
        Assert.Equal(0f, MasterVol());
        // English settings show only the English text.
        Assert.True(credits.canvasText.activeSelf && credits.canvasTextEng.activeSelf);
        Assert.False(credits.canvasTextEsp.activeSelf);
        // Before timeCanSkip a press is ignored.
        Hold(0, "UISubmit");
        Assert.False(credits.fadeOut);
        EngineHost.RunSeconds(3f);
        Assert.True(credits.music.isPlaying);
        // After 3 seconds the music plays, the text has scrolled above y 5 and the skip hint
        // shows.
        Assert.True(credits.canvasText.transform.position.y > 5f);
        Assert.True(credits.SkipObj[3].activeSelf);
        Hold(0, "UISubmit");
        Assert.True(credits.fadeOut || credits.blackScreen.alpha >= 1f);
        Assert.False(credits.canSkip);
        Assert.True(EngineHost.RunUntil(() => credits.blackScreen.alpha >= 1f, 1.2f));
        Assert.True(credits.music.volume < 0.2f);
        // Story credits go to LevelToLoad, the English reset, within 3.2 seconds of the black
        // screen.
        Assert.True(EngineHost.RunUntil(() => Scene() == Scenes.ResetEng, 3.2f));
        EngineHost.Step();
        // The reset clears the modes, restores 3 lives, 2 continues and zero points, brings player
        // two back and keeps best ranks and the same settings instance, then opens the English
        // menu.
        Assert.False(gm.storyMode || gm.coopMode || gm.turboMode);
        Assert.Equal(3, gm.player1Lives);
        Assert.Equal(2, gm.p1Continues);
        Assert.Equal(0, gm.p1RankPoints + gm.p2RankPoints);
        Assert.False(gm.p2GameOver);
        Assert.Equal("A", gm.BestRankStage1);
        Assert.True(EngineHost.RunUntil(() => Scene() == Scenes.MenuEng, 1.2f));
        Assert.Same(gm, SettingsGamemanagger.Instance);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void EndingCamerasCutOnTheirTimesAndArcadeCreditsEndByThemselvesIntoTheirLanguagesReset()
    {
        EngineHost.RegisterScene("Credits", BuildCredits);
        SettingsGamemanagger gm = MenuSettings("spanish");
        gm.typeOfControlImages = "ps4";
        // Built directly with Spanish settings and ps4 pads, so the ending runs without a skip.
        EngineHost.Build(BuildEnding);
        EndingCamera end = Object.FindObjectOfType<EndingCamera>();
        Helicoptero3d heli = end.hscript;
        Camera camera = end.mainCamera.GetComponent<Camera>();
        // At 1.1 seconds the second shot is on: explosion phase, charge sound, camera on the
        // explosion mark.
        EngineHost.RunSeconds(1.1f);
        Assert.True(end.explotionPhase && end.chargeSound.isPlaying);
        Assert.Equal(end.explotionPos.position.x, camera.transform.position.x, 3);
        float heliY = end.helicopterModel.transform.position.y;
        // 2.1 seconds later the white flash has begun, the helicopter climbs and its sound fades.
        EngineHost.RunSeconds(2.1f);
        Assert.True(end.goWhite);
        Assert.True(end.whiteScreen.alpha > 0f);
        Assert.True(end.helicopterModel.transform.position.y > heliY);
        Assert.True(end.helicopterSound.volume < 1f);
        EngineHost.RunSeconds(2.5f);
        Assert.True(end.explotionSound.isPlaying);
        // After the flash the white is gone, the explosion phase is over, the ending music plays,
        // the helicopter sits on its side mark with sound at 0.3, and the helicopter script's
        // camSpeed is 0.2.
        EngineHost.RunSeconds(1f);
        Assert.Equal(0f, end.whiteScreen.alpha);
        Assert.False(end.explotionPhase);
        Assert.True(end.musicEnding.isPlaying);
        Assert.Equal(end.helicopterSidePos.position.x, end.helicopterModel.transform.position.x, 3);
        Assert.Equal(end.helicopterSidePos.rotation, end.helicopterModel.transform.rotation);
        Assert.Equal(0.3f, end.helicopterSound.volume, 3);
        Assert.Equal(0.2f, heli.camSpeed);
        // The next shot narrows the field of view to 23; the dialog image appears 0.5 seconds
        // later while the helicopter sound keeps dropping.
        EngineHost.RunSeconds(1f);
        Assert.Equal(23f, camera.fieldOfView);
        Assert.False(end.dialogImg.activeSelf);
        EngineHost.RunSeconds(0.5f);
        Assert.True(end.dialogImg.activeSelf);
        Assert.True(end.helicopterSound.volume < 0.3f);
        // The dialog goes off, then the talk shot sets field of view 22, the talk rotation and
        // camSpeed 0.
        EngineHost.RunSeconds(1f);
        Assert.False(end.dialogImg.activeSelf);
        EngineHost.RunSeconds(1f);
        Assert.Equal(22f, camera.fieldOfView);
        Assert.Equal(end.charactersTalkPos.rotation, camera.transform.rotation);
        Assert.Equal(0f, heli.camSpeed);
        // The dialog is back on, and no scene has loaded yet at this point.
        EngineHost.RunSeconds(4f);
        Assert.True(end.dialogImg.activeSelf);
        Assert.Equal("", Scene());

        // Arcade credits, nobody skips: the ps4 Spanish hint shows, the roll fades out by itself and the Spanish reset runs.
        gm.storyMode = false;
        gm.arcadeMode = true;
        // Zero lives in arcade; the reset restores 3.
        gm.player1Lives = 0;
        EngineHost.LoadScene("Credits");
        Credits credits = Object.FindObjectOfType<Credits>();
        EngineHost.RunSeconds(2.1f);
        // 2.1 seconds in, the Spanish text and only the ps4 Spanish hint are shown.
        Assert.True(credits.canvasTextEsp.activeSelf);
        Assert.True(credits.SkipObj[0].activeSelf);
        Assert.False(credits.SkipObj[1].activeSelf || credits.SkipObj[3].activeSelf);
        // At 7.1 seconds, before its 8-second end, the screen is not dark yet.
        EngineHost.RunSeconds(5f);
        Assert.Equal(0f, credits.blackScreen.alpha);
        // Arcade credits go to the Spanish reset by language rather than to LevelToLoad, which
        // clears arcade mode and restores the lives before MenuEng loads.
        Assert.True(EngineHost.RunUntil(() => Scene() == Scenes.ResetEsp, 5f));
        EngineHost.Step();
        Assert.False(gm.arcadeMode);
        Assert.Equal(3, gm.player1Lives);
        Assert.True(EngineHost.RunUntil(() => Scene() == Scenes.MenuEng, 1.2f));
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>The fade a soldier's death turns on (the start's soldier lacks it).</summary>
    static void FadeOut(SoldierMovement so)
    {
        EnemySoldierFadeOut fade = so.gameObject.AddComponent<EnemySoldierFadeOut>();
        // Disabled until a soldier's death switches it on.
        fade.enabled = false;
        fade.SkinnedObjects = new List<GameObject> { so.characterModel };
        fade.infestorPrefab = SceneKit.Obj("Infestor", so.transform, false);
        fade.explotionInfestor = SceneKit.Obj("InfestorBlast", so.transform, false);
        fade.timeExplode = 0.3f;
        fade.timeOff = 0.3f;
    }

    static void Key(KeyCode key)
    {
        // Pressed for one step and released for one step, so the key counts as a single press.
        InputDevice.PressKey(key);
        EngineHost.Step();
        InputDevice.ReleaseKey(key);
        EngineHost.Step();
    }

    [Fact]
    public void DebugKeysCapTheTurboSpeedCycleWeaponsKillTheSoldiersAndTurnPlayersOffAndOn()
    {
        Scenes.StageRig s = Stage(twoPlayers: true, turbo: true);
        // Turbo runs the stage at a time scale of 1.2.
        Assert.Equal(1.2f, Time.timeScale, 3);
        GameObject p1 = Scenes.ActivePlayer(0).gameObject;
        GameObject p2 = Scenes.ActivePlayer(1).gameObject;
        PlayerWeapon weapon = null;
        InstantKillEnemy kill = null;
        EngineHost.Build(() =>
        {
            // A weapon test dummy: the gun holder's eight weapon models (the start's laser and flame models need more than the stage gives them).
            GameObject dummy = SceneKit.Obj("WeaponDummy");
            weapon = dummy.AddComponent<PlayerWeapon>();
            weapon.enabled = false;
            weapon.allWeapons = new List<GameObject>();
            foreach (string w in Scenes.WeaponNames)
            {
                // Only the machine gun starts active.
                weapon.allWeapons.Add(SceneKit.Obj(w, dummy.transform, w == "MachineGun"));
            }
            // ChangeWeaponTest on the dummy handles the Q and E keys.
            dummy.AddComponent<ChangeWeaponTest>();
            kill = SceneKit.Add<InstantKillEnemy>("InstantKill");
            kill.hpScript = s.Soldiers.ConvertAll(x => x.GetComponent<Health>());
            playersOnOff onOff = SceneKit.Add<playersOnOff>("PlayersOnOff");
            onOff.player1 = p1;
            onOff.player2 = p2;
        });
        s.Soldiers.ForEach(FadeOut);

        // Nothing may run the stage faster than its cap: 1.2 in turbo, 1.35 on a bike stage.
        Time.timeScale = 2f;
        EngineHost.Step();
        Assert.Equal(1.2f, Time.timeScale, 3);
        // A SetDebugMode object raises the turbo cap to 1.35, and a ResetDebug object lowers it
        // back to 1.2.
        EngineHost.Build(() => SceneKit.Add<SetDebugMode>("BikeStage"));
        Time.timeScale = 2f;
        EngineHost.Step(2);
        Assert.Equal(1.35f, Time.timeScale, 3);
        EngineHost.Build(() => SceneKit.Add<ResetDebug>("PlatformStage"));
        EngineHost.Step(2);
        Assert.Equal(1.2f, Time.timeScale, 3);

        // Weapon keys: Q below the first weapon stays on it, E walks up to the last and no further.
        Key(KeyCode.Q);
        Assert.Equal(0, weapon.currentWeapon);
        Assert.True(weapon.allWeapons[0].activeSelf);
        Key(KeyCode.E);
        Assert.Equal(1, weapon.currentWeapon);
        Assert.True(weapon.allWeapons[1].activeSelf && !weapon.allWeapons[0].activeSelf);
        // Eight more E presses from weapon 1 stop at 7, the last of the eight weapons.
        for (int i = 0; i < 8; i++)
        {
            Key(KeyCode.E);
        }
        Assert.Equal(7, weapon.currentWeapon);
        Key(KeyCode.Q);
        Assert.Equal(6, weapon.currentWeapon);
        // Exactly one weapon model is active after all the switching.
        Assert.Single(weapon.allWeapons.FindAll(w => w.activeSelf));

        // X brings every listed soldier to zero health, and with the death fade they all switch
        // off within 3 seconds.
        Key(KeyCode.X);
        Assert.True(s.Soldiers.TrueForAll(x => x.GetComponent<Health>().CurrentHp <= 0f));
        Assert.True(EngineHost.RunUntil(() => s.Soldiers.TrueForAll(x => !x.gameObject.activeSelf), 3f));

        // M switches player one off and N back on; L and K do the same for player two, and the
        // camera's player list follows within two steps.
        Key(KeyCode.M);
        Assert.False(p1.activeSelf);
        EngineHost.Step(2);
        Assert.Single(s.Cam.CurrentPlayers);
        Key(KeyCode.N);
        Assert.True(p1.activeSelf);
        Key(KeyCode.L);
        Assert.False(p2.activeSelf);
        Key(KeyCode.K);
        Assert.True(p2.activeSelf);
        EngineHost.Step(2);
        Assert.Equal(2, s.Cam.CurrentPlayers.Count);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void DebugKeyRulesNormalSpeedCapsKillThePlayerBringInTheSecondShipAndWarp()
    {
        Scenes.StageRig s = Stage(twoPlayers: false);
        Health p1 = Scenes.ActivePlayer(0).GetComponent<Health>();
        GameObject ship2 = null;
        EngineHost.Build(() =>
        {
            SceneKit.Add<KillThePlayer>("KillThePlayer").hpScript = p1;
            ship2 = SceneKit.Obj("Player2Ship", null, false);
            SceneKit.Add<PlayerOn>("PlayerOn").player2 = ship2;
        });
        // Without turbo the cap is 1, a bike stage raises it to 1.2, and a value below the cap is
        // left alone.
        Time.timeScale = 1.5f;
        EngineHost.Step();
        Assert.Equal(1f, Time.timeScale);
        EngineHost.Build(() => SceneKit.Add<SetDebugMode>("BikeStage"));
        Time.timeScale = 1.5f;
        EngineHost.Step(2);
        Assert.Equal(1.2f, Time.timeScale, 3);
        Time.timeScale = 0.0001f;
        EngineHost.Step();
        Assert.Equal(0.0001f, Time.timeScale);
        Time.timeScale = 1f;

        // After the M press player one is dead, its HUD rank is A and the second ship is switched
        // on.
        Key(KeyCode.M);
        Assert.True(p1.dead);
        Assert.Equal("A", s.Hud[0].GetComponent<CanvasStoryModeManagger>().myRank);
        Assert.True(ship2.activeSelf);
        // The warp does nothing on its own; Stage2 loads only on the L press.
        EngineHost.Build(() => SceneKit.Add<WarpLevel>("Warp").LevelToLoad = "Stage2");
        EngineHost.Step();
        Assert.Equal(Scenes.Stage1, Scene());
        Key(KeyCode.L);
        Assert.Equal("Stage2", Scene());
        Assert.Empty(EngineHost.Errors);
    }
}
