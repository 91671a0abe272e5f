// Stand-in for Unity's UnityEngine.PlayerPrefs: kept in a JSON file (path from env GAME_PREFS, default ./playerprefs.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// This stub has no HasKey or DeleteAll, both of which Unity's PlayerPrefs provides.
    /// </summary>
    public static class PlayerPrefs
    {
        // One key holds one value of one kind, as in Unity: setting another kind replaces it.
        private class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store store;
        private static string storePath;

        private static string FilePath =>
            Environment.GetEnvironmentVariable("GAME_PREFS") is string p && p.Length > 0 ? p : "playerprefs.json";

        // Loaded on first use, and again when GAME_PREFS names another file.
        private static Store Data
        {
            get
            {
                // When GAME_PREFS switches to another file, changes not yet saved to the earlier
                // file are dropped; Unity has no such switch.
                if (store == null || storePath != FilePath)
                {
                    storePath = FilePath;
                    store = File.Exists(storePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(storePath)) : new Store();
                }
                return store;
            }
        }

        private static void Remove(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
        }

        public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key); Data.floats[key] = value; }
        public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value ?? ""; }

        public static int GetInt(string key, int defaultValue = 0) =>
            Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            Data.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") =>
            Data.strings.TryGetValue(key, out string v) ? v : defaultValue;

        public static void DeleteKey(string key) => Remove(key);

        public static void Save()
        {
            Store data = Data;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(storePath)));
            File.WriteAllText(storePath, JsonSerializer.Serialize(data, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
