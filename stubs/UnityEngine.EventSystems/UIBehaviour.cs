// Stand-in for UnityEngine.EventSystems.UIBehaviour (Unity UI package, not available here): the base of
// the UI components, with overridable lifecycle messages that the engine stand-in calls by name.
namespace UnityEngine.EventSystems {
    public abstract class UIBehaviour : MonoBehaviour {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        public virtual bool IsActive() => isActiveAndEnabled;
    }
}
