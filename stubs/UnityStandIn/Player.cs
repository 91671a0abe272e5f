// Stand-in for the Unity player (engine not available here): the frame loop, MonoBehaviour messages, coroutines,
// Invoke timers, the destroy queue, and the typed commands the host and tests drive (Boot, Step, Wait, Tap, Press, Drag, Show, Quit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    public static class Player
    {
        // Called once per frame after LateUpdate with the unscaled frame time (DOTween, EventSystem, Physics2D).
        public static readonly List<Action<float>> FrameHooks = new List<Action<float>>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
        internal static int frame;
        // Above zero while a scene, prefab or clone is being built: Awake and OnEnable wait until it is complete.
        internal static int suspend;
        // A native view over the game, such as a playing reward video: while it is up, no tap, press or drag reaches the game.
        public static string Cover;

        internal static float time => Time.time;

        public static void Boot()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            SceneManager.pending.Clear();
            Resources.assets.Clear();
            SceneBuilder.Reset();
            Pointer.Target = null;
            Pointer.Down = Pointer.Held = Pointer.Up = false;
            SceneManager.Load(SceneBuilder.FirstScene());
        }

        public static void Step(float dt = 0.05f)
        {
            Clock.Advance(dt);
            frame++;
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started && Runs(mb))
                {
                    mb.started = true;
                    if (Send(mb, "Start") is IEnumerator routine)
                        StartCoroutine(mb, routine);
                }
            }
            MonoBehaviour[] live = behaviours.Where(mb => mb.started).ToArray();
            // FixedUpdate runs exactly once per step, before Update, whatever dt is, whereas Unity
            // runs it zero or more times per frame on a fixed timestep.
            Each(live, "FixedUpdate");
            Each(live, "Update");
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && !c.endOfFrame && c.frame != frame && (c.wait == null || c.wait()))
                    c.Resume();
            foreach (var t in invokes.Where(t => t.due <= time).ToList())
            {
                invokes.Remove(t);
                if (!t.owner.destroyed)
                    Send(t.owner, t.method);
            }
            Each(live, "LateUpdate");
            foreach (Action<float> hook in FrameHooks.ToArray())
            {
                try
                {
                    hook(dt);
                }
                catch (Exception e)
                {
                    LogException(e);
                }
            }
            foreach (Coroutine c in coroutines.Where(c => c.endOfFrame && !c.done).ToArray())
                c.Resume();
            foreach (var d in destroyQueue.Where(d => d.due <= time).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
            SceneManager.Tick();
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(mb => mb.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        // Runs frames of the default length until that much (unscaled) time has passed.
        public static void Wait(float seconds)
        {
            for (float t = 0; t < seconds - 0.001f; t += 0.05f)
                Step();
        }

        // Calls a public method of the newest live, active component of that type, as a button set up in the scene would.
        public static string Tap(string componentDotMethod, params string[] args)
        {
            if (Cover != null)
                return Fail(Cover + " covers the screen");
            int dot = componentDotMethod.LastIndexOf('.');
            Type type = dot > 0 ? SceneBuilder.FindType(componentDotMethod.Substring(0, dot), typeof(Component)) : null;
            if (type == null)
                return Fail("No component type for " + componentDotMethod);
            Component target = Object.Live(type).LastOrDefault();
            if (target == null)
                return Fail("No active " + type.Name);
            return Call(target, componentDotMethod.Substring(dot + 1), args ?? new string[0]);
        }

        // Clicks the button on the newest active object of that name (or path ending).
        public static string Press(string name)
        {
            if (Cover != null)
                return Fail(Cover + " covers the screen");
            Button button = Named(name).Where(Shown).Select(g => g.GetComponent<Button>()).LastOrDefault(b => b != null);
            if (button == null)
                return Fail("No active button " + name);
            try
            {
                ((IPointerClickHandler)button).OnPointerClick(null);
                return null;
            }
            catch (Exception e)
            {
                LogException(e);
                return e.Message;
            }
        }

        // Pointer down over FROM for a frame, moving for a few frames, up over TO for a frame.
        public static string Drag(string from, string to)
        {
            if (Cover != null)
                return Fail(Cover + " covers the screen");
            GameObject a = Named(from).LastOrDefault(Shown), b = Named(to).LastOrDefault(Shown);
            if (a == null || b == null)
                return Fail("No active object " + (a == null ? from : to));
            Pointer.Target = a;
            Pointer.Down = true;
            Step();
            Pointer.Down = false;
            Pointer.Held = true;
            Step();
            Pointer.Target = b;
            Step();
            Step();
            Pointer.Held = false;
            Pointer.Up = true;
            Step();
            Pointer.Up = false;
            Pointer.Target = null;
            return null;
        }

        // Every enabled Text with text on an active object, as "path: text", in hierarchy order; what a disabled
        // Canvas or a fully transparent CanvasGroup hides is not on the screen.
        public static List<string> Show()
        {
            var lines = new List<string>();
            foreach (GameObject root in Roots())
                Show(root, lines);
            return lines;
        }

        private static void Show(GameObject g, List<string> lines)
        {
            if (!g.activeSelf || g.components.Any(c => c is Canvas canvas && !canvas.enabled || c is CanvasGroup group && group.enabled && group.alpha <= 0f))
                return;
            foreach (Text t in g.components.OfType<Text>())
                if (t.enabled && !string.IsNullOrEmpty(t.text))
                    lines.Add(PathOf(g) + ": " + t.text.Replace("\r", "").Replace("\n", " | "));
            foreach (Transform child in g.transform.children.ToList())
                Show(child.gameObject, lines);
        }

        public static void Quit()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy)
                    Send(mb, "OnApplicationPause", true);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.awoken && !mb.destroyed)
                    Send(mb, "OnApplicationQuit");
            foreach (GameObject root in Roots().ToList())
                DestroyNow(root);
            PlayerPrefs.Save();
        }

        // Sends a message to every script on the object (disabled ones too), as Unity does for physics messages.
        public static void Send(GameObject go, string method, params object[] args)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (!mb.destroyed)
                    Send(mb, method, args);
        }

        // One line, as Unity's console shows a script exception: type, message and the throwing method.
        public static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            MethodBase at = new StackTrace(e, false).GetFrame(0)?.GetMethod();
            Type type = at?.DeclaringType;
            string method = at?.Name;
            // Iterator and lambda code sits in generated classes named "<Method>...".
            if (type != null && type.Name.StartsWith("<") && type.DeclaringType != null)
            {
                method = type.Name.Length > 2 && type.Name[1] != '>' ? type.Name.Substring(1, type.Name.IndexOf('>') - 1) : method;
                type = type.DeclaringType;
            }
            Debug.LogError(e.GetType().Name + ": " + e.Message + (at == null ? "" : " (at " + type?.Name + "." + method + ")"));
        }

        private static string Fail(string message)
        {
            Debug.LogError(message);
            return message;
        }

        internal static IEnumerable<GameObject> Roots() =>
            objects.Where(g => !g.destroyed && !g.hidden && g.transform.parentT == null);

        internal static string PathOf(GameObject g) =>
            g.transform.parentT == null ? g.name : PathOf(g.transform.parentT.gameObject) + "/" + g.name;

        private static IEnumerable<GameObject> Named(string name) =>
            objects.Where(g => !g.destroyed && g.activeInHierarchy && (g.name == name || name.Contains('/') && ("/" + PathOf(g)).EndsWith("/" + name)));

        // Not under a disabled Canvas (which hides and blocks what is under it).
        private static bool Shown(GameObject g)
        {
            for (Transform t = g.transform; t != null; t = t.parentT)
                if (t.gameObject.components.Any(c => c is Canvas canvas && !canvas.enabled))
                    return false;
            return true;
        }

        private static bool Runs(MonoBehaviour mb) => mb.awoken && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

        private static void Each(MonoBehaviour[] live, string message)
        {
            foreach (MonoBehaviour mb in live)
                if (Runs(mb) && Method(mb.GetType(), message) != null)
                    Send(mb, message);
        }

        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // A message method of any access level, on the type or its bases (not the engine's own).
        private static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name);
                methods[(type, name)] = m;
            }
            return m;
        }

        internal static object Send(object target, string message, params object[] args)
        {
            MethodInfo m = Method(target.GetType(), message);
            if (m == null)
                return null;
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (Exception e)
            {
                LogException(e);
                return null;
            }
        }

        // Calls a public method; string arguments are converted to its parameter types ("@Name" = that object,
        // looked for in context's hierarchy first, then among active objects).
        internal static string Call(object target, string method, object[] args, GameObject context = null)
        {
            // Parameters left out take their default values.
            MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .Where(x => x.Name == method && x.GetParameters().Length >= args.Length && x.GetParameters().Skip(args.Length).All(p => p.IsOptional))
                .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            if (m == null)
                return Fail("No method " + target.GetType().Name + "." + method + " with " + args.Length + " argument(s)");
            try
            {
                object[] values = m.GetParameters().Select((p, i) => i < args.Length ? Arg(args[i], p.ParameterType, context) : p.DefaultValue).ToArray();
                m.Invoke(target, values);
                return null;
            }
            catch (Exception e)
            {
                LogException(e);
                return (e.InnerException ?? e).Message;
            }
        }

        private static object Arg(object value, Type type, GameObject context)
        {
            if (!(value is string s) || type == typeof(string) || type == typeof(object))
                return value;
            if (type.IsEnum)
                return Enum.Parse(type, s, true);
            if (typeof(Object).IsAssignableFrom(type))
            {
                string name = s.TrimStart('@');
                GameObject go = context?.transform.root.gameObject.Tree(true).FirstOrDefault(g => g.name == name) ?? Named(name).LastOrDefault();
                return SceneBuilder.Cast(go, type);
            }
            return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (nowActive)
                Activate(go);
            else
                foreach (GameObject g in go.Tree(true).ToList())
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                        Disable(mb, true);
        }

        // Awake (once) and OnEnable for the scripts of an object that became active in the hierarchy.
        internal static void Activate(GameObject go)
        {
            if (suspend > 0)
                return;
            foreach (GameObject g in go.Tree(false).ToList())
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                    Awaken(mb);
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            if (suspend > 0 || mb.destroyed || !mb.gameObject.activeInHierarchy)
                return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.enableSent && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enableSent = true;
                Send(mb, "OnEnable");
            }
        }

        private static void Disable(MonoBehaviour mb, bool stopCoroutines)
        {
            if (mb.enableSent)
            {
                mb.enableSent = false;
                Send(mb, "OnDisable");
            }
            if (stopCoroutines)
                mb.StopAllCoroutines();
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.enabled)
                Awaken(mb);
            else
                Disable(mb, false);
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = go.Tree(true).ToList();
                List<MonoBehaviour> scripts = tree.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
                scripts.ForEach(mb => Disable(mb, true));
                scripts.Where(mb => mb.awoken).ToList().ForEach(mb => Send(mb, "OnDestroy"));
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                }
                go.transform.parentT?.children.Remove(go.transform);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Disable(mb, true);
                    if (mb.awoken)
                        Send(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            c.Resume();
            return c;
        }
    }
}
