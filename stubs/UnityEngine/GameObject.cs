// Stand-in for Unity's UnityEngine.GameObject (engine not available here): components, active state, tags, layer.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad, hidden;
        private bool active = true;

        /// <summary>
        /// Unity gives a new GameObject a plain Transform; here it is always a RectTransform.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            // Every object carries a RectTransform, so UI code may always treat its transform as one.
            transform = (Transform)Attach(typeof(RectTransform));
            Player.objects.Add(this);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject => this;

        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Any int is stored here; Unity rejects a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf => active;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentT)
                    if (!t.gameObject.active)
                        return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value || destroyed)
                return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
                Player.ActiveChanged(this, !was);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        private Component Attach(Type type)
        {
            GameObject previous = Component.constructing;
            Component.constructing = this;
            try
            {
                var c = (Component)Activator.CreateInstance(type, true);
                components.Add(c);
                return c;
            }
            finally
            {
                Component.constructing = previous;
            }
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && GetComponent(r.m_Type0) == null)
                    AddComponent(r.m_Type0);
            if (typeof(Transform).IsAssignableFrom(type))
                return transform;
            Component c = Attach(type);
            if (c is MonoBehaviour mb)
            {
                Player.behaviours.Add(mb);
                if (activeInHierarchy)
                    Player.Awaken(mb);
            }
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        // Depth first, this object first; objects inactive in the hierarchy count only with includeInactive.
        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                yield break;
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                foreach (GameObject g in child.gameObject.Tree(includeInactive))
                    yield return g;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) =>
            Tree(includeInactive).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Tree(includeInactive).SelectMany(g => g.components).OfType<T>().ToArray();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentT)
            {
                T c = t.gameObject.activeInHierarchy ? t.gameObject.GetComponent<T>() : default;
                if (c != null)
                    return c;
            }
            return default;
        }

        /// <summary>
        /// Any string matches as a tag here; Unity throws a UnityException for a tag not defined in
        /// the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Player.objects.FirstOrDefault(g => !g.destroyed && g.tag == tag && g.activeInHierarchy);
    }
}
