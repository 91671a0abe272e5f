// Stand-in for Unity's UnityEngine.Component (engine not available here): a part of a GameObject.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        // The object AddComponent is building for; components are only made by GameObject.
        [ThreadStatic] internal static GameObject constructing;

        public Component()
        {
            gameObject = constructing;
        }

        public GameObject gameObject { get; }

        public Transform transform => gameObject.transform;

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public Component GetComponent(Type type) => gameObject.GetComponent(type);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }
}
