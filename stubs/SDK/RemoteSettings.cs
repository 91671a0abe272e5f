// Stand-in for Unity's UnityEngine.RemoteSettings: keys from remotesettings.json (or $GAME_REMOTE_SETTINGS), else the caller's defaults.
using System;
using System.IO;
using LitJson;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        static JsonData values;
        static bool loaded, reported;

        /// <summary>Raised once, on the first frame with a listener, when a settings file was read.</summary>
        public static event Action Updated
        {
            add { updated += value; Load(); }
            remove { updated -= value; }
        }
        static Action updated;

        static JsonData Load()
        {
            if (loaded)
                return values;
            loaded = true;
            string path = Environment.GetEnvironmentVariable("GAME_REMOTE_SETTINGS");
            if (string.IsNullOrEmpty(path))
                path = "remotesettings.json";
            if (File.Exists(path))
            {
                values = JsonMapper.ToObject(File.ReadAllText(path));
                UnityStandIn.Player.FrameHooks.Add(dt =>
                {
                    if (reported || updated == null)
                        return;
                    // Unity's RemoteSettings can raise Updated again after later fetches. This
                    // stub raises it at most once per run, and never when no settings file was
                    // found.
                    reported = true;
                    updated();
                });
            }
            return values;
        }

        static JsonData Find(string key)
        {
            var v = Load();
            return v != null && v.IsObject && v.ContainsKey(key) ? v[key] : null;
        }

        public static int GetInt(string key, int defaultValue)
        {
            var v = Find(key);
            return v != null && (v.IsInt || v.IsLong || v.IsDouble) ? Convert.ToInt32(Number(v)) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            var v = Find(key);
            return v != null && (v.IsInt || v.IsLong || v.IsDouble) ? (float)Number(v) : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            var v = Find(key);
            return v == null ? defaultValue : v.IsString ? (string)v : v.ToJson();
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            var v = Find(key);
            return v != null && v.IsBoolean ? (bool)v : defaultValue;
        }

        static double Number(JsonData v)
        {
            return v.IsInt ? (int)v : v.IsLong ? (long)v : (double)v;
        }
    }
}
