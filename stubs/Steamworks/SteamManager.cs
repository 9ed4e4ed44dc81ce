// Stand-in for the Steam manager: the stand-in Steam client is off unless STEAM_STANDIN=1 or StandInStart() is called.
using System;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    private static bool started = Environment.GetEnvironmentVariable("STEAM_STANDIN") == "1";

    public static bool Initialized
    {
        get { return started; }
    }

    public static void StandInStart()
    {
        started = true;
    }

    public static void StandInShutdown()
    {
        started = false;
    }
}
