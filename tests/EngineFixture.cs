// Test base: a fresh engine stand-in, a private data folder and a fixed random seed for every test.
using System;
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest : IDisposable
{
    /// <summary>
    /// A new GUID-named folder under the temp path for each test instance. The constructor points
    /// UNITY_PERSISTENT_DATA_PATH at it.
    /// </summary>
    protected readonly string DataPath;

    protected EngineTest()
    {
        DataPath = Path.Combine(Path.GetTempPath(), "rg-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataPath);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
        EngineHost.Reset();
        // Seed 7 makes random rolls, such as the hard squadron's shot bounds, repeat on every run.
        UnityEngine.Random.InitState(7);
        Scenes.RegisterAll();
    }

    public void Dispose()
    {
        // The delete swallows only an IOException, leaving the folder behind.
        EngineHost.Reset();
        try
        {
            Directory.Delete(DataPath, true);
        }
        catch (IOException)
        {
        }
    }

    /// <summary>
    /// Presses, waits seconds, releases, then runs 0.1 s more so the release is handled before the
    /// next step.
    /// </summary>
    protected static void Hold(int player, string action, float seconds = 0.1f)
    {
        InputDevice.Press(player, action);
        EngineHost.RunSeconds(seconds);
        InputDevice.Release(player, action);
        EngineHost.RunSeconds(0.1f);
    }

    /// <summary>
    /// Like Hold for an axis: holds value for seconds, sets it back to 0 and runs 0.1 s more.
    /// </summary>
    protected static void Push(int player, string axis, float value, float seconds = 0.1f)
    {
        InputDevice.SetAxis(player, axis, value);
        EngineHost.RunSeconds(seconds);
        InputDevice.SetAxis(player, axis, 0f);
        EngineHost.RunSeconds(0.1f);
    }
}
