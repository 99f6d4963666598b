// Stand-in for Unity's UnityEngine.Mathf (engine stand-in, written from the game's callers).
using System;

namespace UnityEngine
{
    public struct Mathf
    {
        #region Constants
        public const float PI = 3.14159274f;
        public const float Infinity = float.PositiveInfinity;
        public const float Deg2Rad = 0.0174532924f;
        public const float Rad2Deg = 57.29578f;
        public const float Epsilon = float.Epsilon;
        #endregion

        #region Plain functions
        public static float Sin(float pF) { return (float)Math.Sin(pF); }
        public static float Cos(float pF) { return (float)Math.Cos(pF); }
        public static float Tan(float pF) { return (float)Math.Tan(pF); }
        public static float Acos(float pF) { return (float)Math.Acos(pF); }
        public static float Atan2(float pY, float pX) { return (float)Math.Atan2(pY, pX); }
        public static float Sqrt(float pF) { return (float)Math.Sqrt(pF); }
        public static float Abs(float pF) { return Math.Abs(pF); }
        public static float Pow(float pF, float pP) { return (float)Math.Pow(pF, pP); }
        public static float Exp(float pPower) { return (float)Math.Exp(pPower); }
        public static float Floor(float pF) { return (float)Math.Floor(pF); }
        public static int FloorToInt(float pF) { return (int)Math.Floor(pF); }
        public static int CeilToInt(float pF) { return (int)Math.Ceiling(pF); }
        public static int RoundToInt(float pF) { return (int)Math.Round(pF); }
        #endregion

        #region Min and Max
        public static float Min(float pA, float pB) { return pA < pB ? pA : pB; }
        public static int Min(int pA, int pB) { return pA < pB ? pA : pB; }
        public static float Max(float pA, float pB) { return pA > pB ? pA : pB; }
        public static int Max(int pA, int pB) { return pA > pB ? pA : pB; }

        public static float Max(params float[] pValues)
        {
            if (pValues.Length == 0)
            {
                return 0f;
            }
            float tResult = pValues[0];
            for (int tIndex = 1; tIndex < pValues.Length; tIndex++)
            {
                if (pValues[tIndex] > tResult)
                {
                    tResult = pValues[tIndex];
                }
            }
            return tResult;
        }
        #endregion

        #region Clamping and interpolation
        public static float Clamp(float pValue, float pMin, float pMax)
        {
            if (pValue < pMin)
            {
                return pMin;
            }
            if (pValue > pMax)
            {
                return pMax;
            }
            return pValue;
        }

        public static int Clamp(int pValue, int pMin, int pMax)
        {
            if (pValue < pMin)
            {
                return pMin;
            }
            if (pValue > pMax)
            {
                return pMax;
            }
            return pValue;
        }

        public static float Clamp01(float pValue)
        {
            if (pValue < 0f)
            {
                return 0f;
            }
            if (pValue > 1f)
            {
                return 1f;
            }
            return pValue;
        }

        public static float Lerp(float pFrom, float pTo, float pT)
        {
            return pFrom + (pTo - pFrom) * Clamp01(pT);
        }
        #endregion

        #region Angles and wrapping
        public static float Repeat(float pT, float pLength)
        {
            // Unity clamps this result to the range 0 to pLength, which guards against float
            // rounding; this stub returns it unclamped. For 7.5 and 2 both give 7.5 - 3 * 2 = 1.5.
            return pT - Floor(pT / pLength) * pLength;
        }
        #endregion
    }
}
