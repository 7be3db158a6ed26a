/*
 * Animates a rotation by driving three scalar springs whose values form a rotation vector relative
 * to a base orientation. Each call to To re-anchors the base at the current orientation, zeros the
 * springs and aims them at the logarithm of the rotation still needed to reach the target. Tick
 * advances the three springs and rebuilds the orientation as the base times the exponential of
 * their values. Velocity queries report the springs' rates as a vector or as its length; the
 * quaternion-valued velocity and impulses throw NotSupportedException.
 */
using SimpleUnitySprings.SpringSolvers;
using UnityEngine;

namespace SimpleUnitySprings {
    
    public class QuaternionSpring : ISpring<Quaternion> {
        private readonly Spring x;
        private readonly Spring y;
        private readonly Spring z;
        private readonly SpringConfig config;
        private readonly ISpringSolver solver;

        // We maintain a stable orientation and reconstruct using it.
        private Quaternion qBase;
        /// <summary>
        /// Last evaluated orientation, kept normalized; Get returns it, and To uses it as the new
        /// base.
        /// </summary>
        private Quaternion current;

        /// <summary>
        /// Uses a ReactSpringSolver when the caller supplies none.
        /// </summary>
        public QuaternionSpring(
            Quaternion from,
            Quaternion to,
            SpringConfig config
        ) : this(
            from,
            to,
            config,
            new ReactSpringSolver(1000f)
        ) {
        }

        public QuaternionSpring(
            Quaternion from,
            Quaternion to,
            SpringConfig config,
            ISpringSolver springSolver
        ) {
            this.config = config;
            this.solver = springSolver;

            // Initialize base at `from` and animate rotation vector 0 -> delta
            x = new Spring(0f, 0f, config, springSolver);
            y = new Spring(0f, 0f, config, springSolver);
            z = new Spring(0f, 0f, config, springSolver);

            qBase = NormalizeSafe(from);
            current = qBase;

            // Because the base starts at from, this call aims the springs at log(from⁻¹ · to), so
            // the animation starts at from and heads toward to.
            To(to, 0f);
        }

        public bool Tick(float deltaTime) {
            bool tx = x.Tick(deltaTime);
            bool ty = y.Tick(deltaTime);
            bool tz = z.Tick(deltaTime);

            // When all three Tick calls return false, current keeps its last value and the caller
            // learns that nothing changed.
            if (!tx && !ty && !tz) return false;

            Vector3 r = new Vector3(x.Get(), y.Get(), z.Get());
            // The base is multiplied on the right, so r is read in the base's local frame; for
            // example, with an identity base and r = (0, π/2, 0), current becomes a 90° turn about
            // Y.
            current = qBase * Exp(r);

            // Normalizing again keeps rounding from pulling current off unit length across many
            // ticks.
            current = NormalizeSafe(current);
            return true;
        }

        /// <summary>
        /// The delay is passed through unchanged to every axis spring.
        /// </summary>
        public ISpring<Quaternion> To(Quaternion value, float delay = 0) {
            // 1) Re-anchor base at the latest evaluated orientation.
            Quaternion evaluated = Get();
            qBase = evaluated;

            // 2) Zero the springs so r is computed from an identity displacement.
            x.Instant(0f);
            y.Instant(0f);
            z.Instant(0f);

            // 3) Retarget each spring toward r(value)=log(base⁻¹ * target).
            Quaternion normalized = NormalizeSafe(value);
            // Flipping to w ≥ 0 before Log keeps the angle at π or less; for example, a remaining
            // 270° turn about Z has w = cos 135° < 0, so it is flipped and animated as −90°.
            Vector3 r = Log(EnsureShortestArc(InverseSafe(qBase) * normalized));
            x.To(r.x, delay);
            y.To(r.y, delay);
            z.To(r.z, delay);

            return this;
        }

        /// <summary>
        /// Jumps with no animation: base and current both become the normalized value, and the
        /// springs rest at zero displacement.
        /// </summary>
        public ISpring<Quaternion> Instant(Quaternion value) {
            qBase = NormalizeSafe(value);
            current = qBase;
            x.Instant(0f);
            y.Instant(0f);
            z.Instant(0f);
            return this;
        }

