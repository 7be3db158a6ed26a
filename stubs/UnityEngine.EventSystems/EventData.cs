// Stand-in for the event data of UnityEngine.EventSystems (BaseEventData, PointerEventData, RaycastResult)
// from the Unity UI package, which is not available here.
using System.Collections.Generic;

namespace UnityEngine.EventSystems {
    public class BaseEventData {
        protected readonly EventSystem eventSystem;

        public BaseEventData(EventSystem eventSystem) {
            this.eventSystem = eventSystem;
        }
    }

    /// <summary>One pointer button's state, as the EventSystem hands it to the handlers.</summary>
    public class PointerEventData : BaseEventData {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public int pointerId { get; set; } = -1;
        public InputButton button { get; set; }
        /// <summary>Screen position in pixels, origin at the bottom left.</summary>
        public Vector2 position { get; set; }
        /// <summary>Movement since the last frame.</summary>
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 scrollDelta { get; set; }
        public int clickCount { get; set; }
        public float clickTime { get; set; }
        public bool eligibleForClick { get; set; }
        public bool dragging { get; set; }
        public bool useDragThreshold { get; set; } = true;

        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject lastPress { get; internal set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public GameObject pointerClick { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public List<GameObject> hovered { get; } = new();

        public bool IsPointerMoving() => delta.sqrMagnitude > 0f;
        public bool IsScrolling() => scrollDelta.sqrMagnitude > 0f;
    }

    public struct RaycastResult {
        public GameObject gameObject;
        /// <summary>Order of the hit, 0 for the topmost.</summary>
        public int index;
        public Vector2 screenPosition;
    }
}
