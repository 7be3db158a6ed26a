// Stand-in for SpringSolvers.ReactSpringSolver of the SimpleUnitySprings library (outside package, not available here).
using System;

namespace SimpleUnitySprings.SpringSolvers {
    // Damped spring in the style of react-spring: force = -stiffness * displacement - damping * velocity,
    // integrated with semi-implicit Euler in fixed sub-steps of 1 / stepsPerSecond seconds.
    public class ReactSpringSolver : ISpringSolver {
        private readonly float stepSeconds;

        public ReactSpringSolver(float stepsPerSecond) {
            stepSeconds = 1f / stepsPerSecond;
        }

        public bool Solve(ref float value, ref float velocity, float target, SpringConfig config, float deltaTime) {
            if (IsAtRest(value, velocity, target, config)) {
                if (value == target && velocity == 0f) return false;
                value = target;
                velocity = 0f;
                return true;
            }

            float remaining = deltaTime;
            while (remaining > 0f) {
                float step = MathF.Min(stepSeconds, remaining);
                float acceleration = (-config.stiffness * (value - target) - config.damping * velocity) / config.mass;
                velocity += acceleration * step;
                value += velocity * step;
                remaining -= step;
                if (IsAtRest(value, velocity, target, config)) {
                    value = target;
                    velocity = 0f;
                    break;
                }
            }
            return true;
        }

        private static bool IsAtRest(float value, float velocity, float target, SpringConfig config) {
            return MathF.Abs(value - target) <= config.epsilon && MathF.Abs(velocity) <= config.velocityThreshold;
        }
    }
}
