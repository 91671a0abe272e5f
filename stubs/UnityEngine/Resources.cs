// Stand-in for Unity's UnityEngine.Resources and ScriptableObject (engine not available here): ScriptableObject assets
// from Resources/NAME.json, prefabs from the "prefabs" list of Resources/Scenes.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using UnityStandIn;

namespace UnityEngine
{
    public static class Resources
    {
        // Loaded assets by path: every Load of a path gives the same object, as in Unity.
        internal static readonly Dictionary<string, ScriptableObject> assets = new Dictionary<string, ScriptableObject>();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        private static Object Load(string path, Type type)
        {
            if (!typeof(ScriptableObject).IsAssignableFrom(type))
            {
                GameObject prefab = SceneBuilder.BuildPrefab(path);
                if (prefab != null)
                    return SceneBuilder.Cast(prefab, type) as Object;
            }
            return type == typeof(Object) || typeof(ScriptableObject).IsAssignableFrom(type) ? LoadAsset(path, type) : null;
        }

        // The JSON file maps onto a new object of the requested type (or of the type its "$type" key names), then OnEnable runs.
        internal static ScriptableObject LoadAsset(string path, Type type)
        {
            if (assets.TryGetValue(path, out ScriptableObject cached))
                return type.IsInstanceOfType(cached) ? cached : null;
            string file = Path.Combine(SceneBuilder.ResourceDir, path + ".json");
            if (!File.Exists(file))
                return null;
            var json = (JsonObject)SceneBuilder.Parse(File.ReadAllText(file));
            Type t = json["$type"] != null ? SceneBuilder.FindType((string)json["$type"], typeof(ScriptableObject)) : type;
            if (t == null || t.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(t) || !type.IsAssignableFrom(t))
            {
                Debug.LogError("Asset " + path + " is not a " + type.Name);
                return null;
            }
            ScriptableObject so = ScriptableObject.Make(t);
            so.name = Path.GetFileName(path);
            assets[path] = so;
            Serial.Populate(so, json, SceneBuilder.AssetRef);
            Player.Send(so, "OnEnable");
            return so;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        internal static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = Make(type);
            Player.Send(so, "Awake");
            Player.Send(so, "OnEnable");
            return so;
        }

        internal static ScriptableObject Make(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }
}
