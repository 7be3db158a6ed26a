// Stand-in for UnityEngine's Camera (Unity engine, not available here): a perspective projection over
// Screen.width/height from the camera's transform. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Camera : Behaviour {
        static readonly List<Camera> enabledCameras = new();

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The first enabled camera tagged MainCamera, else the first enabled camera.</summary>
        public static Camera main => enabledCameras.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? enabledCameras.FirstOrDefault();

        void OnEnable() => enabledCameras.Add(this);
        void OnDisable() => enabledCameras.Remove(this);

        float TanHalfFov => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        /// <summary>Pixels from the bottom left; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position) {
            var view = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float x = view.x / (view.z * TanHalfFov * aspect);
            float y = view.y / (view.z * TanHalfFov);
            return new Vector3((x + 1f) * 0.5f * Screen.width, (y + 1f) * 0.5f * Screen.height, view.z);
        }

        /// <summary>A ray from the near plane through the viewport point (0..1 from the bottom left).</summary>
        public Ray ViewportPointToRay(Vector3 position) {
            var local = new Vector3((position.x * 2f - 1f) * TanHalfFov * aspect, (position.y * 2f - 1f) * TanHalfFov, 1f);
            var rotation = transform.rotation;
            return new Ray(transform.position + rotation * (local * nearClipPlane), (rotation * local).normalized);
        }

        public Ray ScreenPointToRay(Vector3 position) =>
            ViewportPointToRay(new Vector3(position.x / Screen.width, position.y / Screen.height, 0f));
    }
}
