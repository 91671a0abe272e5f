// Stand-in for Unity's rendering and animation components: nothing is drawn; the Animator keeps its parameters and runs its clips' events.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;

        public void SetPosition(int index, Vector3 position)
        {
        }
    }

    public class ParticleSystem : Component
    {
        public EmissionModule emission => new EmissionModule();

        public void Play() { }
        public void Stop() { }

        public struct Burst
        {
            public Burst(float time, float count, int cycleCount, float repeatInterval)
            {
            }
        }

        // A view of the system's emission settings, as in Unity.
        public struct EmissionModule
        {
            public void SetBurst(int index, Burst burst)
            {
            }
        }
    }

    public struct AnimatorStateInfo
    {
        internal int nameHash;

        public bool IsName(string name) => Animator.StringToHash(name) == nameHash;
    }

    // Keeps parameters and the state last played; there is no controller here to run transitions. The
    // animation events of its clips are given as data (events): each calls a method on the object's scripts
    // some seconds after the trigger or bool parameter that starts its clip is set ("" = the default state,
    // entered whenever the animator becomes active).
    public class Animator : Behaviour
    {
        [Serializable]
        public class ClipEvent
        {
            public string parameter = "";
            public float time;
            public string functionName;
        }

        public ClipEvent[] events = new ClipEvent[0];
        public float speed { get; set; } = 1f;

        private readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        private readonly List<(float due, string function)> pending = new List<(float, string)>();
        private int stateHash;
        private static HashSet<Animator> playing = new HashSet<Animator>();

        // CRC-32 of the name, as Unity hashes state and parameter names.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }

        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);

        public void SetBool(int id, bool value)
        {
            bool was = parameters.TryGetValue(id, out object old) && (bool)old;
            parameters[id] = value;
            if (value && !was)
                Begin(id);
        }

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));

        public void SetTrigger(int id)
        {
            parameters[id] = true;
            Begin(id);
        }

        public void Play(int stateNameHash, int layer, float normalizedTime) => stateHash = stateNameHash;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { nameHash = stateHash };

        // An inactive animator plays nothing.
        private void Begin(int id)
        {
            if (!enabled || !gameObject.activeInHierarchy)
                return;
            foreach (ClipEvent e in events)
                if (StringToHash(e.parameter ?? "") == id && speed > 0)
                    pending.Add((Time.time + e.time / speed, e.functionName));
        }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register()
        {
            UnityStandIn.Player.FrameHooks.Add(Tick);
        }

        // Once per frame: newly active animators enter their default state, stopped ones drop their events
        // and parameters, due events are called.
        private static void Tick(float dt)
        {
            var now = new HashSet<Animator>();
            foreach (Animator a in FindObjectsOfType<Animator>())
                if (a.enabled)
                    now.Add(a);
            foreach (Animator a in playing)
            {
                if (now.Contains(a)) continue;
                a.pending.Clear();
                a.parameters.Clear();
            }
            foreach (Animator a in now)
                if (!playing.Contains(a))
                    a.Begin(StringToHash(""));
            playing = now;
            foreach (Animator a in now)
            {
                foreach (var p in a.pending.FindAll(p => p.due <= Time.time))
                {
                    a.pending.Remove(p);
                    if (a != null && a.gameObject.activeInHierarchy)
                        UnityStandIn.Player.Send(a.gameObject, p.function);
                }
            }
        }
    }

    public class Animation : Behaviour
    {
        public void Play() { }
        public void Stop() { }
    }
}

namespace UnityEngine.Tilemaps
{
    public class TilemapRenderer : Renderer
    {
    }
}
