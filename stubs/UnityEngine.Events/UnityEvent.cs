// Stand-in for UnityEngine.Events (UnityEvent, UnityEvent<T0>, UnityAction delegates) from the
// Unity engine, which is not available here. Persistent listeners (what a scene file wires) are kept
// apart from runtime listeners: RemoveListener/RemoveAllListeners touch only the runtime ones, and a
// clone made by Instantiate keeps the persistent ones only.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase {
        // Wired as a scene would (the host's scene builder): survive RemoveAllListeners and cloning.
        List<Delegate> persistentCalls = new();
        [NonSerialized] List<Delegate> runtimeCalls = new();

        List<Delegate> Persistent => persistentCalls ??= new List<Delegate>();
        List<Delegate> Runtime => runtimeCalls ??= new List<Delegate>();

        protected void AddCall(Delegate call) {
            if (call != null) Runtime.Add(call);
        }

        protected void RemoveCall(Delegate call) => Runtime.RemoveAll(d => d.Equals(call));

        protected void AddPersistentCall(Delegate call) {
            if (call != null) Persistent.Add(call);
        }

        public void RemoveAllListeners() => Runtime.Clear();

        public int GetPersistentEventCount() => Persistent.Count;

        // Listeners added or removed while invoking take effect from the next Invoke.
        protected List<Delegate> Calls() {
            var calls = new List<Delegate>(Persistent);
            calls.AddRange(Runtime);
            return calls;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase {
        public void AddListener(UnityAction call) => AddCall(call);
        public void RemoveListener(UnityAction call) => RemoveCall(call);
        /// <summary>Stand-in only: a listener wired as the scene file would (kept by RemoveAllListeners and clones).</summary>
        public void AddPersistentListener(UnityAction call) => AddPersistentCall(call);
        public void Invoke() {
            foreach (var call in Calls()) ((UnityAction)call)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase {
        public void AddListener(UnityAction<T0> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);
        /// <summary>Stand-in only: a listener wired as the scene file would (kept by RemoveAllListeners and clones).</summary>
        public void AddPersistentListener(UnityAction<T0> call) => AddPersistentCall(call);
        public void Invoke(T0 arg0) {
            foreach (var call in Calls()) ((UnityAction<T0>)call)(arg0);
        }
    }
}
