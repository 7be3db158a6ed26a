// Stand-in for UnityEngine's physics queries (Physics.Raycast, RaycastHit, Collider, BoxCollider,
// Rigidbody, LayerMask) (Unity engine, not available here). Rays are tested against the boxes of
// enabled colliders on active objects; nothing is simulated.
using System.Collections.Generic;

namespace UnityEngine {
    public static class Physics {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        /// <summary>The nearest collider hit within maxDistance on a layer in layerMask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
            hitInfo = default;
            var direction = ray.direction.normalized;
            bool found = false;
            foreach (var collider in Collider.active) {
                if (!collider.enabled || (layerMask & (1 << collider.gameObject.layer)) == 0) continue;
                if (collider.Raycast(ray.origin, direction, maxDistance, out var hit) && (!found || hit.distance < hitInfo.distance)) {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }
    }

    public struct RaycastHit {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public abstract class Collider : Component {
        /// <summary>Colliders on objects active in the hierarchy.</summary>
        internal static readonly List<Collider> active = new();

        public bool enabled { get; set; } = true;

        void OnEnable() => active.Add(this);
        void OnDisable() => active.Remove(this);

        /// <summary>A hit where a ray from origin along the unit direction enters the collider; a ray starting inside misses.</summary>
        internal abstract bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit);
    }

    public class BoxCollider : Collider {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        // The ray is carried into the box's local space (position, rotation and scale), where the box is
        // axis aligned; a local step of t along the carried direction is t world units along the ray.
        internal override bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit) {
            hit = default;
            var localOrigin = transform.InverseTransformPoint(origin);
            var localDirection = transform.InverseTransformPoint(origin + direction) - localOrigin;
            float[] o = { localOrigin.x, localOrigin.y, localOrigin.z };
            float[] d = { localDirection.x, localDirection.y, localDirection.z };
            float[] c = { center.x, center.y, center.z };
            float[] half = { Mathf.Abs(size.x) * 0.5f, Mathf.Abs(size.y) * 0.5f, Mathf.Abs(size.z) * 0.5f };
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int enterAxis = -1;
            for (int i = 0; i < 3; i++) {
                float min = c[i] - half[i], max = c[i] + half[i];
                if (d[i] == 0f) {
                    if (o[i] < min || o[i] > max) return false;
                    continue;
                }
                float t1 = (min - o[i]) / d[i], t2 = (max - o[i]) / d[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > enter) { enter = t1; enterAxis = i; }
                if (t2 < exit) exit = t2;
                if (enter > exit) return false;
            }
            if (enterAxis < 0 || enter < 0f || enter > maxDistance) return false;
            var localHit = localOrigin + localDirection * enter;
            var faceNormal = Vector3.zero;
            float outward = d[enterAxis] > 0f ? -1f : 1f;
            if (enterAxis == 0) faceNormal.x = outward; else if (enterAxis == 1) faceNormal.y = outward; else faceNormal.z = outward;
            hit.point = origin + direction * enter;
            hit.normal = (transform.TransformPoint(localHit + faceNormal) - transform.TransformPoint(localHit)).normalized;
            hit.distance = enter;
            hit.collider = this;
            return true;
        }
    }

    /// <summary>src/ only adds, finds and destroys it; no dynamics are simulated.</summary>
    public class Rigidbody : Component { }

    public struct LayerMask {
        // The built-in layers; the project's own layer names (its tag manager settings, not available here)
        // take the next free user layer, from 8, when first asked for.
        static readonly Dictionary<string, int> layers = new() {
            ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5,
        };
        static int nextUserLayer = 8;

        public int value { get; set; }

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string layerName) {
            if (string.IsNullOrEmpty(layerName)) return -1;
            if (!layers.TryGetValue(layerName, out int layer)) {
                if (nextUserLayer > 31) return -1;
                layers[layerName] = layer = nextUserLayer++;
            }
            return layer;
        }
    }
}
