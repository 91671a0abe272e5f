// Stand-in for Unity's UnityEngine.Events (UnityAction delegates, UnityEvent with runtime listeners).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        private List<Delegate> m_Calls = new List<Delegate>();

        protected void Add(Delegate call)
        {
            if (call != null)
                m_Calls.Add(call);
        }

        public void RemoveAllListeners()
        {
            m_Calls.Clear();
        }

        // Listeners added or removed while invoking take effect on the next Invoke, as in Unity.
        protected Delegate[] Calls()
        {
            return m_Calls.ToArray();
        }

        // Instantiate gives the clone its own event: runtime listeners are not copied, as in Unity.
        internal UnityEventBase CloneEvent()
        {
            var clone = (UnityEventBase)MemberwiseClone();
            clone.m_Calls = new List<Delegate>();
            return clone;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in Calls())
                call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Calls())
                call(arg0);
        }
    }
}