        public Quaternion Get() {
            return current;
        }

        /// <summary>
        /// Scalar velocity for callers that expect a float: the length of the three axis rates.
        /// </summary>
        public float GetVelocity() {
            return GetAngularSpeed();
        }

        // Angular speed (rad/s)
        public float GetAngularSpeed() {
            // The axis rates are rates of the rotation vector in the base frame.
            var axisV = new Vector3(x.GetVelocity(), y.GetVelocity(), z.GetVelocity());
            return axisV.magnitude;
        }

        // Angular velocity vector computed with the same mapping as rotation
        public Vector3 GetAngularVelocity() {
            return new Vector3(
                x.GetVelocity(),
                y.GetVelocity(),
                z.GetVelocity()
            );
        }
        
        // SO(3) exponential map: rotation vector → unit quaternion
        private static Quaternion Exp(Vector3 r) {
            float angle = r.magnitude;
            // Below this size, dividing by the angle would be unstable, so the first-order form is
            // normalized instead.
            if (angle < 1e-6f) {
                // First-order approx for small angles
                return new Quaternion(0.5f * r.x, 0.5f * r.y, 0.5f * r.z, 1f).normalized;
            }

            Vector3 axis = r / angle;
            float half = 0.5f * angle;
            float s = Mathf.Sin(half);
            // For example, r = (0, 0, π) gives angle π, half π/2, s = 1 and cos 0, so the result
            // is (0, 0, 1, 0), a 180° turn about Z.
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, Mathf.Cos(half));
        }

        // SO(3) logarithm map: unit quaternion → rotation vector
        private static Vector3 Log(Quaternion q) {
            q = NormalizeSafe(q);
            // The clamp keeps Acos defined when rounding pushes w just past ±1.
            float qw = Mathf.Clamp(q.w, -1f, 1f);
            float angle = 2f * Mathf.Acos(qw);
            float sinHalf = Mathf.Sqrt(1f - qw * qw);
            // A sinHalf near zero means w is near ±1; since To flips to w ≥ 0 before calling Log,
            // there it is the near-identity case. For example, w = cos 45° and z = sin 45° give
            // angle π/2 and axis (0, 0, 1), so Log returns (0, 0, π/2).
            if (sinHalf < 1e-6f) {
                // Small-angle approx: r ≈ 2 * v
                return new Vector3(q.x, q.y, q.z) * 2f;
            }

            Vector3 axis = new Vector3(q.x / sinHalf, q.y / sinHalf, q.z / sinHalf);
            return axis * angle;
        }

        // Utility: inverse of the normalized quaternion
        private static Quaternion InverseSafe(Quaternion q) {
            return Quaternion.Inverse(NormalizeSafe(q));
        }

        private static Quaternion NormalizeSafe(Quaternion q) {
            float m = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            // A near-zero input, such as an all-zero quaternion, becomes the identity rather than
            // being divided by its tiny length.
            if (m < 1e-8f) return Quaternion.identity;
            float inv = 1f / m;
            return new Quaternion(q.x * inv, q.y * inv, q.z * inv, q.w * inv);
        }

        // Ensure shortest-arc by flipping sign when the resulting rotation would be the
        // long way around.
        private static Quaternion EnsureShortestArc(Quaternion q) {
            // q and −q are the same rotation, so negating every component only moves w to the
            // non-negative side.
            if (q.w < 0f) return new Quaternion(-q.x, -q.y, -q.z, -q.w);
            return q;
        }

        /// <summary>
        /// No quaternion-valued velocity is produced; callers use GetVelocity's float or
        /// GetAngularVelocity.
        /// </summary>
        Quaternion ISpring<Quaternion>.GetVelocity() {
            throw new System.NotSupportedException();
        }

        public ISpring<Quaternion> AddImpulse(Quaternion impulse) {
            throw new System.NotSupportedException();
        }
    }
}
