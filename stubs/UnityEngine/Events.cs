// Stand-in for the engine's UnityEvent types; not the engine itself.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        // Runtime listeners, as the engine's AddListener makes them, are not serialized, so a clone starts without them.
        [NonSerialized]
        List<Delegate> m_Calls = new List<Delegate>();

        List<Delegate> Calls
        {
            get { return m_Calls ?? (m_Calls = new List<Delegate>()); }
        }

        public int ListenerCount
        {
            get { return Calls.Count; }
        }

        public void RemoveAllListeners()
        {
            Calls.Clear();
        }

        internal void AddCall(Delegate call)
        {
            if (call != null)
            {
                Calls.Add(call);
            }
        }

        // Removes one registration that equals the given delegate (same target and method).
        internal void RemoveCall(Delegate call)
        {
            if (call != null)
            {
                Calls.Remove(call);
            }
        }

        // Listeners added or removed while invoking take effect on the next Invoke.
        internal Delegate[] Snapshot()
        {
            return Calls.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public UnityEvent()
        {
        }

        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        public void Invoke()
        {
            foreach (Delegate call in Snapshot())
            {
                ((UnityAction)call)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public UnityEvent()
        {
        }

        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in Snapshot())
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }
}
