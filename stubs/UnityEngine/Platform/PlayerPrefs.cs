// Stand-in for UnityEngine's PlayerPrefs: kept in playerprefs.json in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        public const string FileName = "playerprefs.json";

        private sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
        }

        private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions
        {
            WriteIndented = true
        };

        private static Store s_Store;
        private static string s_LoadedFrom;

        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            return Prefs().ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Prefs().ints[key] = value;
            // Writes the file on every call, unlike Unity, which keeps changes in memory until
            // Save or quit.
            Save();
        }

        public static void Save()
        {
            Store s = Prefs();
            File.WriteAllText(Path.Combine(s_LoadedFrom, FileName), JsonSerializer.Serialize(s, s_Options));
        }

        /// <summary>The prefs of the current data folder, read from its file on first use or when the folder changed.</summary>
        private static Store Prefs()
        {
            string dir = Application.persistentDataPath;
            if (s_Store != null && s_LoadedFrom == dir)
            {
                return s_Store;
            }
            Store store = null;
            string file = Path.Combine(dir, FileName);
            try
            {
                if (File.Exists(file))
                {
                    store = JsonSerializer.Deserialize<Store>(File.ReadAllText(file), s_Options);
                }
            }
            catch (JsonException)
            {
                store = null;
            }
            catch (IOException)
            {
                store = null;
            }
            if (store == null || store.ints == null)
            {
                store = new Store();
            }
            s_Store = store;
            s_LoadedFrom = dir;
            return store;
        }
    }
}
