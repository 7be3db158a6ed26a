// Stand-in for the Unity engine's player loop: lifecycle messages in the engine's order, simulated
// time, delayed destruction, timers for Awaitable, and a synchronization context that runs every
// continuation inside the loop (Unity is not available here). The host and tests drive it through Engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine {
    public static class Time {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class Engine {
        /// <summary>
        /// Every frame advances time by exactly this step, whereas Unity's deltaTime follows how
        /// long each real frame takes.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        static readonly List<GameObject> objects = new();
        static readonly List<Component> live = new();
        static readonly List<Component> pendingStart = new();
        static readonly List<(Object obj, float due)> pendingDestroy = new();
        static readonly List<(float due, bool scaled, Action action)> timers = new();
        static List<Action> nextFrame = new(), endOfFrame = new();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new();
        static readonly LoopContext context = new();
        /// <summary>Set once Application.Quit has run; the host stops its loop.</summary>
        public static bool QuitRequested { get; private set; }
        /// <summary>Exceptions the loop caught and logged, as the engine does, so tests can see them.</summary>
        public static readonly List<Exception> Exceptions = new();

        internal static void Register(GameObject go) => objects.Add(go);
        public static IEnumerable<GameObject> AllGameObjects() => objects.Where(o => !o.destroyed).ToList();
        public static IEnumerable<GameObject> RootGameObjects() => AllGameObjects().Where(o => o.transform.parent == null);

        static MethodInfo Message(Type type, string name) {
            if (messages.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(Object); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return messages[(type, name)] = m;
        }

        internal static void Send(Object target, string name) {
            var m = Message(target.GetType(), name);
            if (m == null) return;
            try {
                m.Invoke(target, null);
            } catch (TargetInvocationException e) {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Run(Action action) {
            try { action(); } catch (Exception e) { Debug.LogException(e); }
        }

        internal static void ComponentAdded(Component c) {
            if (c.gameObject.activeInHierarchy) Activate(c);
        }

        static void Activate(Component c) {
            if (c.destroyed) return;
            if (!c.awoken) {
                c.awoken = true;
                live.Add(c);
                Send(c, "Awake");
            }
            if (!c.destroyed && c.IsEnabled && !c.enabledCalled && c.gameObject.activeInHierarchy) {
                c.enabledCalled = true;
                Send(c, "OnEnable");
                if (!c.started && !c.startPending) {
                    c.startPending = true;
                    pendingStart.Add(c);
                }
            }
        }

        static void Deactivate(Component c) {
            if (!c.enabledCalled) return;
            c.enabledCalled = false;
            Send(c, "OnDisable");
        }

        internal static void HierarchyActiveChanged(GameObject go, bool nowActive) {
            foreach (var c in go.components.ToList()) {
                if (nowActive) Activate(c); else Deactivate(c);
            }
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) HierarchyActiveChanged(child.gameObject, nowActive);
        }

        internal static void EnabledChanged(Behaviour b) {
            if (b.gameObject == null || !b.gameObject.activeInHierarchy) return;
            if (b.enabledValue) Activate(b); else Deactivate(b);
        }

        internal static void ScheduleDestroy(Object obj, float delay) => pendingDestroy.Add((obj, Time.time + delay));

        internal static void DestroyNow(Object obj) {
            if (obj.destroyed) return;
            switch (obj) {
            case GameObject go:
                if (go.activeInHierarchy) HierarchyActiveChanged(go, false);
                DestroyTree(go);
                go.transform.parent?.children.Remove(go.transform);
                break;
            case Transform t:
                DestroyNow(t.gameObject);
                break;
            case Component c:
                Deactivate(c);
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                live.Remove(c);
                break;
            default:
                obj.destroyed = true;
                break;
            }
        }

        static void DestroyTree(GameObject go) {
            foreach (var child in go.transform.children.ToList()) DestroyTree(child.gameObject);
            foreach (var c in go.components.ToList()) {
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                live.Remove(c);
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        /// <summary>Runs action once Time.time (or unscaledTime) reaches due.</summary>
        internal static void At(float due, bool scaled, Action action) => timers.Add((due, scaled, action));
        internal static void NextFrame(Action action) => nextFrame.Add(action);
        internal static void EndOfFrame(Action action) => endOfFrame.Add(action);

        /// <summary>Runs one frame of 1/60 s of simulated time.</summary>
        public static void Frame() {
            SynchronizationContext.SetSynchronizationContext(context);
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.unscaledTime += FrameTime;
            // Advances with simulated frames, not with the wall clock that Unity's
            // realtimeSinceStartup reads.
            Time.realtimeSinceStartup += FrameTime;
            Time.time += Time.deltaTime;
            context.Drain();
            ProcessStarts();
            var frameActions = nextFrame;
            nextFrame = new List<Action>();
            foreach (var a in frameActions) Run(a);
            context.Drain();
            // No FixedUpdate or physics step runs in this loop, unlike Unity's, which calls
            // FixedUpdate at a fixed timestep before Update.
            CallAll("Update");
            context.Drain();
            foreach (var t in timers.Where(t => t.due <= (t.scaled ? Time.time : Time.unscaledTime)).ToList()) {
                timers.Remove(t);
                Run(t.action);
            }
            context.Drain();
            CallAll("LateUpdate");
            context.Drain();
            var endActions = endOfFrame;
            endOfFrame = new List<Action>();
            foreach (var a in endActions) Run(a);
            foreach (var d in pendingDestroy.Where(d => d.due <= Time.time).ToList()) {
                pendingDestroy.Remove(d);
                if (d.obj) DestroyNow(d.obj);
            }
            context.Drain();
        }

        /// <summary>Runs frames for the given simulated seconds (unscaled).</summary>
        public static void RunFor(float seconds) {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        static void ProcessStarts() {
            bool progress = true;
            while (progress && pendingStart.Count > 0) {
                progress = false;
                foreach (var c in pendingStart.ToList()) {
                    if (c.destroyed) { pendingStart.Remove(c); continue; }
                    if (!c.gameObject.activeInHierarchy || !c.IsEnabled) continue;
                    pendingStart.Remove(c);
                    c.startPending = false;
                    c.started = true;
                    progress = true;
                    Send(c, "Start");
                }
            }
        }

        static void CallAll(string message) {
            foreach (var c in live.ToList())
                if (c.started && !c.destroyed && c.IsEnabled && c.gameObject.activeInHierarchy) Send(c, message);
        }

        internal static void Quit() {
            foreach (var c in live.ToList()) if (!c.destroyed) Send(c, "OnApplicationQuit");
            PlayerPrefs.Save();
            UnloadScene();
            QuitRequested = true;
        }

        /// <summary>Destroys the scene's objects.</summary>
        internal static void UnloadScene() {
            foreach (var go in RootGameObjects()) DestroyNow(go);
        }

        /// <summary>Destroys everything and sets time back to zero; for a fresh start in one process.</summary>
        public static void Reset() {
            SynchronizationContext.SetSynchronizationContext(context);
            UnloadScene();
            objects.Clear(); live.Clear(); pendingStart.Clear(); pendingDestroy.Clear(); timers.Clear();
            nextFrame.Clear(); endOfFrame.Clear(); context.Clear(); Exceptions.Clear();
            Time.time = Time.unscaledTime = Time.realtimeSinceStartup = Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            QuitRequested = false;
            PlayerPrefs.Reload();
            Input.ResetInputState();
            Screen.SetResolution(1920, 1080, FullScreenMode.FullScreenWindow);
            QualitySettings.SetQualityLevel(2);
            Application.targetFrameRate = -1;
            UnityEngine.Localization.Settings.LocalizationSettings.Reload();
        }

        sealed class LoopContext : SynchronizationContext {
            readonly Queue<(SendOrPostCallback, object)> queue = new();
            public override void Post(SendOrPostCallback d, object state) { lock (queue) queue.Enqueue((d, state)); }
            /// <summary>
            /// Runs the callback at once on the calling thread; Unity's context runs a Send from
            /// another thread on the main thread and waits for it.
            /// </summary>
            public override void Send(SendOrPostCallback d, object state) => d(state);
            public override SynchronizationContext CreateCopy() => this;
            public void Clear() { lock (queue) queue.Clear(); }
            public void Drain() {
                while (true) {
                    (SendOrPostCallback d, object s) item;
                    lock (queue) { if (queue.Count == 0) return; item = queue.Dequeue(); }
                    Run(() => item.d(item.s));
                }
            }
        }
    }
}
