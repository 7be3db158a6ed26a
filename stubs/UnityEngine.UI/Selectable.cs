// Stand-in for UnityEngine.UI's Selectable and ColorBlock (Unity UI package, not available here): the
// base of Button, Toggle and Slider. It follows the pointer (inside, pressed) and the EventSystem's
// selection, works out its selection state and tells subclasses through DoStateTransition.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    [Serializable]
    public struct ColorBlock {
        public Color normalColor;
        public Color highlightedColor;
        public Color pressedColor;
        public Color selectedColor;
        public Color disabledColor;
        public float colorMultiplier;
        public float fadeDuration;

        public static ColorBlock defaultColorBlock => new ColorBlock {
            normalColor = new Color32(255, 255, 255, 255),
            highlightedColor = new Color32(245, 245, 245, 255),
            pressedColor = new Color32(200, 200, 200, 255),
            selectedColor = new Color32(245, 245, 245, 255),
            disabledColor = new Color32(200, 200, 200, 128),
            colorMultiplier = 1f,
            fadeDuration = 0.1f
        };
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler,
        IPointerExitHandler, ISelectHandler, IDeselectHandler {

        protected enum SelectionState { Normal, Highlighted, Pressed, Selected, Disabled }

        [SerializeField] bool m_Interactable = true;
        [SerializeField] ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        [SerializeField] Graphic m_TargetGraphic;

        [NonSerialized] bool isPointerInside;
        [NonSerialized] bool isPointerDown;
        [NonSerialized] bool hasSelection;

        public bool interactable {
            get => m_Interactable;
            set {
                if (m_Interactable == value) return;
                m_Interactable = value;
                if (!value && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
                    EventSystem.current.SetSelectedGameObject(null);
                OnSetProperty();
            }
        }

        public ColorBlock colors {
            get => m_Colors;
            set {
                m_Colors = value;
                OnSetProperty();
            }
        }

        public Graphic targetGraphic {
            get => m_TargetGraphic;
            set {
                m_TargetGraphic = value;
                OnSetProperty();
            }
        }

        /// <summary>
        /// Unlike Unity, where a parent CanvasGroup that blocks interaction also makes this false,
        /// this stub reads only the interactable flag.
        /// </summary>
        public virtual bool IsInteractable() => m_Interactable;

        protected SelectionState currentSelectionState =>
            !IsInteractable() ? SelectionState.Disabled
            : isPointerDown ? SelectionState.Pressed
            : hasSelection ? SelectionState.Selected
            : isPointerInside ? SelectionState.Highlighted
            : SelectionState.Normal;

        protected override void Awake() {
            if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
        }

        protected override void OnEnable() {
            base.OnEnable();
            if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject) hasSelection = true;
            isPointerDown = false;
            DoStateTransition(currentSelectionState, true);
        }

        protected override void OnDisable() {
            isPointerInside = false;
            isPointerDown = false;
            hasSelection = false;
            base.OnDisable();
        }

        void OnSetProperty() => DoStateTransition(currentSelectionState, false);

        void EvaluateAndTransition() {
            if (!IsActive() || !IsInteractable()) return;
            DoStateTransition(currentSelectionState, false);
        }

        /// <summary>Called whenever the state may have changed; nothing is drawn here, subclasses react.</summary>
        protected virtual void DoStateTransition(SelectionState state, bool instant) { }

        /// <summary>
        /// Unlike Unity, which selects on a press only when the navigation mode is not None, this
        /// stub has no navigation, so an interactable object is selected whenever an EventSystem
        /// exists.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData) {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            // A press selects the object, as the engine's automatic navigation does.
            if (IsInteractable() && EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject, eventData);
            isPointerDown = true;
            EvaluateAndTransition();
        }

        public virtual void OnPointerUp(PointerEventData eventData) {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            isPointerDown = false;
            EvaluateAndTransition();
        }

        public virtual void OnPointerEnter(PointerEventData eventData) {
            isPointerInside = true;
            EvaluateAndTransition();
        }

        public virtual void OnPointerExit(PointerEventData eventData) {
            isPointerInside = false;
            EvaluateAndTransition();
        }

        public virtual void OnSelect(BaseEventData eventData) {
            hasSelection = true;
            EvaluateAndTransition();
        }

        public virtual void OnDeselect(BaseEventData eventData) {
            hasSelection = false;
            EvaluateAndTransition();
        }
    }
}
