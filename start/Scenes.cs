// The start's scene builders: each lays out the game's own scripts with their fields set, as the scene file would.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes
{
    public const string First = "FirstScene";
    public const string MenuEng = "MainMenu";
    public const string MenuEsp = "MainMenuEsp";

    /// <summary>
    /// Maps a scene name to the function that describes it; the builders and registrations fill it,
    /// and Describe calls the one for the active scene.
    /// </summary>
    static readonly Dictionary<string, Func<string>> s_describe = new Dictionary<string, Func<string>>();

    public static void RegisterAll()
    {
        EngineHost.RegisterScene(First, BuildFirstScene);
        RegisterMenus();
        RegisterSelection();
        RegisterStage();
    }

    static partial void RegisterMenus();
    static partial void RegisterSelection();
    static partial void RegisterStage();

    public static string Describe()
    {
        string scene = SceneManager.GetActiveScene().name;
        string text = "scene: " + scene;
        // A scene with no describer gets only its name line.
        if (s_describe.TryGetValue(scene, out Func<string> describe))
        {
            text += "\n" + describe();
        }
        // Any scene whose build index is negative also gets the note naming the scenes this start
        // builds.
        if (SceneManager.GetActiveScene().buildIndex < 0)
        {
            text += "\n(the start does not build this scene: it builds FirstScene, the main menus, SelectCharacters and Stage1)";
        }
        return text;
    }

    public static void BuildFirstScene()
    {
        GameObject input = Obj("Rewired Input Manager");
        FirstScene first = Add<FirstScene>("FirstScene");
        first.rwdObject = input;
        // Logo and flags start fully transparent, so the described alphas start at 0.00.
        first.logo = Group("Logo", 0f);
        first.fadeSpeed = 0.5f;
        first.timeStart = 1f;
        first.LevelToLoadEsp = MenuEsp;
        first.LevelToLoadEng = MenuEng;
        first.banderas = Group("Flags", 0f);
        first.espFlag = Add<Image>("FlagEsp", first.banderas.transform);
        first.engFlag = Add<Image>("FlagEng", first.banderas.transform);
        first.colorOn = Color.white;
        first.colorOff = Color.gray;
        // The describer is stored each time the scene is built, replacing the one from any earlier
        // build.
        s_describe[First] = () =>
        {
            FirstScene f = UnityEngine.Object.FindObjectOfType<FirstScene>();
            if (f == null)
            {
                return "";
            }
            // A flag counts as lit only when its colour equals colorOn exactly; English is tested
            // first, so if both are lit the line says English.
            string lit = f.engFlag.color == f.colorOn ? "English" : f.espFlag.color == f.colorOn ? "Spanish" : "none";
            return string.Format("logo alpha {0:0.00}, flags alpha {1:0.00}, lit flag: {2}", f.logo.alpha, f.banderas.alpha, lit);
        };
    }
}
