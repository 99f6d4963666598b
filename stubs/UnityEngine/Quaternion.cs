// Stand-in for Unity's UnityEngine.Quaternion (engine stand-in, written from the game's callers).
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Quaternion
    {
        public const float kEpsilon = 1E-06f;

        public float x;
        public float y;
        public float z;
        public float w;

        #region Construction
        public Quaternion(float pX, float pY, float pZ, float pW)
        {
            x = pX;
            y = pY;
            z = pZ;
            w = pW;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public static Quaternion Euler(float pX, float pY, float pZ)
        {
            float tHalf = Mathf.Deg2Rad * 0.5f;
            float tSx = Mathf.Sin(pX * tHalf);
            float tCx = Mathf.Cos(pX * tHalf);
            float tSy = Mathf.Sin(pY * tHalf);
            float tCy = Mathf.Cos(pY * tHalf);
            float tSz = Mathf.Sin(pZ * tHalf);
            float tCz = Mathf.Cos(pZ * tHalf);
            // Unity applies z first, then x, then y: q = qY * qX * qZ.
            return new Quaternion(
                tCy * tSx * tCz + tSy * tCx * tSz,
                tSy * tCx * tCz - tCy * tSx * tSz,
                tCy * tCx * tSz - tSy * tSx * tCz,
                tCy * tCx * tCz + tSy * tSx * tSz);
        }

        public static Quaternion Euler(Vector3 pEuler)
        {
            return Euler(pEuler.x, pEuler.y, pEuler.z);
        }

        public static Quaternion LookRotation(Vector3 pForward)
        {
            return LookRotation(pForward, Vector3.up);
        }

        public static Quaternion LookRotation(Vector3 pForward, Vector3 pUpwards)
        {
            float tMagnitude = pForward.magnitude;
            if (tMagnitude < Vector3.kEpsilon)
            {
                // Unity writes this message to its own log, but the stub writes it to standard
                // error instead, and still returns identity as Unity does.
                Console.Error.WriteLine("Look rotation viewing vector is zero");
                return identity;
            }
            Vector3 tZ = pForward / tMagnitude;
            Vector3 tX = Vector3.Cross(pUpwards, tZ);
            float tXMagnitude = tX.magnitude;
            if (tXMagnitude < Vector3.kEpsilon)
            {
                return FromToRotation(Vector3.forward, tZ);
            }
            tX = tX / tXMagnitude;
            Vector3 tY = Vector3.Cross(tZ, tX);
            return FromBasis(tX, tY, tZ);
        }

        public static Quaternion FromToRotation(Vector3 pFromDirection, Vector3 pToDirection)
        {
            Vector3 tFrom = pFromDirection.normalized;
            Vector3 tTo = pToDirection.normalized;
            if (tFrom == Vector3.zero || tTo == Vector3.zero)
            {
                return identity;
            }
            float tDot = Vector3.Dot(tFrom, tTo);
            if (tDot > 1f - kEpsilon)
            {
                return identity;
            }
            if (tDot < -1f + kEpsilon)
            {
                // Opposite directions: half a turn about an axis at right angles to the start.
                Vector3 tPick;
                float tAx = Mathf.Abs(tFrom.x);
                float tAy = Mathf.Abs(tFrom.y);
                float tAz = Mathf.Abs(tFrom.z);
                if (tAx < tAy)
                {
                    tPick = tAx < tAz ? Vector3.right : Vector3.forward;
                }
                else
                {
                    tPick = tAy < tAz ? Vector3.up : Vector3.forward;
                }
                Vector3 tAxis = Vector3.Cross(tPick, tFrom).normalized;
                return new Quaternion(tAxis.x, tAxis.y, tAxis.z, 0f);
            }
            Vector3 tCross = Vector3.Cross(tFrom, tTo);
            return Normalize(new Quaternion(tCross.x, tCross.y, tCross.z, 1f + tDot));
        }

        private static Quaternion FromBasis(Vector3 pX, Vector3 pY, Vector3 pZ)
        {
            // Columns of the rotation matrix are pX, pY, pZ.
            float tM00 = pX.x, tM01 = pY.x, tM02 = pZ.x;
            float tM10 = pX.y, tM11 = pY.y, tM12 = pZ.y;
            float tM20 = pX.z, tM21 = pY.z, tM22 = pZ.z;
            float tTrace = tM00 + tM11 + tM22;
            Quaternion tQ;
            if (tTrace > 0f)
            {
                float tS = Mathf.Sqrt(tTrace + 1f) * 2f;
                tQ = new Quaternion((tM21 - tM12) / tS, (tM02 - tM20) / tS, (tM10 - tM01) / tS, 0.25f * tS);
            }
            else if (tM00 > tM11 && tM00 > tM22)
            {
                float tS = Mathf.Sqrt(1f + tM00 - tM11 - tM22) * 2f;
                tQ = new Quaternion(0.25f * tS, (tM01 + tM10) / tS, (tM02 + tM20) / tS, (tM21 - tM12) / tS);
            }
            else if (tM11 > tM22)
            {
                float tS = Mathf.Sqrt(1f + tM11 - tM00 - tM22) * 2f;
                tQ = new Quaternion((tM01 + tM10) / tS, 0.25f * tS, (tM12 + tM21) / tS, (tM02 - tM20) / tS);
            }
            else
            {
                float tS = Mathf.Sqrt(1f + tM22 - tM00 - tM11) * 2f;
                tQ = new Quaternion((tM02 + tM20) / tS, (tM12 + tM21) / tS, 0.25f * tS, (tM10 - tM01) / tS);
            }
            return Normalize(tQ);
        }

        private static Quaternion Normalize(Quaternion pQ)
        {
            float tMagnitude = Mathf.Sqrt(Dot(pQ, pQ));
            if (tMagnitude < Mathf.Epsilon)
            {
                return identity;
            }
            return new Quaternion(pQ.x / tMagnitude, pQ.y / tMagnitude, pQ.z / tMagnitude, pQ.w / tMagnitude);
        }
        #endregion

        #region Euler angles
        public Vector3 eulerAngles
        {
            get
            {
                // Rotation matrix entries needed for the z-x-y decomposition.
                float tM00 = 1f - 2f * (y * y + z * z);
                float tM02 = 2f * (x * z + w * y);
                float tM10 = 2f * (x * y + w * z);
                float tM11 = 1f - 2f * (x * x + z * z);
                float tM12 = 2f * (y * z - w * x);
                float tM20 = 2f * (x * z - w * y);
                float tM22 = 1f - 2f * (x * x + y * y);
                float tCosX = Mathf.Sqrt(tM10 * tM10 + tM11 * tM11);
                float tX = Mathf.Atan2(-tM12, tCosX);
                float tY;
                float tZ;
                if (tCosX > 5E-04f)
                {
                    tY = Mathf.Atan2(tM02, tM22);
                    tZ = Mathf.Atan2(tM10, tM11);
                }
                else
                {
                    // Looking straight up or down: z folds into y.
                    tY = Mathf.Atan2(-tM20, tM00);
                    tZ = 0f;
                }
                return new Vector3(MakePositive(tX * Mathf.Rad2Deg), MakePositive(tY * Mathf.Rad2Deg), MakePositive(tZ * Mathf.Rad2Deg));
            }
            set
            {
                this = Euler(value);
            }
        }

        private static float MakePositive(float pAngle)
        {
            float tAngle = pAngle % 360f;
            if (tAngle < 0f)
            {
                tAngle += 360f;
            }
            if (tAngle >= 360f)
            {
                tAngle -= 360f;
            }
            return tAngle;
        }
        #endregion

        #region Static functions
        public static float Dot(Quaternion pA, Quaternion pB)
        {
            return pA.x * pB.x + pA.y * pB.y + pA.z * pB.z + pA.w * pB.w;
        }

        public static Quaternion Inverse(Quaternion pRotation)
        {
            float tSqr = Dot(pRotation, pRotation);
            if (tSqr < Mathf.Epsilon)
            {
                return pRotation;
            }
            return new Quaternion(-pRotation.x / tSqr, -pRotation.y / tSqr, -pRotation.z / tSqr, pRotation.w / tSqr);
        }

        public static Quaternion Slerp(Quaternion pFrom, Quaternion pTo, float pT)
        {
            return SlerpUnclamped(pFrom, pTo, Mathf.Clamp01(pT));
        }

        private static Quaternion SlerpUnclamped(Quaternion pFrom, Quaternion pTo, float pT)
        {
            float tDot = Dot(pFrom, pTo);
            if (tDot < 0f)
            {
                tDot = -tDot;
                pTo = new Quaternion(-pTo.x, -pTo.y, -pTo.z, -pTo.w);
            }
            float tScaleFrom;
            float tScaleTo;
            if (tDot < 0.95f)
            {
                float tAngle = Mathf.Acos(Mathf.Min(tDot, 1f));
                float tSin = Mathf.Sin(tAngle);
                tScaleFrom = Mathf.Sin((1f - pT) * tAngle) / tSin;
                tScaleTo = Mathf.Sin(pT * tAngle) / tSin;
            }
            else
            {
                tScaleFrom = 1f - pT;
                tScaleTo = pT;
            }
            return Normalize(new Quaternion(
                pFrom.x * tScaleFrom + pTo.x * tScaleTo,
                pFrom.y * tScaleFrom + pTo.y * tScaleTo,
                pFrom.z * tScaleFrom + pTo.z * tScaleTo,
                pFrom.w * tScaleFrom + pTo.w * tScaleTo));
        }
        #endregion

        #region Operators
        public static Quaternion operator *(Quaternion pLhs, Quaternion pRhs)
        {
            return new Quaternion(
                pLhs.w * pRhs.x + pLhs.x * pRhs.w + pLhs.y * pRhs.z - pLhs.z * pRhs.y,
                pLhs.w * pRhs.y + pLhs.y * pRhs.w + pLhs.z * pRhs.x - pLhs.x * pRhs.z,
                pLhs.w * pRhs.z + pLhs.z * pRhs.w + pLhs.x * pRhs.y - pLhs.y * pRhs.x,
                pLhs.w * pRhs.w - pLhs.x * pRhs.x - pLhs.y * pRhs.y - pLhs.z * pRhs.z);
        }

        public static Vector3 operator *(Quaternion pRotation, Vector3 pPoint)
        {
            float tX2 = pRotation.x * 2f;
            float tY2 = pRotation.y * 2f;
            float tZ2 = pRotation.z * 2f;
            float tXX = pRotation.x * tX2;
            float tYY = pRotation.y * tY2;
            float tZZ = pRotation.z * tZ2;
            float tXY = pRotation.x * tY2;
            float tXZ = pRotation.x * tZ2;
            float tYZ = pRotation.y * tZ2;
            float tWX = pRotation.w * tX2;
            float tWY = pRotation.w * tY2;
            float tWZ = pRotation.w * tZ2;
            return new Vector3(
                (1f - (tYY + tZZ)) * pPoint.x + (tXY - tWZ) * pPoint.y + (tXZ + tWY) * pPoint.z,
                (tXY + tWZ) * pPoint.x + (1f - (tXX + tZZ)) * pPoint.y + (tYZ - tWX) * pPoint.z,
                (tXZ - tWY) * pPoint.x + (tYZ + tWX) * pPoint.y + (1f - (tXX + tYY)) * pPoint.z);
        }
        #endregion

        #region Object
        public override bool Equals(object pOther)
        {
            if (!(pOther is Quaternion))
            {
                return false;
            }
            Quaternion tOther = (Quaternion)pOther;
            return x.Equals(tOther.x) && y.Equals(tOther.y) && z.Equals(tOther.z) && w.Equals(tOther.w);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
        }
        #endregion
    }
}
