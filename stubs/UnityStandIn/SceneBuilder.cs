// Stand-in for the Unity scenes, prefabs and popups (engine not available here): builds them from Resources/Scenes.json
// ("scenes", "prefabs", "popups"), sets the listed values and fills the serialized references the list leaves empty.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    public static class SceneBuilder
    {
        private static readonly string[] stubNamespaces =
            { "UnityEngine", "UnityStandIn", "DG", "Doozy", "Spine", "Coffee", "MoreMountains", "Keiwando", "FancyScrollView", "I2" };

        private static JsonObject data;
        private static GameObject park;
        private static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        private static Dictionary<string, string> declaredAssets;
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        // Persistent listeners the scene list sets up ("onClick", "events"), kept per component so clones get them too.
        private static readonly ConditionalWeakTable<Component, List<(string, string[])>> listeners = new ConditionalWeakTable<Component, List<(string, string[])>>();

        public static string ResourceDir => Path.Combine(AppContext.BaseDirectory, "Resources");

        private static JsonObject Data => data ?? (data = Parse(File.ReadAllText(Path.Combine(ResourceDir, "Scenes.json"))).AsObject());

        internal static JsonNode Parse(string json) =>
            JsonNode.Parse(json, null, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });

        // Prefab templates are parked under this inactive object, outside every scene.
        private static GameObject Park
        {
            get
            {
                if (park == null)
                {
                    park = new GameObject("(prefabs)") { hidden = true, keepOnLoad = true };
                    park.SetActive(false);
                }
                return park;
            }
        }

        internal static void Reset()
        {
            templates.Clear();
            park = null;
        }

        internal static bool HasScene(string name) => Data["scenes"]?[name] != null;

        internal static string[] SceneNames() => Data["scenes"].AsObject().Select(s => s.Key).ToArray();

        // The scene whose objects hold the SplashScene script, else the first one listed.
        internal static string FirstScene()
        {
            JsonObject scenes = Data["scenes"].AsObject();
            return scenes.FirstOrDefault(s => Holds(s.Value, "SplashScene")).Key ?? scenes.First().Key;
        }

        private static bool Holds(JsonNode n, string component) =>
            n is JsonArray a ? a.Any(x => Holds(x, component))
            : n is JsonObject o && ((o["components"]?.AsArray().Any(c => (string)c == component) ?? false) || Holds(o["children"], component));

        internal static void BuildScene(string name)
        {
            foreach (GameObject root in new Build().Run(Data["scenes"][name].AsArray().Select(n => n.AsObject()), null, null))
                if (root.activeInHierarchy)
                    Player.Activate(root);
        }

        // The prefab's template: built once, kept inactive; Instantiate clones it.
        public static GameObject BuildPrefab(string name)
        {
            if (name == null)
                return null;
            if (templates.TryGetValue(name, out GameObject go) && go != null)
                return go;
            JsonNode json = Data["prefabs"]?[name];
            if (json == null)
                return null;
            return new Build().Run(new[] { json.AsObject() }, Park.transform, g => templates[name] = g)[0];
        }

        // A new, awake instance of the popup, or null if the list has none of that name.
        public static GameObject BuildPopup(string name)
        {
            JsonNode json = Data["popups"]?[name];
            if (json == null)
                return null;
            GameObject go = new Build().Run(new[] { json.AsObject() }, null, null)[0];
            if (go.activeInHierarchy)
                Player.Activate(go);
            return go;
        }

        // A type by simple or full name: exact full name first, then not nested, then the game's own over stand-ins.
        internal static Type FindType(string name, Type baseType)
        {
            string key = name + "|" + baseType;
            if (!types.TryGetValue(key, out Type type))
            {
                type = typeof(SceneBuilder).Assembly.GetTypes()
                    .Where(t => (t.FullName == name || t.Name == name) && !t.IsGenericTypeDefinition && (baseType == null || baseType.IsAssignableFrom(t)))
                    .OrderBy(t => t.FullName == name ? 0 : 1).ThenBy(t => t.IsNested ? 1 : 0).ThenBy(t => IsOwn(t) ? 0 : 1)
                    .FirstOrDefault();
                types[key] = type;
            }
            return type;
        }

        internal static bool IsOwn(Type t) => !stubNamespaces.Any(p => t.Namespace == p || (t.Namespace ?? "").StartsWith(p + "."));

        // The object (or its component of type t) that a reference of type t means.
        public static object Cast(GameObject go, Type t)
        {
            if (go == null)
                return null;
            if (t.IsInstanceOfType(go))
                return go;
            return typeof(Component).IsAssignableFrom(t) || t.IsInterface ? go.GetComponent(t) : null;
        }

        // "prefab:X" / "X" for a GameObject or component = the prefab; "asset:X" / "X" for a ScriptableObject = the asset;
        // any other asset type (Sprite, AudioClip, ...) = a blank one of that name.
        internal static object AssetRef(string s, Type t)
        {
            string name = s.StartsWith("prefab:") ? s.Substring(7) : s.StartsWith("asset:") ? s.Substring(6) : s;
            object found;
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
                found = Cast(BuildPrefab(name), t);
            else if (typeof(ScriptableObject).IsAssignableFrom(t))
                found = Resources.LoadAsset(name, t);
            else
                return Blank(t, name);
            if (found == null)
                Debug.LogError("No " + t.Name + " '" + name + "' for a reference");
            return found;
        }

        private static Object Blank(Type t, string name)
        {
            if (t.IsAbstract || t == typeof(Object))
                return null;
            var o = (Object)Activator.CreateInstance(t, true);
            o.name = name;
            return o;
        }

        // The asset of that ScriptableObject type: a Resources JSON file whose "$type" names it, or named after it.
        private static ScriptableObject AssetOfType(Type t)
        {
            if (declaredAssets == null)
            {
                declaredAssets = new Dictionary<string, string>();
                foreach (string file in Directory.GetFiles(ResourceDir, "*.json", SearchOption.AllDirectories))
                {
                    if (Path.GetFileName(file) == "Scenes.json")
                        continue;
                    string declared = Parse(File.ReadAllText(file)) is JsonObject o && o["$type"] != null ? (string)o["$type"] : null;
                    if (declared != null && !declaredAssets.ContainsKey(declared))
                        declaredAssets[declared] = Path.ChangeExtension(Path.GetRelativePath(ResourceDir, file), null).Replace('\\', '/');
                }
            }
            string path = declaredAssets.TryGetValue(t.Name, out string p) ? p : File.Exists(Path.Combine(ResourceDir, t.Name + ".json")) ? t.Name : null;
            return path == null ? null : Resources.LoadAsset(path, t);
        }

        // A persistent listener: when the event on owner fires, "Component.Method[:arg]" runs on the nearest such
        // component (owner's object, its parents, then the scene); without an arg the event's own arguments are passed.
        internal static void AddListeners(Component owner, string member, string[] calls)
        {
            listeners.GetOrCreateValue(owner).Add((member, calls));
            object ev = owner;
            foreach (string part in member.Split('.'))
                ev = ev == null ? null : Get(ev, part);
            // Scene-list calls are added through AddListener, so they count as runtime listeners,
            // whereas Unity keeps persistent listeners separate and RemoveAllListeners does not
            // remove them there.
            MethodInfo add = (ev as UnityEventBase)?.GetType().GetMethod("AddListener");
            if (add == null)
            {
                Debug.LogError("No event " + member + " on " + owner.name);
                return;
            }
            Type action = add.GetParameters()[0].ParameterType;
            foreach (string call in calls)
            {
                Action<object[]> run = args => Run(owner, call, args);
                Delegate listener = action.IsGenericType
                    ? (Delegate)typeof(SceneBuilder).GetMethod("Listener" + action.GetGenericArguments().Length, BindingFlags.NonPublic | BindingFlags.Static)
                        .MakeGenericMethod(action.GetGenericArguments()).Invoke(null, new object[] { run })
                    : new UnityAction(() => run(new object[0]));
                add.Invoke(ev, new object[] { listener });
            }
        }

        // A field or property of any access level, on the type or its bases.
        private static object Get(object target, string member)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                PropertyInfo p = t.GetProperty(member, Members);
                FieldInfo f = t.GetField(member, Members);
                if (p != null || f != null)
                    return p != null ? p.GetValue(target) : f.GetValue(target);
            }
            return null;
        }

        // "Component.member.path": the component (or "GameObject") named by the longest matching prefix, and the path.
        private static (object target, string path) Split(GameObject go, string key)
        {
            for (int dot = key.LastIndexOf('.'); dot > 0; dot = key.LastIndexOf('.', dot - 1))
            {
                string name = key.Substring(0, dot);
                object target = name == "GameObject" ? go : (object)go.components.FirstOrDefault(c => Named(c.GetType(), name));
                if (target != null)
                    return (target, key.Substring(dot + 1));
            }
            return (null, key);
        }

        private static bool Named(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
                if (t.Name == name || t.FullName == name)
                    return true;
            return false;
        }

        private static UnityAction<A> Listener1<A>(Action<object[]> run) => a => run(new object[] { a });

        // After Instantiate: the clones' events get the persistent listeners of the originals.
        internal static void CopyListeners(Dictionary<object, object> map)
        {
            foreach (var pair in map)
                if (pair.Key is Component c && listeners.TryGetValue(c, out var list))
                    foreach (var (member, calls) in list)
                        AddListeners((Component)pair.Value, member, calls);
        }

        private static void Run(Component owner, string call, object[] eventArgs)
        {
            int colon = call.IndexOf(':');
            object[] args = colon < 0 ? eventArgs : new object[] { call.Substring(colon + 1) };
            string target = colon < 0 ? call : call.Substring(0, colon);
            int dot = target.LastIndexOf('.');
            Type type = dot > 0 ? FindType(target.Substring(0, dot), typeof(Component)) : null;
            Component c = null;
            for (Transform t = owner.transform; t != null && c == null && type != null; t = t.parent)
                c = t.GetComponent(type);
            c = c ?? (type == null ? null : Object.Live(type).LastOrDefault());
            if (c == null)
                Debug.LogError("No component for " + call + " of " + owner.name);
            else
            {
                // A method without parameters ignores the event's own arguments.
                string method = target.Substring(dot + 1);
                if (colon < 0 && !c.GetType().GetMethods().Any(m => m.Name == method && m.GetParameters().Length >= args.Length && args.Length > 0))
                    args = new object[0];
                Player.Call(c, method, args, owner.gameObject);
            }
        }

        private sealed class Build
        {
            private readonly List<GameObject> made = new List<GameObject>();
            private readonly List<GameObject> roots = new List<GameObject>();
            private readonly List<(GameObject go, JsonObject json)> specs = new List<(GameObject, JsonObject)>();

            // Builds every object first, then sets values and fills references; Awake waits for the caller.
            internal List<GameObject> Run(IEnumerable<JsonObject> objs, Transform parent, Action<GameObject> onRoot)
            {
                Player.suspend++;
                try
                {
                    foreach (JsonObject o in objs)
                    {
                        GameObject root = Make(o, parent);
                        roots.Add(root);
                        onRoot?.Invoke(root);
                    }
                    foreach (var (go, json) in specs)
                    {
                        Set(go, json["set"] as JsonObject);
                        if (json["onClick"] is JsonNode click)
                            Listen(go, "Button.onClick", click);
                        foreach (var (key, calls) in json["events"]?.AsObject() ?? new JsonObject())
                            Listen(go, key, calls);
                    }
                    Fill();
                }
                finally
                {
                    Player.suspend--;
                }
                return roots;
            }

            private GameObject Make(JsonObject o, Transform parent)
            {
                var go = new GameObject((string)o["name"] ?? "GameObject");
                made.Add(go);
                specs.Add((go, o));
                if (parent != null)
                    go.transform.SetParent(parent, false);
                if (o["active"] != null && !(bool)o["active"])
                    go.SetActive(false);
                if (o["tag"] != null)
                    go.tag = (string)o["tag"];
                if (o["layer"] is JsonNode layer)
                    go.layer = layer.GetValueKind() == JsonValueKind.Number ? (int)layer : LayerMask.NameToLayer((string)layer);
                foreach (JsonNode c in o["components"]?.AsArray() ?? new JsonArray())
                {
                    Type t = FindType((string)c, typeof(Component));
                    if (t == null)
                        Debug.LogError("Unknown component " + c + " on " + go.name);
                    else if (go.components.All(x => x.GetType() != t))
                        go.AddComponent(t);
                }
                foreach (JsonNode child in o["children"]?.AsArray() ?? new JsonArray())
                    Make(child.AsObject(), go.transform);
                return go;
            }

            private void Set(GameObject go, JsonObject set)
            {
                foreach (var (key, value) in set ?? new JsonObject())
                {
                    var (target, path) = Split(go, key);
                    int dot = path.LastIndexOf('.');
                    foreach (string part in dot > 0 ? path.Substring(0, dot).Split('.') : new string[0])
                        target = target == null ? null : Get(target, part);
                    try
                    {
                        if (target == null || !Assign(target, path.Substring(dot + 1), value))
                            Debug.LogError("Cannot set " + key + " on " + go.name);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("Cannot set " + key + " on " + go.name + ": " + e.Message);
                    }
                }
            }

            private bool Assign(object target, string member, JsonNode value)
            {
                for (Type t = target.GetType(); t != null; t = t.BaseType)
                {
                    FieldInfo f = t.GetField(member, Members);
                    // A JSON object sets the members it names in a nested object that is already there.
                    if (f != null && value is JsonObject json && !f.FieldType.IsValueType && !(f.GetValue(target) is Object)
                        && f.GetValue(target) is object current)
                    {
                        Serial.Populate(current, json, Ref);
                        return true;
                    }
                    if (f != null)
                    {
                        f.SetValue(target, Serial.Convert(value, f.FieldType, Ref));
                        return true;
                    }
                    PropertyInfo p = t.GetProperty(member, Members);
                    if (p != null && p.CanWrite)
                    {
                        p.SetValue(target, Serial.Convert(value, p.PropertyType, Ref));
                        return true;
                    }
                }
                return false;
            }

            private object Ref(string s, Type t) => s.StartsWith("@") ? Cast(Find(s.Substring(1)), t) : AssetRef(s, t);

            // "/A/B" from a root of this build (then of the scene); "name" or "A/B" anywhere, this build first.
            private GameObject Find(string path)
            {
                string[] parts = path.Trim('/').Split('/');
                IEnumerable<GameObject> starts = path.StartsWith("/") ? roots.Concat(Player.Roots()) : made.Concat(Player.objects.Where(Live));
                foreach (GameObject start in starts.Where(g => g.name == parts[0]))
                {
                    GameObject g = Descend(start, parts, 1);
                    if (g != null)
                        return g;
                }
                Debug.LogError("No object @" + path);
                return null;
            }

            private static GameObject Descend(GameObject g, string[] parts, int i)
            {
                if (i == parts.Length)
                    return g;
                foreach (Transform child in g.transform.children)
                    if (child.name == parts[i] && Descend(child.gameObject, parts, i + 1) is GameObject found)
                        return found;
                return null;
            }

            private static bool Live(GameObject g) => !g.destroyed && !g.transform.root.gameObject.hidden;

            // "Component.event": one call or a list of them.
            private static void Listen(GameObject go, string key, JsonNode calls)
            {
                var (owner, path) = Split(go, key);
                if (!(owner is Component component))
                    Debug.LogError("No component for " + key + " on " + go.name);
                else
                    AddListeners(component, path, calls is JsonArray a ? a.Select(x => (string)x).ToArray() : new[] { (string)calls });
            }

            // Serialized fields left empty get what the scene would have held: an existing component of the game's
            // own type, else a new child object named after the field; blank assets; empty strings, arrays and lists.
            private void Fill()
            {
                var queue = new Queue<(Component c, int depth)>(made.SelectMany(g => g.components).Select(c => (c, 0)));
                while (queue.Count > 0)
                {
                    var (c, depth) = queue.Dequeue();
                    foreach (FieldInfo f in Serial.Fields(c.GetType()).Where(f => f.GetValue(c) == null))
                    {
                        Type ft = f.FieldType;
                        object value = null;
                        // In Unity an unassigned reference to an asset, a GameObject or a
                        // component stays null, but here every such field gets an object: the
                        // ScriptableObject asset found for its type or a new instance, an existing
                        // or newly made component or GameObject, or a blank instance of any other
                        // asset type.
                        if (ft == typeof(string))
                            value = "";
                        else if (Serial.ElementOf(ft) != null)
                            value = Serial.Convert(new JsonArray(), ft, null);
                        else if (typeof(ScriptableObject).IsAssignableFrom(ft))
                            value = AssetOfType(ft) ?? (ft.IsAbstract ? null : ScriptableObject.CreateInstance(ft));
                        else if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
                        {
                            // The reused component may sit on any live object in the scene, not
                            // only on one from this build, which a Unity scene reference would not
                            // do unless it had been assigned.
                            if (IsOwn(ft))
                                value = made.Concat(Player.objects.Where(Live)).SelectMany(g => g.components).FirstOrDefault(x => ft.IsInstanceOfType(x) && !x.destroyed);
                            if (value == null && !ft.IsAbstract && depth < 3)
                            {
                                var child = new GameObject(f.Name);
                                made.Add(child);
                                child.transform.SetParent(c.transform, false);
                                if (ft != typeof(GameObject))
                                    child.AddComponent(ft);
                                foreach (Component added in child.components)
                                    queue.Enqueue((added, depth + 1));
                                value = Cast(child, ft);
                            }
                        }
                        else if (typeof(Object).IsAssignableFrom(ft))
                            value = Blank(ft, f.Name);
                        else if (Serial.IsSerializableClass(ft) && !ft.IsValueType)
                            value = Serial.New(ft);
                        if (value != null)
                            f.SetValue(c, value);
                    }
                }
            }
        }
    }
}
