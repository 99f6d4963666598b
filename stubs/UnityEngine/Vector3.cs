// Stand-in for Unity's UnityEngine.Vector3 (engine stand-in, written from the game's callers).
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3
    {
        public const float kEpsilon = 1E-05f;

        public float x;
        public float y;
        public float z;

        #region Construction
        public Vector3(float pX, float pY, float pZ)
        {
            x = pX;
            y = pY;
            z = pZ;
        }

        public float this[int pIndex]
        {
            get
            {
                switch (pIndex)
                {
                    case 0: return x;
                    case 1: return y;
                    case 2: return z;
                    default: throw new IndexOutOfRangeException("Invalid Vector3 index!");
                }
            }
            set
            {
                switch (pIndex)
                {
                    case 0: x = value; break;
                    case 1: y = value; break;
                    case 2: z = value; break;
                    default: throw new IndexOutOfRangeException("Invalid Vector3 index!");
                }
            }
        }
        #endregion

        #region Constants
        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
        #endregion

        #region Length
        public float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }
        public float sqrMagnitude { get { return x * x + y * y + z * z; } }

        public Vector3 normalized
        {
            get { return Normalize(this); }
        }

        public static Vector3 Normalize(Vector3 pValue)
        {
            float tMagnitude = pValue.magnitude;
            if (tMagnitude > kEpsilon)
            {
                return pValue / tMagnitude;
            }
            return zero;
        }
        #endregion

        #region Static functions
        public static Vector3 Lerp(Vector3 pFrom, Vector3 pTo, float pT)
        {
            pT = Mathf.Clamp01(pT);
            return new Vector3(pFrom.x + (pTo.x - pFrom.x) * pT, pFrom.y + (pTo.y - pFrom.y) * pT, pFrom.z + (pTo.z - pFrom.z) * pT);
        }

        public static Vector3 Scale(Vector3 pA, Vector3 pB)
        {
            return new Vector3(pA.x * pB.x, pA.y * pB.y, pA.z * pB.z);
        }

        public void Scale(Vector3 pScale)
        {
            x *= pScale.x;
            y *= pScale.y;
            z *= pScale.z;
        }

        public static Vector3 Cross(Vector3 pA, Vector3 pB)
        {
            return new Vector3(pA.y * pB.z - pA.z * pB.y, pA.z * pB.x - pA.x * pB.z, pA.x * pB.y - pA.y * pB.x);
        }

        public static float Dot(Vector3 pA, Vector3 pB)
        {
            return pA.x * pB.x + pA.y * pB.y + pA.z * pB.z;
        }

        public static float Distance(Vector3 pA, Vector3 pB)
        {
            return (pA - pB).magnitude;
        }

        public static Vector3 Min(Vector3 pA, Vector3 pB)
        {
            return new Vector3(Mathf.Min(pA.x, pB.x), Mathf.Min(pA.y, pB.y), Mathf.Min(pA.z, pB.z));
        }

        public static Vector3 Max(Vector3 pA, Vector3 pB)
        {
            return new Vector3(Mathf.Max(pA.x, pB.x), Mathf.Max(pA.y, pB.y), Mathf.Max(pA.z, pB.z));
        }
        #endregion

        #region Operators
        public static Vector3 operator +(Vector3 pA, Vector3 pB) { return new Vector3(pA.x + pB.x, pA.y + pB.y, pA.z + pB.z); }
        public static Vector3 operator -(Vector3 pA, Vector3 pB) { return new Vector3(pA.x - pB.x, pA.y - pB.y, pA.z - pB.z); }
        public static Vector3 operator *(Vector3 pA, float pD) { return new Vector3(pA.x * pD, pA.y * pD, pA.z * pD); }
        public static Vector3 operator /(Vector3 pA, float pD) { return new Vector3(pA.x / pD, pA.y / pD, pA.z / pD); }

        public static bool operator ==(Vector3 pLhs, Vector3 pRhs)
        {
            return (pLhs - pRhs).sqrMagnitude < 9.99999944E-11f;
        }

        public static bool operator !=(Vector3 pLhs, Vector3 pRhs)
        {
            return !(pLhs == pRhs);
        }
        #endregion

        #region Object
        public override bool Equals(object pOther)
        {
            if (!(pOther is Vector3))
            {
                return false;
            }
            Vector3 tOther = (Vector3)pOther;
            return x.Equals(tOther.x) && y.Equals(tOther.y) && z.Equals(tOther.z);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
        #endregion
    }
}
