// The start as a user drives it: typed commands from the first scene, through options and story mode, to a kill on the first stage.
using System.IO;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : EngineTest
{
    static string Type(string commands)
    {
        foreach (string line in commands.Split(';'))
        {
            Assert.Null(Program.Run(line));
        }
        return SceneManager.GetActiveScene().name;
    }

    [Fact]
    public void TypedCommandsReachTheFirstStageAndKillASoldier()
    {
        EngineHost.SimulatePhysics = true;
        try
        {
            EngineHost.LoadScene(Scenes.First);
            Assert.Equal(Scenes.MenuEng, Type("wait 9; down; ok; wait 8"));
            // Options: music up, then BACK saves under the data folder.
            Type("down; down; ok; wait 1; down; down; right; right; down; down; down; down; down; ok; wait 1");
            Assert.True(SettingsGamemanagger.Instance.MusicVolume > 0f);
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "playerInfo.dat")));
            Assert.Equal(Program.Help, Program.Run("dance"));
            // Story mode, one player, Ray, stage 1.
            Assert.Equal(Scenes.Selection, Type("up; up; ok; wait 2; ok; wait 2; down; down; down; ok; wait 4"));
            Assert.Equal(Scenes.Stage1, Type("ok; wait 3; ok; wait 3; ok; wait 6"));
            Type("right 0.5; shoot 1; wait 2");
            Assert.Contains(Scenes.Stage.Soldiers, s => s.GetComponent<Health>().dead);
            // The debug key X kills every soldier.
            Type("key x");
            Assert.True(Scenes.Stage.Soldiers.TrueForAll(s => s.GetComponent<Health>().dead));
            Assert.Equal("bye", Program.Run("quit"));
            Assert.Empty(EngineHost.Errors);
        }
        finally
        {
            EngineHost.SimulatePhysics = false;
        }
    }

    [Fact]
    public void StandingInTheSoldiersFireInArcadeModeEndsInGameOverAndTheMainMenu()
    {
        EngineHost.SimulatePhysics = true;
        try
        {
            EngineHost.LoadScene(Scenes.First);
            Type("wait 9; down; ok; wait 8; down; ok; wait 2; ok; wait 2; down; down; down; ok; wait 4");
            Assert.Equal(Scenes.Stage1, Type("ok; wait 3; ok; wait 9"));
            // Three lives, then the continue countdown runs out into a new credit, twice; then game over.
            bool continued = false, over = false;
            int credits = 2;
            for (int i = 0; i < 300 && Scenes.Stage != null && SceneManager.GetActiveScene().name == Scenes.Stage1; i++)
            {
                Type("wait 1");
                continued |= Scenes.Stage.Continue[0].gameObject.activeInHierarchy;
                over |= SettingsGamemanagger.Instance.p1GameOver;
                credits = System.Math.Min(credits, SettingsGamemanagger.Instance.p1Continues);
            }
            Assert.True(continued && over);
            Assert.Equal(0, credits);
            Assert.Equal(Scenes.MenuEng, Type("wait 1"));
            Assert.Empty(EngineHost.Errors);
        }
        finally
        {
            EngineHost.SimulatePhysics = false;
        }
    }
}
