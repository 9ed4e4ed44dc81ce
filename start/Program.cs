// The program's start: does the engine host's part (first scene, frame loop) and turns typed commands into controller input.
using System;
using System.Collections.Generic;
using System.Globalization;
using StandIn;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Maps a typed command word to the input action it presses; every key is lower case because
    /// Run lowercases the whole line before the lookup.
    /// </summary>
    static readonly Dictionary<string, string> s_buttons = new Dictionary<string, string>
    {
        { "ok", "UISubmit" }, { "back", "UICancel" }, { "start", "Start" }, { "jump", "Jump" }, { "shoot", "Shoot" },
        { "bomb", "Bomb" }, { "weapona", "WeaponA" }, { "weaponb", "WeaponB" }, { "cross", "Cross" },
        { "square", "Square" }, { "circle", "Circle" }
    };

    public const string Help = "commands: up, down, left, right, ok, back, start, jump, shoot, bomb, weapona, weaponb, cross, square, circle [seconds held]; key <key> [seconds held]; wait N; p2 <command>; quit";

    public static int Main(string[] args)
    {
        EngineHost.SimulatePhysics = true;
        // Error logging is on only when the environment variable named by Debug.LogVariable holds
        // a non-empty value.
        EngineHost.LogErrors = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable(UnityEngine.Debug.LogVariable));
        // Registration comes before LoadScene so the first scene's name already resolves to its
        // builder.
        Scenes.RegisterAll();
        EngineHost.LoadScene(Scenes.First);
        // One step runs before the first description, so it shows the first scene after one frame
        // rather than straight after building.
        EngineHost.Step();
        Console.WriteLine(Scenes.Describe());
        string line;
        // The quit request is checked before each line is read, and a null line (end of input)
        // also ends the loop; blank lines are skipped because Run reads words[0] and needs at
        // least one word.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
            {
                continue;
            }
            string reply = Run(line);
            // A null reply means the command ran, so the active scene is described instead.
            Console.WriteLine(reply ?? Scenes.Describe());
        }
        return 0;
    }

    /// <summary>Runs one typed command; returns a help line for an unknown one, else null.</summary>
    public static string Run(string line)
    {
        // A leading "p2" sends the command to input slot 1, but only when a command follows: "p2"
        // alone is read as the command itself and falls through to the help line. Key presses take
        // no player. Example: "p2 jump 0.5" presses Jump for player slot 1, runs 0.5 s, releases
        // it and runs 0.1 s more.
        string[] words = line.Trim().ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int player = 0;
        int at = 0;
        if (words[0] == "p2" && words.Length > 1)
        {
            player = 1;
            at = 1;
        }
        string cmd = words[at];
        KeyCode key = KeyCode.None;
        if (cmd == "key" && (words.Length < at + 2 || !Enum.TryParse(words[at + 1], true, out key)))
        {
            return Help;
        }
        if (cmd == "key")
        {
            at++;
        }
        float seconds = 0.1f;
        // The optional number is the word after the command, or after the key name for key: "key
        // space 2" reads 2, "wait 3" waits 3 s. Without one, 0.1 s is used; a word that is not a
        // number returns help, even after quit.
        if (words.Length > at + 1 && !float.TryParse(words[at + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            return Help;
        }
        if (cmd == "quit")
        {
            Application.Quit();
            return "bye";
        }
        if (cmd == "wait")
        {
            EngineHost.RunSeconds(seconds);
            return null;
        }
        if (cmd == "up" || cmd == "down" || cmd == "left" || cmd == "right")
        {
            string axis = cmd == "up" || cmd == "down" ? "MoveVertical" : "MoveHorizontal";
            InputDevice.SetAxis(player, axis, cmd == "up" || cmd == "right" ? 1f : -1f);
            EngineHost.RunSeconds(seconds);
            InputDevice.SetAxis(player, axis, 0f);
            // After the release the host runs 0.1 s more, so the game sees the input at rest
            // before the next command.
            EngineHost.RunSeconds(0.1f);
            return null;
        }
        if (cmd == "key")
        {
            InputDevice.PressKey(key);
            EngineHost.RunSeconds(seconds);
            InputDevice.ReleaseKey(key);
            EngineHost.RunSeconds(0.1f);
            return null;
        }
        if (s_buttons.TryGetValue(cmd, out string action))
        {
            InputDevice.Press(player, action);
            EngineHost.RunSeconds(seconds);
            InputDevice.Release(player, action);
            EngineHost.RunSeconds(0.1f);
            return null;
        }
        return Help;
    }
}
