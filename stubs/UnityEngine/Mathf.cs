// Stand-in for Unity's UnityEngine.Mathf (engine stand-in, written from the game's callers).
using System;

namespace UnityEngine
{
    public struct Mathf
    {
        #region Constants
        public const float PI = 3.14159274f;
        public const float Infinity = float.PositiveInfinity;
        public const float NegativeInfinity = float.NegativeInfinity;
        public const float Deg2Rad = 0.0174532924f;
        public const float Rad2Deg = 57.29578f;
        public const float Epsilon = float.Epsilon;
        #endregion

        #region Plain functions
        public static float Sin(float pF) { return (float)Math.Sin(pF); }
        public static float Cos(float pF) { return (float)Math.Cos(pF); }
        public static float Tan(float pF) { return (float)Math.Tan(pF); }
        public static float Asin(float pF) { return (float)Math.Asin(pF); }
        public static float Acos(float pF) { return (float)Math.Acos(pF); }
        public static float Atan(float pF) { return (float)Math.Atan(pF); }
        public static float Atan2(float pY, float pX) { return (float)Math.Atan2(pY, pX); }
        public static float Sqrt(float pF) { return (float)Math.Sqrt(pF); }
        public static float Abs(float pF) { return Math.Abs(pF); }
        public static int Abs(int pValue) { return Math.Abs(pValue); }
        public static float Pow(float pF, float pP) { return (float)Math.Pow(pF, pP); }
        public static float Exp(float pPower) { return (float)Math.Exp(pPower); }
        public static float Log(float pF) { return (float)Math.Log(pF); }
        public static float Log(float pF, float pP) { return (float)Math.Log(pF, pP); }
        public static float Log10(float pF) { return (float)Math.Log10(pF); }
        public static float Floor(float pF) { return (float)Math.Floor(pF); }
        public static float Ceil(float pF) { return (float)Math.Ceiling(pF); }
        public static float Round(float pF) { return (float)Math.Round(pF); }
        public static int FloorToInt(float pF) { return (int)Math.Floor(pF); }
        public static int CeilToInt(float pF) { return (int)Math.Ceiling(pF); }
        public static int RoundToInt(float pF) { return (int)Math.Round(pF); }
        public static float Sign(float pF) { return pF >= 0f ? 1f : -1f; }
        #endregion

        #region Min and Max
        public static float Min(float pA, float pB) { return pA < pB ? pA : pB; }
        public static int Min(int pA, int pB) { return pA < pB ? pA : pB; }
        public static float Max(float pA, float pB) { return pA > pB ? pA : pB; }
        public static int Max(int pA, int pB) { return pA > pB ? pA : pB; }

        public static float Min(params float[] pValues)
        {
            if (pValues.Length == 0)
            {
                return 0f;
            }
            float tResult = pValues[0];
            for (int tIndex = 1; tIndex < pValues.Length; tIndex++)
            {
                if (pValues[tIndex] < tResult)
                {
                    tResult = pValues[tIndex];
                }
            }
            return tResult;
        }

        public static int Min(params int[] pValues)
        {
            if (pValues.Length == 0)
            {
                return 0;
            }
            int tResult = pValues[0];
            for (int tIndex = 1; tIndex < pValues.Length; tIndex++)
            {
                if (pValues[tIndex] < tResult)
                {
                    tResult = pValues[tIndex];
                }
            }
            return tResult;
        }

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

        public static int Max(params int[] pValues)
        {
            if (pValues.Length == 0)
            {
                return 0;
            }
            int tResult = pValues[0];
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

        public static float LerpAngle(float pA, float pB, float pT)
        {
            float tDelta = Repeat(pB - pA, 360f);
            if (tDelta > 180f)
            {
                tDelta -= 360f;
            }
            return pA + tDelta * Clamp01(pT);
        }

        public static float InverseLerp(float pFrom, float pTo, float pValue)
        {
            if (pFrom < pTo)
            {
                if (pValue < pFrom)
                {
                    return 0f;
                }
                if (pValue > pTo)
                {
                    return 1f;
                }
                return (pValue - pFrom) / (pTo - pFrom);
            }
            if (pFrom <= pTo)
            {
                return 0f;
            }
            if (pValue < pTo)
            {
                return 1f;
            }
            if (pValue > pFrom)
            {
                return 0f;
            }
            return 1f - (pValue - pTo) / (pFrom - pTo);
        }

        public static float MoveTowards(float pCurrent, float pTarget, float pMaxDelta)
        {
            if (Abs(pTarget - pCurrent) <= pMaxDelta)
            {
                return pTarget;
            }
            return pCurrent + Sign(pTarget - pCurrent) * pMaxDelta;
        }

        public static float SmoothStep(float pFrom, float pTo, float pT)
        {
            pT = Clamp01(pT);
            pT = -2f * pT * pT * pT + 3f * pT * pT;
            return pTo * pT + pFrom * (1f - pT);
        }

        public static float SmoothDamp(float pCurrent, float pTarget, ref float pCurrentVelocity, float pSmoothTime)
        {
            return SmoothDamp(pCurrent, pTarget, ref pCurrentVelocity, pSmoothTime, Infinity, Time.deltaTime);
        }

        public static float SmoothDamp(float pCurrent, float pTarget, ref float pCurrentVelocity, float pSmoothTime, float pMaxSpeed)
        {
            return SmoothDamp(pCurrent, pTarget, ref pCurrentVelocity, pSmoothTime, pMaxSpeed, Time.deltaTime);
        }

        public static float SmoothDamp(float pCurrent, float pTarget, ref float pCurrentVelocity, float pSmoothTime, float pMaxSpeed, float pDeltaTime)
        {
            pSmoothTime = Max(0.0001f, pSmoothTime);
            float tOmega = 2f / pSmoothTime;
            float tX = tOmega * pDeltaTime;
            float tExp = 1f / (1f + tX + 0.48f * tX * tX + 0.235f * tX * tX * tX);
            float tChange = pCurrent - pTarget;
            float tOriginalTo = pTarget;
            float tMaxChange = pMaxSpeed * pSmoothTime;
            tChange = Clamp(tChange, -tMaxChange, tMaxChange);
            pTarget = pCurrent - tChange;
            float tTemp = (pCurrentVelocity + tOmega * tChange) * pDeltaTime;
            pCurrentVelocity = (pCurrentVelocity - tOmega * tTemp) * tExp;
            float tResult = pTarget + (tChange + tTemp) * tExp;
            if (tOriginalTo - pCurrent > 0f == tResult > tOriginalTo)
            {
                tResult = tOriginalTo;
                pCurrentVelocity = (tResult - tOriginalTo) / pDeltaTime;
            }
            return tResult;
        }
        #endregion

        #region Angles and wrapping
        public static float Repeat(float pT, float pLength)
        {
            return pT - Floor(pT / pLength) * pLength;
        }

        public static float PingPong(float pT, float pLength)
        {
            pT = Repeat(pT, pLength * 2f);
            return pLength - Abs(pT - pLength);
        }

        public static float DeltaAngle(float pCurrent, float pTarget)
        {
            float tDelta = Repeat(pTarget - pCurrent, 360f);
            if (tDelta > 180f)
            {
                tDelta -= 360f;
            }
            return tDelta;
        }

        public static bool Approximately(float pA, float pB)
        {
            return Abs(pB - pA) < Max(1E-06f * Max(Abs(pA), Abs(pB)), Epsilon * 8f);
        }
        #endregion
    }
}
