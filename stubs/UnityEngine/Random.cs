// Stand-in for Unity's UnityEngine.Random (engine stand-in, written from the game's callers).
using System;

namespace UnityEngine
{
    public sealed class Random
    {
        private static int sSeed = Environment.TickCount;
        private static System.Random sGenerator = new System.Random(sSeed);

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
                return sGenerator.Next((int)pCount);
            }
            return (long)(sGenerator.NextDouble() * pCount);
        }
        #endregion
    }
}
