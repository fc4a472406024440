// Part of the Unity engine stand-in: UnityEngine.Random (xorshift128 generator; Range(int) excludes max, Range(float) includes it).
using System;

namespace UnityEngine
{
    public static class Random
    {
        [Serializable]
        public struct State
        {
            internal uint s0, s1, s2, s3;
        }

        static State s = Seeded(Environment.TickCount ^ (int)DateTime.Now.Ticks);

        static State Seeded(int seed)
        {
            State st;
            st.s0 = (uint)seed;
            st.s1 = st.s0 * 1812433253u + 1u;
            st.s2 = st.s1 * 1812433253u + 1u;
            st.s3 = st.s2 * 1812433253u + 1u;
            if ((st.s0 | st.s1 | st.s2 | st.s3) == 0) st.s3 = 1u;
            return st;
        }

        public static void InitState(int seed) { s = Seeded(seed); }
        public static State state { get { return s; } set { s = value; } }

        static uint NextUInt()
        {
            uint t = s.s0 ^ (s.s0 << 11);
            s.s0 = s.s1; s.s1 = s.s2; s.s2 = s.s3;
            s.s3 = s.s3 ^ (s.s3 >> 19) ^ t ^ (t >> 8);
            return s.s3;
        }

        // Uniform in [0, 1], both ends included.
        public static float value { get { return (float)(NextUInt() / (double)uint.MaxValue); } }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // [min, max) when min < max; min when equal; (max, min] when max < min.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive)
            {
                ulong span = (ulong)((long)maxExclusive - minInclusive);
                return (int)(minInclusive + (long)((NextUInt() * span) >> 32));
            }
            ulong back = (ulong)((long)minInclusive - maxExclusive);
            return (int)(minInclusive - (long)((NextUInt() * back) >> 32));
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float ang = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(value);
                return new Vector2(r * Mathf.Cos(ang), r * Mathf.Sin(ang));
            }
        }
        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), ang = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(1f - z * z);
                return new Vector3(r * Mathf.Cos(ang), r * Mathf.Sin(ang), z);
            }
        }
        public static Vector3 insideUnitSphere { get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); } }
        public static Quaternion rotationUniform
        {
            get
            {
                float u1 = value, u2 = Range(0f, 2f * Mathf.PI), u3 = Range(0f, 2f * Mathf.PI);
                float a = Mathf.Sqrt(1f - u1), b = Mathf.Sqrt(u1);
                return new Quaternion(a * Mathf.Sin(u2), a * Mathf.Cos(u2), b * Mathf.Sin(u3), b * Mathf.Cos(u3));
            }
        }
        public static Quaternion rotation { get { return rotationUniform; } }
    }
}
