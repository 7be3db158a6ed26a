// Stand-in for UnityEngine's Canvas, RenderMode and RectTransformUtility (Unity engine, not available
// here). Nothing is drawn. A root canvas drives its RectTransform as the engine does: in Screen Space -
// Overlay it covers the screen with one world unit per pixel (world x/y = screen pixels); in Screen
// Space - Camera it faces its camera planeDistance away, sized so one unit of its rect is one pixel.
namespace UnityEngine {
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public sealed class Canvas : Behaviour {
        [SerializeField] RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        [SerializeField] Camera m_Camera;
        [SerializeField] float m_PlaneDistance = 100f;

        public RenderMode renderMode {
            get => m_RenderMode;
            set { m_RenderMode = value; Drive(); }
        }

        public Camera worldCamera {
            get => m_Camera;
            set { m_Camera = value; Drive(); }
        }

        public float planeDistance {
            get => m_PlaneDistance;
            set { m_PlaneDistance = value; Drive(); }
        }

        public bool isRootCanvas {
            get {
                for (var t = transform.parent; t != null; t = t.parent)
                    if (t.GetComponent<Canvas>() is Canvas c && c.isActiveAndEnabled) return false;
                return true;
            }
        }

        public Canvas rootCanvas {
            get {
                var root = this;
                for (var t = transform.parent; t != null; t = t.parent)
                    if (t.GetComponent<Canvas>() is Canvas c && c.isActiveAndEnabled) root = c;
                return root;
            }
        }

        /// <summary>The camera that maps this canvas to the screen: null for an overlay (or camera mode
        /// without a camera), where world x/y are screen pixels.</summary>
        internal Camera ScreenCamera {
            get {
                var root = rootCanvas;
                switch (root.m_RenderMode) {
                case RenderMode.ScreenSpaceCamera: return root.m_Camera;
                case RenderMode.WorldSpace: return root.m_Camera != null ? root.m_Camera : Camera.main;
                default: return null;
                }
            }
        }

        void OnEnable() => Drive();
        void Update() => Drive();

        void Drive() {
            if (!isActiveAndEnabled || !isRootCanvas || transform is not RectTransform rt) return;
            if (m_RenderMode == RenderMode.WorldSpace) return;
            float width = Screen.width, height = Screen.height;
            rt.anchorMin = rt.anchorMax = Vector2.zero;
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(width, height);
            var cam = m_Camera;
            if (m_RenderMode == RenderMode.ScreenSpaceOverlay || cam == null) {
                rt.rotation = Quaternion.identity;
                rt.position = new Vector3(width / 2, height / 2, 0);
                SetWorldScale(rt, 1f);
                return;
            }
            // Height of the (perspective) camera's view at planeDistance, spread over the screen's pixels.
            float viewHeight = 2f * m_PlaneDistance * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
            rt.rotation = cam.transform.rotation;
            rt.position = cam.transform.position + cam.transform.forward * m_PlaneDistance;
            SetWorldScale(rt, viewHeight / height);
        }

        static void SetWorldScale(Transform t, float scale) {
            var parentScale = t.parent != null ? t.parent.lossyScale : Vector3.one;
            t.localScale = new Vector3(scale / parentScale.x, scale / parentScale.y, scale / parentScale.z);
        }
    }

    public static class RectTransformUtility {
        /// <summary>Screen pixels of a world point: the point's x/y when cam is null (overlay canvas).</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) {
            if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
            var p = cam.WorldToScreenPoint(worldPoint);
            return new Vector2(p.x, p.y);
        }

        /// <summary>Where the screen point's ray meets the rect's plane, in the rect's local space.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint) {
            localPoint = Vector2.zero;
            Vector3 origin, direction;
            if (cam == null) {
                origin = new Vector3(screenPoint.x, screenPoint.y, 0);
                direction = Vector3.forward;
            } else {
                var ray = cam.ScreenPointToRay(screenPoint);
                origin = ray.origin;
                direction = ray.direction;
            }
            var normal = rect.rotation * Vector3.forward;
            float along = Vector3.Dot(direction, normal);
            if (Mathf.Abs(along) < 1e-6f) return false;
            float distance = Vector3.Dot(rect.position - origin, normal) / along;
            if (cam != null && distance < 0) return false;
            var local = rect.InverseTransformPoint(origin + direction * distance);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }
    }
}
