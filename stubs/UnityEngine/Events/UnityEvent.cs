// Stand-in for Unity's UnityEvent (not Unity's code): the calls set in the data (a target object and the name of its
// method without arguments), then the runtime listeners, called in order; clones keep the data's calls only.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class PersistentCall
    {
        [SerializeField]
        Object m_Target;

        [SerializeField]
        string m_MethodName;

        internal void Invoke()
        {
            // Only a method without arguments is found by name, where Unity's persistent calls can
            // also pass a set argument.
            if (m_Target)
                m_Target.GetType().GetMethod(m_MethodName, Type.EmptyTypes).Invoke(m_Target, null);
        }
    }

    [Serializable]
    public class UnityEvent
    {
        [SerializeField]
        List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        [NonSerialized]
        List<UnityAction> calls;

        List<UnityAction> Calls
        {
            get { return calls ?? (calls = new List<UnityAction>()); }
        }

        public void AddListener(UnityAction call)
        {
            Calls.Add(call);
        }

        public void RemoveAllListeners()
        {
            Calls.Clear();
        }

        public void Invoke()
        {
            foreach (var call in m_PersistentCalls.ToArray())
                call.Invoke();
            foreach (var call in Calls.ToArray())
                call();
        }
    }
}
