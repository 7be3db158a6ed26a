// Stand-in for UnityEngine's animation state machine (Animator, AnimatorStateInfo, StateMachineBehaviour,
// AnimationClip, RuntimeAnimatorController, AnimatorOverrideController) and the UnityEngine.Playables
// namespace (Unity engine, not available here). Nothing is posed; states, their clips' lengths and the
// trigger transitions between them run in scaled time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class AnimationClip : Object {
        /// <summary>Seconds; set by whoever builds the clip.</summary>
        public float length { get; set; } = 1f;
    }

    /// <summary>
    /// The states of an animator controller asset, filled by whoever builds it: the first state added is
    /// the default one, which loops; any other state returns to it when its clip ends. A trigger
    /// transition leads from any state to its target when that trigger is set.
    /// </summary>
    public class RuntimeAnimatorController : Object {
        internal sealed class State {
            public string name;
            public AnimationClip clip;
            public StateMachineBehaviour[] behaviours;
        }

        internal readonly List<State> states = new();
        internal readonly Dictionary<string, State> triggerTransitions = new();

        public void AddState(string name, AnimationClip clip, params StateMachineBehaviour[] behaviours) =>
            states.Add(new State { name = name, clip = clip, behaviours = behaviours });

        public void AddTriggerTransition(string trigger, string toState) =>
            triggerTransitions[trigger] = states.First(s => s.name == toState);

        /// <summary>The controller whose states this one plays.</summary>
        internal virtual RuntimeAnimatorController Graph => this;
        internal virtual AnimationClip ClipFor(AnimationClip original) => original;
    }

    /// <summary>Plays another controller's states with some clips, named by the original clip's name, replaced.</summary>
    public class AnimatorOverrideController : RuntimeAnimatorController {
        readonly Dictionary<string, AnimationClip> overrides = new();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public AnimatorOverrideController(RuntimeAnimatorController controller) {
            runtimeAnimatorController = controller;
        }

        public AnimationClip this[string name] { set => overrides[name] = value; }

        internal override RuntimeAnimatorController Graph => runtimeAnimatorController?.Graph;
        internal override AnimationClip ClipFor(AnimationClip original) =>
            original is not null && overrides.TryGetValue(original.name, out var clip) && clip is not null ? clip
                : runtimeAnimatorController?.ClipFor(original) ?? original;
    }

    public struct AnimatorStateInfo {
        internal string name;
        public float length { get; internal set; }
        /// <summary>Time in the state over its length: 1.5 is halfway through a second loop.</summary>
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) => this.name == name;
    }

    public abstract class StateMachineBehaviour : ScriptableObject {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour {
        static readonly Dictionary<Type, MethodInfo> ikMessages = new();

        RuntimeAnimatorController controller;
        RuntimeAnimatorController.State current;
        float stateSeconds;
        List<string> triggers = new();
        // Each animator plays its own copies of the states' behaviours, made on first entry.
        Dictionary<StateMachineBehaviour, StateMachineBehaviour> behaviourCopies = new();
        int copiesOwner;

        /// <summary>A controller over other states starts again from the default state; an override of the same states keeps playing.</summary>
        public RuntimeAnimatorController runtimeAnimatorController {
            get => controller;
            set {
                if (value?.Graph != controller?.Graph) current = null;
                controller = value;
            }
        }

        public void SetTrigger(string name) {
            if (!triggers.Contains(name)) triggers.Add(name);
        }

        /// <summary>Head and body look-at IK; there are no bones here to turn.</summary>
        public void SetLookAtWeight(float weight, float bodyWeight = 0f, float headWeight = 1f, float eyesWeight = 0f, float clampWeight = 0.5f) { }
        public void SetLookAtPosition(Vector3 lookAtPosition) { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
            float length = StateLength(current);
            return new AnimatorStateInfo {
                name = current?.name,
                length = length,
                normalizedTime = length > 0f ? stateSeconds / length : 0f,
            };
        }

        float StateLength(RuntimeAnimatorController.State state) =>
            state?.clip is null ? 0f : controller.ClipFor(state.clip)?.length ?? 0f;

        // The engine rebinds an animator when it is enabled: it starts again from the default state.
        void OnEnable() {
            current = null;
            triggers = new List<string>();
        }

        void Update() {
            var graph = controller?.Graph;
            if (graph == null || graph.states.Count == 0) return;
            if (current == null || !graph.states.Contains(current)) {
                Enter(graph.states[0]);
            } else {
                stateSeconds += Time.deltaTime;
                float length = StateLength(current);
                if (current != graph.states[0] && length > 0f && stateSeconds >= length) Enter(graph.states[0]);
            }
            var fired = triggers.FirstOrDefault(graph.triggerTransitions.ContainsKey);
            if (fired != null) {
                triggers.Remove(fired);
                Enter(graph.triggerTransitions[fired]);
            }
            SendAnimatorIK();
        }

        void Enter(RuntimeAnimatorController.State state) {
            current = state;
            stateSeconds = 0f;
            if (copiesOwner != GetInstanceID()) {
                behaviourCopies = new Dictionary<StateMachineBehaviour, StateMachineBehaviour>();
                copiesOwner = GetInstanceID();
            }
            foreach (var behaviour in state.behaviours) {
                if (!behaviourCopies.TryGetValue(behaviour, out var copy))
                    behaviourCopies[behaviour] = copy = Instantiate(behaviour);
                copy.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
                if (current != state) return;
            }
        }

        // The IK pass: OnAnimatorIK(layerIndex) on the scripts beside this animator.
        void SendAnimatorIK() {
            foreach (var script in GetComponents<MonoBehaviour>()) {
                if (!script.isActiveAndEnabled) continue;
                var type = script.GetType();
                if (!ikMessages.TryGetValue(type, out var method))
                    ikMessages[type] = method = type.GetMethod("OnAnimatorIK", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(int) }, null);
                if (method == null) continue;
                try {
                    method.Invoke(script, new object[] { 0 });
                } catch (TargetInvocationException e) {
                    Debug.LogException(e.InnerException);
                }
            }
        }
    }
}

namespace UnityEngine.Playables {
    // src/ names this namespace in a using directive but calls nothing in it; this one type keeps the
    // directive resolvable.
    public enum PlayState { Paused, Playing }
}
