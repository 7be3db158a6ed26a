// Stand-in for UnityEngine.UI's Graphic, MaskableGraphic and Image (Unity UI package, not available here).
// Nothing is drawn; the values are kept so code and the host can read them back. raycastTarget decides
// whether the EventSystem stand-in counts the object as hit (see EventSystem.RaycastAll).
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public abstract class Graphic : UIBehaviour {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color {
            get => m_Color;
            set => m_Color = value;
        }

        public virtual bool raycastTarget {
            get => m_RaycastTarget;
            set => m_RaycastTarget = value;
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        /// <summary>How much of a filled image shows, kept within 0..1.</summary>
        public float fillAmount {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }
    }
}
