// Stand-in for Unity's UnityEngine.Events (UnityAction delegates and UnityEvent) (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    // Listeners run on the calling thread, as in Unity; the list is copied before each call so a listener may
    // add or remove listeners.
    [Serializable]
    public abstract class UnityEventBase
    {
        private List<Delegate> _calls = new List<Delegate>();

        protected void AddCall(Delegate call)
        {
            if (call == null)
            {
                return;
            }
            lock (_calls)
            {
                _calls.Add(call);
            }
        }

        protected void RemoveCall(Delegate call)
        {
            lock (_calls)
            {
                // Only the first matching entry is removed, so a listener added twice stays once;
                // Unity's RemoveListener drops every match.
                int i = _calls.FindIndex(c => c.Equals(call));
                if (i >= 0)
                {
                    _calls.RemoveAt(i);
                }
            }
        }

        public void RemoveAllListeners()
        {
            lock (_calls)
            {
                _calls.Clear();
            }
        }

        /// <summary>
        /// Always 0 here, as this stub keeps no persistent (Inspector-set) listeners; Unity returns
        /// how many the event has serialized.
        /// </summary>
        public int GetPersistentEventCount() => 0;

        internal int ListenerCount
        {
            get
            {
                lock (_calls)
                {
                    return _calls.Count;
                }
            }
        }

        protected void InvokeCalls(Action<Delegate> invoke)
        {
            Delegate[] calls;
            lock (_calls)
            {
                calls = _calls.ToArray();
            }
            foreach (Delegate call in calls)
            {
                invoke(call);
            }
        }

        // Used by Instantiate: the copy gets the same listeners, with those bound to a copied object re-bound.
        internal UnityEventBase CloneWith(Func<Delegate, Delegate> map)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy._calls = new List<Delegate>();
            lock (_calls)
            {
                foreach (Delegate d in _calls)
                {
                    copy._calls.Add(map(d));
                }
            }
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        public void RemoveListener(UnityAction call) => RemoveCall(call);
        public void Invoke() => InvokeCalls(c => ((UnityAction)c)());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);
        public void Invoke(T0 arg0) => InvokeCalls(c => ((UnityAction<T0>)c)(arg0));
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0, T1> call) => RemoveCall(call);
        public void Invoke(T0 arg0, T1 arg1) => InvokeCalls(c => ((UnityAction<T0, T1>)c)(arg0, arg1));
    }
}
