// Stand-in for the float Spring of the SimpleUnitySprings library (outside package, not available here).
using SimpleUnitySprings.SpringSolvers;

namespace SimpleUnitySprings {
    public class Spring : ISpring<float> {
        private readonly SpringConfig config;
        private readonly ISpringSolver solver;

        private float value;
        private float velocity;
        private float target;

        private bool hasPendingTarget;
        private float pendingTarget;
        private float pendingDelay;

        public Spring(float initialValue, float initialTargetValue, SpringConfig springConfig)
            : this(initialValue, initialTargetValue, springConfig, new ReactSpringSolver(1000f)) {
        }

        public Spring(float initialValue, float initialTargetValue, SpringConfig springConfig, ISpringSolver springSolver) {
            config = springConfig;
            solver = springSolver;
            value = initialValue;
            target = initialTargetValue;
        }

        public bool Tick(float deltaTime) {
            if (!hasPendingTarget) {
                return solver.Solve(ref value, ref velocity, target, config, deltaTime);
            }

            // Keep following the old target until the delay runs out, then the new one for the rest.
            float beforeSwitch = deltaTime < pendingDelay ? deltaTime : pendingDelay;
            solver.Solve(ref value, ref velocity, target, config, beforeSwitch);
            pendingDelay -= beforeSwitch;
            if (pendingDelay > 0f) return true;

            hasPendingTarget = false;
            target = pendingTarget;
            solver.Solve(ref value, ref velocity, target, config, deltaTime - beforeSwitch);
            return true;
        }

        public ISpring<float> To(float value, float delay = 0) {
            if (delay > 0f) {
                hasPendingTarget = true;
                pendingTarget = value;
                pendingDelay = delay;
            } else {
                hasPendingTarget = false;
                target = value;
            }
            return this;
        }

        public ISpring<float> Instant(float value) {
            hasPendingTarget = false;
            this.value = value;
            target = value;
            velocity = 0f;
            return this;
        }

        public float Get() {
            return value;
        }

        public float GetVelocity() {
            return velocity;
        }

        public ISpring<float> AddImpulse(float impulse) {
            velocity += impulse / config.mass;
            return this;
        }
    }
}
