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
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions
        {
            WriteIndented = true,
            NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals
        };

        private static Store s_Store;
        private static string s_LoadedFrom;

        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            return Prefs().ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            float v;
            return Prefs().floats.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            return Prefs().strings.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Remove(Prefs(), key);
            s_Store.ints[key] = value;
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            Remove(Prefs(), key);
            s_Store.floats[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Remove(Prefs(), key);
            s_Store.strings[key] = value ?? "";
            Save();
        }

        public static bool HasKey(string key)
        {
            Store s = Prefs();
            return s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Remove(Prefs(), key);
            Save();
        }

        public static void DeleteAll()
        {
            Prefs();
            s_Store = new Store();
            Save();
        }

        public static void Save()
        {
            Store s = Prefs();
            File.WriteAllText(Path.Combine(s_LoadedFrom, FileName), JsonSerializer.Serialize(s, s_Options));
        }

        private static void Remove(Store s, string key)
        {
            s.ints.Remove(key);
            s.floats.Remove(key);
            s.strings.Remove(key);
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
            if (store == null || store.ints == null || store.floats == null || store.strings == null)
            {
                store = new Store();
            }
            s_Store = store;
            s_LoadedFrom = dir;
            return store;
        }
    }
}
