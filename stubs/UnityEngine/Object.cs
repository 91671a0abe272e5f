// Stand-in for Unity's UnityEngine.Object (engine not available here): identity, destroyed == null, Instantiate, Destroy, Find.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
    public class Object
    {
        private static int lastId;
        internal int id = ++lastId;
        internal bool destroyed;
        private string objName = "";

        public virtual string name { get { return objName; } set { objName = value; } }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => id;

        private static bool Alive(Object o) => (object)o != null && !o.destroyed;

        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => Alive(o);

        // Instantiate(original) keeps the original's world place; with a parent it keeps the local one.
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, default, default);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false, default, default);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Cloner.Clone(original, parent, true, position, rotation);

        public static void Destroy(Object obj, float t = 0f)
        {
            if (Alive(obj))
                Player.destroyQueue.Add((obj, Player.time + t));
        }

        public static void DestroyImmediate(Object obj)
        {
            Player.DestroyNow(obj);
        }

        // Marks the whole root object (and so everything under it) to survive scene loads.
        public static void DontDestroyOnLoad(Object target)
        {
            // Unity only keeps root objects and only warns when given an object that has a parent.
            // Here a child marks its root instead, so the whole hierarchy it belongs to survives
            // scene loads.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (Alive(go))
                go.transform.root.gameObject.keepOnLoad = true;
        }

        // Components on active objects of live scenes, oldest first.
        internal static IEnumerable<Component> Live(Type type) =>
            Player.objects.Where(g => !g.destroyed && !g.hidden && g.activeInHierarchy)
                .SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c));

        public static Object FindObjectOfType(Type type) => Live(type).FirstOrDefault();

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static T[] FindObjectsOfType<T>() where T : Object => Live(typeof(T)).Cast<T>().ToArray();
    }
}

namespace UnityStandIn
{
    using System.Collections;
    using System.Reflection;
    using UnityEngine;
    using UnityEngine.Events;
    using Object = UnityEngine.Object;

    // Instantiate: copies the hierarchy and every component's fields; references into the copied hierarchy are
    // pointed at the copies. Awake/OnEnable of an active clone run before Instantiate returns, as in Unity.
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Unity can also instantiate other Objects, such as ScriptableObject assets. Here
            // anything that is neither a GameObject nor a Component throws.
            if (source == null)
                throw new ArgumentException("Only objects and components are instantiated here: " + original);
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            Player.suspend++;
            try
            {
                root = Copy(source, parent, map);
                root.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c)
                        CopyFields(c, pair.Value, map);
                if (parent == null)
                {
                    root.transform.position = source.transform.position;
                    root.transform.rotation = source.transform.rotation;
                }
                if (place)
                {
                    root.transform.position = position;
                    root.transform.rotation = rotation;
                }
            }
            finally
            {
                Player.suspend--;
            }
            SceneBuilder.CopyListeners(map);
            if (root.activeInHierarchy)
                Player.Activate(root);
            return (Object)map[original];
        }

        private static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            map[source] = go;
            map[source.transform] = go.transform;
            if (!source.activeSelf)
                go.SetActive(false);
            if (parent != null)
                go.transform.SetParent(parent, false);
            foreach (Component c in source.components.ToList())
                if (!(c is Transform) && !c.destroyed)
                    map[c] = go.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children.ToList())
                Copy(child.gameObject, go.transform, map);
            return go;
        }

        private static readonly Type[] engineOwned = { typeof(Object), typeof(Component), typeof(MonoBehaviour) };

        // All instance fields (private and inherited too), except the engine's own bookkeeping.
        private static void CopyFields(object source, object copy, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (engineOwned.Contains(t))
                    continue;
                // Unity copies only the fields its serializer keeps (public or [SerializeField],
                // not [NonSerialized]) and leaves the rest of the clone at their defaults. This
                // copies private and non-serialized fields too, so a clone also starts with the
                // original's runtime values.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(source);
                    // Events and collections other than arrays and lists stay the copy's own, as its constructor made them.
                    if (t == typeof(Transform) && (f.Name == nameof(Transform.children) || f.Name == nameof(Transform.parentT))
                        || v is Delegate || v is IEnumerable && !(v is IList) && !(v is string) && !(v is Object))
                        continue;
                    f.SetValue(copy, Remap(v, map, 0));
                }
            }
        }

        private static object Remap(object v, Dictionary<object, object> map, int depth)
        {
            switch (v)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out object m) ? m : o;
                case UnityEventBase e:
                    return e.CloneEvent();
                case Array a:
                    var array = (Array)a.Clone();
                    if (!a.GetType().GetElementType().IsPrimitive)
                        for (int i = 0; i < a.Length; i++)
                            array.SetValue(Remap(a.GetValue(i), map, depth), i);
                    return array;
                case IList list when v.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object item in list)
                        copy.Add(Remap(item, map, depth));
                    return copy;
            }
            // [Serializable] values are copied too, with their references pointed at the copies.
            Type t = v.GetType();
            if (depth > 5 || !Serial.IsSerializableClass(t) || t.IsPrimitive || t.IsEnum)
                return v;
            object clone = t.IsValueType ? v : typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
            for (Type b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType)
                foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(clone, f.GetValue(clone) is Delegate ? null : Remap(f.GetValue(clone), map, depth + 1));
            return clone;
        }
    }
}
