// Stand-in for UnityEngine.PlayerPrefs: keeps preferences in a JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string folder;

        static string FilePath => Path.Combine(folder, "playerprefs.json");

        static Dictionary<string, object> Prefs
        {
            get
            {
                var dir = Application.persistentDataPath;
                if (prefs == null || dir != folder)
                {
                    folder = dir;
                    prefs = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) ?? new() : new();
                }
                return prefs;
            }
        }

        static void Write() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(prefs, Formatting.Indented));

        static void Set(string key, object value)
        {
            // Each change is written to the file at once. Unity defers writing until Save or quit.
            Prefs[key] = value;
            Write();
        }

        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is long or int ? System.Convert.ToInt32(v) : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);

        public static void DeleteKey(string key)
        {
            if (Prefs.Remove(key)) Write();
        }
    }
}
