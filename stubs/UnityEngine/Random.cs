// Stand-in for Unity's UnityEngine.Random (engine stand-in, written from the game's callers).
using System;

namespace UnityEngine
{
    public sealed class Random
    {
        private static int mSeed = Environment.TickCount;
        private static System.Random mGenerator = new System.Random(mSeed);

        #region Seed
        public static int seed
        {
            get { return mSeed; }
            set
            {
                mSeed = value;
                mGenerator = new System.Random(value);
            }
        }
        #endregion

        #region Numbers
        // Between 0 and 1, both ends included.
        public static float value
        {
            get { return (float)(mGenerator.Next() / (double)(int.MaxValue - 1)); }
        }

        public static float Range(float pMin, float pMax)
        {
            float tT = value;
            return pMin + (pMax - pMin) * tT;
        }

        // The upper bound is excluded; with pMin > pMax the result lies in (pMax, pMin].
        public static int Range(int pMin, int pMax)
        {
            if (pMin < pMax)
            {
                return (int)(pMin + NextLong((long)pMax - pMin));
            }
            if (pMin > pMax)
            {
                return (int)(pMin - NextLong((long)pMin - pMax));
            }
            return pMin;
        }

        private static long NextLong(long pCount)
        {
            if (pCount <= int.MaxValue)
            {
                return mGenerator.Next((int)pCount);
            }
            return (long)(mGenerator.NextDouble() * pCount);
        }
        #endregion

        #region Points
        public static Vector2 insideUnitCircle
        {
            get
            {
                float tAngle = Range(0f, 2f * Mathf.PI);
                float tRadius = Mathf.Sqrt(value);
                return new Vector2(Mathf.Cos(tAngle) * tRadius, Mathf.Sin(tAngle) * tRadius);
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float tZ = Range(-1f, 1f);
                float tAngle = Range(0f, 2f * Mathf.PI);
                float tRing = Mathf.Sqrt(Mathf.Max(0f, 1f - tZ * tZ));
                return new Vector3(Mathf.Cos(tAngle) * tRing, Mathf.Sin(tAngle) * tRing, tZ);
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                float tRadius = Mathf.Pow(value, 1f / 3f);
                return onUnitSphere * tRadius;
            }
        }
        #endregion
    }
}
