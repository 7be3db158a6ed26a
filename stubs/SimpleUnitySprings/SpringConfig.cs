// Stand-in for the SpringConfig asset of the SimpleUnitySprings library (outside package, not available here).
using UnityEngine;

namespace SimpleUnitySprings {
    public class SpringConfig : ScriptableObject {
        public float stiffness = 170f;
        public float damping = 26f;
        public float mass = 1f;
        // At rest once the distance to the target is within epsilon and the speed within velocityThreshold.
        public float epsilon = 0.001f;
        public float velocityThreshold = 0.001f;
        // Seconds of delay per position in a staggered group (RunAnimationOnEvent.delayIndex).
        public float trailDelay = 0f;

        public static SpringConfig Create(float stiffness, float damping, float mass = 1f, float epsilon = 0.001f, float velocityThreshold = 0.001f) {
            var config = CreateInstance<SpringConfig>();
            config.stiffness = stiffness;
            config.damping = damping;
            config.mass = mass;
            config.epsilon = epsilon;
            config.velocityThreshold = velocityThreshold;
            return config;
        }
    }
}
