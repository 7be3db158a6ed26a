// Stand-in for UnityEngine's Mathf and Random (Unity engine, not available here): float math helpers,
// 2D gradient noise, and a process-wide random generator.
using System;

namespace UnityEngine {
    public static class Mathf {
        public const float PI = MathF.PI;
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;
        public static readonly float Epsilon = float.Epsilon;

        public static float Abs(float f) => MathF.Abs(f);
        public static int Abs(int value) => Math.Abs(value);
        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
        public static float Tan(float f) => MathF.Tan(f);
        public static float Acos(float f) => MathF.Acos(f);
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
        public static float Sqrt(float f) => MathF.Sqrt(f);
        public static float Pow(float f, float p) => MathF.Pow(f, p);

        public static float Ceil(float f) => MathF.Ceiling(f);
        public static float Round(float f) => MathF.Round(f);
        public static int CeilToInt(float f) => (int)MathF.Ceiling(f);
        public static int FloorToInt(float f) => (int)MathF.Floor(f);
        public static int RoundToInt(float f) => (int)MathF.Round(f);

        public static float Min(float a, float b) => a < b ? a : b;
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => value < 0f ? 0f : value > 1f ? 1f : value;

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float InverseLerp(float a, float b, float value) => a != b ? Clamp01((value - a) / (b - a)) : 0f;

        /// <summary>
        /// MathF.Sign gives 0 for 0 and throws ArithmeticException for NaN, while Unity's
        /// Mathf.Sign gives 1 for 0 and -1 for NaN. So with equal inputs and a negative maxDelta
        /// this returns current where Unity returns current + maxDelta, and a NaN difference throws
        /// here.
        /// </summary>
        public static float MoveTowards(float current, float target, float maxDelta) =>
            Abs(target - current) <= maxDelta ? target : current + MathF.Sign(target - current) * maxDelta;

        // Equal within a relative tolerance of 1e-6, or a few float epsilons near zero.
        public static bool Approximately(float a, float b) =>
            Abs(b - a) < Max(1e-6f * Max(Abs(a), Abs(b)), Epsilon * 8f);

        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime) =>
            SmoothDamp(current, target, ref currentVelocity, smoothTime, float.PositiveInfinity, Time.deltaTime);

        // One step of a critically damped spring with angular frequency 2/smoothTime; the exponential decay
        // is approximated by 1/(1 + k + 0.48k^2 + 0.235k^3). The result never passes the target.
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime) {
            smoothTime = Max(0.0001f, smoothTime);
            float omega = 2f / smoothTime;
            float k = omega * deltaTime;
            float decay = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
            float maxChange = maxSpeed * smoothTime;
            float change = Clamp(current - target, -maxChange, maxChange);
            float goal = current - change;
            float temp = (currentVelocity + omega * change) * deltaTime;
            currentVelocity = (currentVelocity - omega * temp) * decay;
            float output = goal + (change + temp) * decay;
            if ((target - current > 0f) == (output > target) && output != target) {
                output = target;
                currentVelocity = 0f;
            }
            return output;
        }

        // Perlin gradient noise over the plane, in 0..1 (0.5 at every integer lattice point).
        public static float PerlinNoise(float x, float y) {
            float fx = MathF.Floor(x), fy = MathF.Floor(y);
            int ix = (int)fx, iy = (int)fy;
            float dx = x - fx, dy = y - fy;
            float u = Fade(dx), v = Fade(dy);
            float n00 = Grad(ix, iy, dx, dy), n10 = Grad(ix + 1, iy, dx - 1f, dy);
            float n01 = Grad(ix, iy + 1, dx, dy - 1f), n11 = Grad(ix + 1, iy + 1, dx - 1f, dy - 1f);
            // The final clamp keeps every result within 0..1, whereas Unity's noise can come out
            // slightly below 0 or above 1.
            float n = LerpU(LerpU(n00, n10, u), LerpU(n01, n11, u), v);
            // With unit gradients |n| <= sqrt(1/2).
            return Clamp01(0.5f + n * 0.70710678f);
        }

        static float LerpU(float a, float b, float t) => a + (b - a) * t;
        static float Fade(float t) => t * t * t * (t * (t * 6f - 15f) + 10f);

        static float Grad(int ix, int iy, float dx, float dy) {
            uint h = (uint)ix * 0x8da6b343u ^ (uint)iy * 0xd8163841u;
            h ^= h >> 15; h *= 0x2c1b3c6du; h ^= h >> 12; h *= 0x297a2d39u; h ^= h >> 15;
            float angle = (h & 7) * (MathF.PI / 4f);
            return MathF.Cos(angle) * dx + MathF.Sin(angle) * dy;
        }
    }

    public static class Random {
        /// <summary>
        /// Seeded once by the runtime and shared by every caller; unlike Unity's Random, nothing
        /// here can set a seed or state to replay a sequence.
        /// </summary>
        static readonly System.Random generator = new System.Random();

        // Inclusive of both ends.
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * (float)(generator.Next(0, 0x1000001) / (double)0x1000000);

        // The upper bound is exclusive; equal bounds give min; a max below min gives a value in (max, min].
        public static int Range(int minInclusive, int maxExclusive) {
            if (maxExclusive > minInclusive) return (int)generator.NextInt64(minInclusive, maxExclusive);
            if (maxExclusive == minInclusive) return minInclusive;
            return (int)(minInclusive - generator.NextInt64(0, (long)minInclusive - maxExclusive));
        }
    }
}
