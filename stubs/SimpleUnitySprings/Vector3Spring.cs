// Stand-in for the Vector3Spring of the SimpleUnitySprings library (outside package, not available here).
using UnityEngine;

namespace SimpleUnitySprings {
    // One float spring per axis, all with the same config.
    public class Vector3Spring : ISpring<Vector3> {
        private readonly Spring x;
        private readonly Spring y;
        private readonly Spring z;

        public Vector3Spring(Vector3 from, Vector3 to, SpringConfig config) {
            x = new Spring(from.x, to.x, config);
            y = new Spring(from.y, to.y, config);
            z = new Spring(from.z, to.z, config);
        }

        public bool Tick(float deltaTime) {
            bool tx = x.Tick(deltaTime);
            bool ty = y.Tick(deltaTime);
            bool tz = z.Tick(deltaTime);
            return tx || ty || tz;
        }

        public ISpring<Vector3> To(Vector3 value, float delay = 0) {
            x.To(value.x, delay);
            y.To(value.y, delay);
            z.To(value.z, delay);
            return this;
        }

        public ISpring<Vector3> Instant(Vector3 value) {
            x.Instant(value.x);
            y.Instant(value.y);
            z.Instant(value.z);
            return this;
        }

        public Vector3 Get() {
            return new Vector3(x.Get(), y.Get(), z.Get());
        }

        public Vector3 GetVelocity() {
            return new Vector3(x.GetVelocity(), y.GetVelocity(), z.GetVelocity());
        }

        public ISpring<Vector3> AddImpulse(Vector3 impulse) {
            x.AddImpulse(impulse.x);
            y.AddImpulse(impulse.y);
            z.AddImpulse(impulse.z);
            return this;
        }
    }
}
