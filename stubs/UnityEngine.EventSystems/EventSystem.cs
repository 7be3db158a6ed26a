// Stand-in for UnityEngine.EventSystems.EventSystem with its standalone mouse input module (Unity UI
// package, not available here). Each frame its Update reads Input (pointer position, buttons, scroll)
// and sends pointer enter/exit/down/up/click, drag and scroll to the handler interfaces of the object
// under the pointer, and keeps the selected object.
// Nothing is drawn, so nothing can be hit-tested: the host says which UI object is under the pointer
// through EventSystem.pointerTarget (or PointAt, which also moves the mouse onto it).
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems {
    public class EventSystem : UIBehaviour {
        static readonly List<EventSystem> systems = new();

        /// <summary>Stand-in only: the UI object the pointer is over, set by the host (null when the
        /// pointer is over the world or nothing). It counts only while it is active and under an
        /// enabled Canvas.</summary>
        public static GameObject pointerTarget { get; set; }

        /// <summary>The enabled EventSystem that processes input (the first enabled one).</summary>
        public static EventSystem current {
            get => systems.Count > 0 ? systems[0] : null;
            set {
                systems.Remove(value);
                if (value != null) systems.Insert(0, value);
            }
        }

        public int pixelDragThreshold = 10;

        GameObject selected;
        bool selecting;
        bool hasLastPosition;
        Vector2 lastPosition;
        readonly PointerEventData[] buttons = new PointerEventData[3];

        public GameObject currentSelectedGameObject => selected;

        protected override void OnEnable() {
            base.OnEnable();
            systems.Add(this);
        }

        protected override void OnDisable() {
            systems.Remove(this);
            base.OnDisable();
        }

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

        /// <summary>Sends OnDeselect to the old selection and OnSelect to the new one.</summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) {
            if (selecting) {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            selecting = true;
            if (selected != this.selected) {
                ExecuteEvents.Execute(this.selected, pointer, ExecuteEvents.deselectHandler);
                this.selected = selected;
                ExecuteEvents.Execute(selected, pointer, ExecuteEvents.selectHandler);
            }
            selecting = false;
        }

        /// <summary>True while the pointer is over a UI object.</summary>
        public bool IsPointerOverGameObject() => Target() != null;

        /// <summary>The UI objects under the pointer, topmost first: the pointer target, then each parent
        /// that carries an enabled Graphic with raycastTarget set (a parent lies beneath its children).</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) {
            raycastResults.Clear();
            var target = Target();
            if (target == null) return;
            raycastResults.Add(new RaycastResult { gameObject = target, index = 0, screenPosition = eventData.position });
            for (var t = target.transform.parent; t != null; t = t.parent) {
                var graphic = t.GetComponent<Graphic>();
                if (graphic != null && graphic.isActiveAndEnabled && graphic.raycastTarget)
                    raycastResults.Add(new RaycastResult { gameObject = t.gameObject, index = raycastResults.Count, screenPosition = eventData.position });
            }
        }

        static Canvas CanvasOf(GameObject go) {
            for (var t = go.transform; t != null; t = t.parent)
                if (t.GetComponent<Canvas>() is Canvas c && c.isActiveAndEnabled) return c;
            return null;
        }

        /// <summary>pointerTarget when it is an active UI object, else null.</summary>
        static GameObject Target() {
            var target = pointerTarget;
            if (target == null || !target.activeInHierarchy || CanvasOf(target) == null) return null;
            return target;
        }

        /// <summary>Stand-in only: the screen point (pixels) at the centre of a UI object's rect, or of a
        /// world object's position seen through Camera.main.</summary>
        public static Vector2 ScreenPointOf(GameObject go) {
            var canvas = CanvasOf(go);
            if (canvas != null && go.transform is RectTransform rt) {
                var corners = new Vector3[4];
                rt.GetWorldCorners(corners);
                return RectTransformUtility.WorldToScreenPoint(canvas.ScreenCamera, (corners[0] + corners[2]) * 0.5f);
            }
            return RectTransformUtility.WorldToScreenPoint(Camera.main, go.transform.position);
        }

        /// <summary>Stand-in only: moves the mouse onto the object (see ScreenPointOf) and makes it the
        /// pointer target if it is a UI object (a world object is left to the game's own raycasts).
        /// Null leaves the mouse where it is and points at nothing.</summary>
        public static void PointAt(GameObject go) {
            pointerTarget = go;
            if (go != null) Input.SetMousePosition(ScreenPointOf(go));
        }

        void Update() {
            if (current != this) return;
            var position = (Vector2)Input.mousePosition;
            var delta = hasLastPosition ? position - lastPosition : Vector2.zero;
            lastPosition = position;
            hasLastPosition = true;
            var over = Target();
            var raycast = over != null ? new RaycastResult { gameObject = over, screenPosition = position } : default;

            for (int i = 0; i < buttons.Length; i++) {
                var data = buttons[i] ??= new PointerEventData(this) { button = (PointerEventData.InputButton)i, pointerId = -1 - i };
                data.position = position;
                data.delta = delta;
                data.scrollDelta = i == 0 ? Input.mouseScrollDelta : Vector2.zero;
                data.pointerCurrentRaycast = raycast;
            }

            var left = buttons[0];
            ProcessPress(left, over, Input.GetMouseButtonDown(0), Input.GetMouseButtonUp(0));
            HandlePointerExitAndEnter(left, over);
            ProcessDrag(left);
            for (int i = 1; i < buttons.Length; i++) {
                buttons[i].pointerEnter = left.pointerEnter;
                ProcessPress(buttons[i], over, Input.GetMouseButtonDown(i), Input.GetMouseButtonUp(i));
                ProcessDrag(buttons[i]);
            }

            if (left.IsScrolling()) ExecuteEvents.ExecuteHierarchy(over, left, ExecuteEvents.scrollHandler);
        }

        void ProcessPress(PointerEventData data, GameObject over, bool pressed, bool released) {
            if (pressed) {
                data.eligibleForClick = true;
                data.delta = Vector2.zero;
                data.dragging = false;
                data.useDragThreshold = true;
                data.pressPosition = data.position;
                data.pointerPressRaycast = data.pointerCurrentRaycast;

                // Pressing anywhere but on the selected object (or its selectable parent) drops the selection.
                if (ExecuteEvents.GetEventHandler<ISelectHandler>(over) != selected)
                    SetSelectedGameObject(null, data);

                var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
                var newPressed = ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.pointerDownHandler) ?? clickHandler;
                float time = Time.unscaledTime;
                data.clickCount = newPressed == data.lastPress && time - data.clickTime < 0.3f ? data.clickCount + 1 : 1;
                data.clickTime = time;
                data.pointerPress = newPressed;
                data.lastPress = newPressed;
                data.rawPointerPress = over;
                data.pointerClick = clickHandler;

                data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
                if (data.pointerDrag != null)
                    ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.initializePotentialDrag);
            }

            if (released) {
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                // A click needs the release over the object that took the press.
                var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
                if (data.pointerClick != null && data.pointerClick == clickHandler && data.eligibleForClick)
                    ExecuteEvents.Execute(data.pointerClick, data, ExecuteEvents.pointerClickHandler);
                data.eligibleForClick = false;
                data.pointerPress = null;
                data.rawPointerPress = null;
                data.pointerClick = null;
                if (data.pointerDrag != null && data.dragging)
                    ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
                data.dragging = false;
                data.pointerDrag = null;
                if (data.button == PointerEventData.InputButton.Left && over != data.pointerEnter) {
                    HandlePointerExitAndEnter(data, null);
                    HandlePointerExitAndEnter(data, over);
                }
            }
        }

        void ProcessDrag(PointerEventData data) {
            if (!data.IsPointerMoving() || data.pointerDrag == null) return;
            if (!data.dragging && (!data.useDragThreshold
                    || (data.pressPosition - data.position).sqrMagnitude >= (float)pixelDragThreshold * pixelDragThreshold)) {
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
                data.dragging = true;
            }
            if (!data.dragging) return;
            // Once a drag starts on another object than the pressed one, the press ends without a click.
            if (data.pointerPress != data.pointerDrag) {
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                data.eligibleForClick = false;
                data.pointerPress = null;
                data.rawPointerPress = null;
            }
            ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
        }

        /// <summary>Exit to the objects the pointer left and enter to those it came onto, each object of
        /// the chain up to the first parent the old and new targets share.</summary>
        static void HandlePointerExitAndEnter(PointerEventData data, GameObject newEnter) {
            if (newEnter == null || data.pointerEnter == null) {
                foreach (var go in data.hovered.ToArray())
                    ExecuteEvents.Execute(go, data, ExecuteEvents.pointerExitHandler);
                data.hovered.Clear();
                if (newEnter == null) {
                    data.pointerEnter = null;
                    return;
                }
            }
            if (data.pointerEnter == newEnter) return;

            var commonRoot = CommonRoot(data.pointerEnter, newEnter);
            if (data.pointerEnter != null) {
                for (var t = data.pointerEnter.transform; t != null && t != commonRoot; t = t.parent) {
                    ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
                    data.hovered.Remove(t.gameObject);
                }
            }
            data.pointerEnter = newEnter;
            for (var t = newEnter.transform; t != null && t != commonRoot; t = t.parent) {
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
                data.hovered.Add(t.gameObject);
            }
        }

        static Transform CommonRoot(GameObject a, GameObject b) {
            if (a == null || b == null) return null;
            for (var ta = a.transform; ta != null; ta = ta.parent)
                for (var tb = b.transform; tb != null; tb = tb.parent)
                    if (ta == tb) return ta;
            return null;
        }
    }
}
