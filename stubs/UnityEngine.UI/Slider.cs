// Stand-in for UnityEngine.UI.Slider (Unity UI package, not available here): a value kept within
// minValue..maxValue (rounded when wholeNumbers), onValueChanged only on a real change. A left press or
// drag sets the value from the pointer's place along the slider's rect, left (minValue) to right.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] protected float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged {
            get => m_OnValueChanged;
            set => m_OnValueChanged = value;
        }

        // Changing a limit or wholeNumbers re-clamps the value, with onValueChanged if it moves.
        public float minValue {
            get => m_MinValue;
            set {
                if (m_MinValue == value) return;
                m_MinValue = value;
                Set(m_Value, true);
            }
        }

        public float maxValue {
            get => m_MaxValue;
            set {
                if (m_MaxValue == value) return;
                m_MaxValue = value;
                Set(m_Value, true);
            }
        }

        public bool wholeNumbers {
            get => m_WholeNumbers;
            set {
                if (m_WholeNumbers == value) return;
                m_WholeNumbers = value;
                Set(m_Value, true);
            }
        }

        public virtual float value {
            get => wholeNumbers ? Mathf.Round(m_Value) : m_Value;
            set => Set(value, true);
        }

        public float normalizedValue {
            get => Mathf.Approximately(minValue, maxValue) ? 0 : Mathf.InverseLerp(minValue, maxValue, value);
            set => this.value = Mathf.Lerp(minValue, maxValue, value);
        }

        public virtual void SetValueWithoutNotify(float input) => Set(input, false);

        float ClampValue(float input) {
            float v = Mathf.Clamp(input, minValue, maxValue);
            return wholeNumbers ? Mathf.Round(v) : v;
        }

        protected virtual void Set(float input, bool sendCallback) {
            float newValue = ClampValue(input);
            if (m_Value == newValue) return;
            m_Value = newValue;
            if (sendCallback) m_OnValueChanged.Invoke(newValue);
        }

        bool MayDrag(PointerEventData eventData) =>
            IsActive() && IsInteractable() && eventData.button == PointerEventData.InputButton.Left;

        public override void OnPointerDown(PointerEventData eventData) {
            if (!MayDrag(eventData)) return;
            base.OnPointerDown(eventData);
            UpdateDrag(eventData.position);
        }

        public virtual void OnDrag(PointerEventData eventData) {
            if (!MayDrag(eventData)) return;
            UpdateDrag(eventData.position);
        }

        /// <summary>A slider follows the pointer from the first movement, with no drag threshold.</summary>
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) => eventData.useDragThreshold = false;

        static Camera ScreenCamera(Component c) => c.GetComponentInParent<Canvas>()?.ScreenCamera;

        void UpdateDrag(Vector2 screenPoint) {
            if (transform is not RectTransform rt || rt.rect.width <= 0) return;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, screenPoint, ScreenCamera(this), out var local)) return;
            normalizedValue = Mathf.Clamp01((local.x - rt.rect.x) / rt.rect.width);
        }

        /// <summary>Stand-in only: the screen point (pixels) a pointer must press or drag to for the slider
        /// to take the given value; the host's "slide" uses it.</summary>
        public Vector2 ScreenPointForValue(float value) {
            var rt = (RectTransform)transform;
            var r = rt.rect;
            float t = Mathf.Approximately(minValue, maxValue) ? 0 : Mathf.InverseLerp(minValue, maxValue, ClampValue(value));
            var world = rt.TransformPoint(new Vector3(r.x + t * r.width, r.center.y, 0));
            return RectTransformUtility.WorldToScreenPoint(ScreenCamera(this), world);
        }
    }
}
