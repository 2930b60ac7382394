// Stand-in for UnityEngine.Events.UnityEvent: a list of listeners; the host adds the ones a scene file would hold.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> listeners = new List<Delegate>();

        public void RemoveAllListeners() => listeners.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);


        public void Invoke()
        {
            foreach (Delegate call in listeners.ToArray()) ((UnityAction)call)();
        }
    }
}
