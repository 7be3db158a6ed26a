// Stand-in for UnityEngine.UI.ScrollRect (Unity UI package, not available here): moves its content
// rect within its viewport (its own rect when no viewport is set), clamped so the content covers the
// viewport. normalizedPosition is 0 at the content's left/bottom edge and 1 at its right/top edge.
// The scroll wheel and pointer drags move the content; onValueChanged reports the new position.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler,
        IEndDragHandler, IScrollHandler {

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        public float scrollSensitivity = 1f;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();

        [NonSerialized] bool dragging;
        [NonSerialized] Vector2 dragStartPointer;
        [NonSerialized] Vector3 dragStartContent;

        RectTransform View => viewport != null ? viewport : transform as RectTransform;

        static (Vector2 min, Vector2 max) WorldBounds(RectTransform rt) {
            var corners = new Vector3[4];
            rt.GetWorldCorners(corners);
            var min = (Vector2)corners[0];
            var max = (Vector2)corners[0];
            for (int i = 1; i < 4; i++) {
                min = Vector2.Min(min, corners[i]);
                max = Vector2.Max(max, corners[i]);
            }
            return (min, max);
        }

        public Vector2 normalizedPosition {
            get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
            set {
                SetNormalized(0, value.x);
                SetNormalized(1, value.y);
            }
        }

        public float horizontalNormalizedPosition {
            get => GetNormalized(0);
            set => SetNormalized(0, value);
        }

        public float verticalNormalizedPosition {
            get => GetNormalized(1);
            set => SetNormalized(1, value);
        }

        float GetNormalized(int axis) {
            if (content == null || View == null) return 0;
            var c = WorldBounds(content);
            var v = WorldBounds(View);
            float hidden = (c.max[axis] - c.min[axis]) - (v.max[axis] - v.min[axis]);
            if (hidden <= 0) return v.min[axis] > c.min[axis] ? 1 : 0;
            return (v.min[axis] - c.min[axis]) / hidden;
        }

        void SetNormalized(int axis, float value) {
            if (content == null || View == null) return;
            var c = WorldBounds(content);
            var v = WorldBounds(View);
            float hidden = (c.max[axis] - c.min[axis]) - (v.max[axis] - v.min[axis]);
            float newMin = v.min[axis] - value * hidden;
            var offset = Vector3.zero;
            offset[axis] = newMin - c.min[axis];
            if (Mathf.Abs(offset[axis]) < 0.01f) return;
            content.position += offset;
            onValueChanged.Invoke(normalizedPosition);
        }

        /// <summary>Moves the content to a world position on the enabled axes, kept inside the limits.</summary>
        void MoveContentTo(Vector3 position) {
            var target = content.position;
            if (horizontal) target.x = position.x;
            if (vertical) target.y = position.y;
            content.position = target;
            var c = WorldBounds(content);
            var v = WorldBounds(View);
            var fix = Vector3.zero;
            for (int axis = 0; axis < 2; axis++) {
                // Content smaller than the view stays at the low edge; larger content must cover the view.
                if (c.max[axis] - c.min[axis] <= v.max[axis] - v.min[axis]) fix[axis] = v.min[axis] - c.min[axis];
                else if (c.min[axis] > v.min[axis]) fix[axis] = v.min[axis] - c.min[axis];
                else if (c.max[axis] < v.max[axis]) fix[axis] = v.max[axis] - c.max[axis];
            }
            content.position += fix;
            onValueChanged.Invoke(normalizedPosition);
        }

        public virtual void OnScroll(PointerEventData data) {
            if (!IsActive() || content == null) return;
            var delta = data.scrollDelta;
            // A vertical-only scroll view also takes sideways wheel movement.
            if (vertical && !horizontal && Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) delta = new Vector2(0, delta.x);
            // Wheel up shows what lies above: the content moves down.
            MoveContentTo(content.position + new Vector3(delta.x, -delta.y, 0) * scrollSensitivity);
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { }

        public virtual void OnBeginDrag(PointerEventData eventData) {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || content == null) return;
            dragging = true;
            dragStartPointer = eventData.position;
            dragStartContent = content.position;
        }

        public virtual void OnDrag(PointerEventData eventData) {
            if (!dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive()) return;
            // Pointer pixels to world units on the view's plane.
            var cam = GetComponentInParent<Canvas>()?.ScreenCamera;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(View, dragStartPointer, cam, out var from)) return;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(View, eventData.position, cam, out var to)) return;
            MoveContentTo(dragStartContent + View.TransformPoint(to) - View.TransformPoint(from));
        }

        public virtual void OnEndDrag(PointerEventData eventData) {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            dragging = false;
        }
    }
}
