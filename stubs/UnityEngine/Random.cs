// Stand-in for Unity's UnityEngine.Random (engine stand-in, written from the game's callers).
using System;

namespace UnityEngine
{
    public sealed class Random
    {
        private static int mSeed = Environment.TickCount;
        private static System.Random mGenerator = new System.Random(mSeed);

        #region Numbers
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
    }
}
