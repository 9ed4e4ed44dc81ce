// Stand-in for Steamworks' SteamUserStats: a local Steam client that records achievements (set, then stored).
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        private static readonly HashSet<string> achieved = new HashSet<string>();
        private static readonly HashSet<string> stored = new HashSet<string>();

        // Achievements sent to the Steam servers by StoreStats.
        public static IEnumerable<string> StoredAchievements
        {
            get { return stored; }
        }

        public static bool SetAchievement(string pchName)
        {
            RequireClient();
            achieved.Add(pchName);
            return true;
        }

        public static bool ClearAchievement(string pchName)
        {
            RequireClient();
            achieved.Remove(pchName);
            stored.Remove(pchName);
            return true;
        }

        public static bool StoreStats()
        {
            RequireClient();
            stored.Clear();
            stored.UnionWith(achieved);
            return true;
        }

        // Like the real client, calls without a running Steam client throw.
        private static void RequireClient()
        {
            if (!SteamManager.Initialized)
            {
                throw new InvalidOperationException("Steamworks is not initialized.");
            }
        }
    }
}
