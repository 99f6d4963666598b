// Stand-in for Unity's UnityEngine.Vector4 (engine stand-in, written from the game's callers).
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector4
    {
        public const float kEpsilon = 1E-05f;

        public float x;
        public float y;
        public float z;
        public float w;

        #region Construction
        public Vector4(float pX, float pY, float pZ, float pW)
        {
            x = pX;
            y = pY;
            z = pZ;
            w = pW;
        }

        public Vector4(float pX, float pY, float pZ)
        {
            x = pX;
            y = pY;
            z = pZ;
            w = 0f;
        }

        public Vector4(float pX, float pY)
        {
            x = pX;
            y = pY;
            z = 0f;
            w = 0f;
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
                    case 3: return w;
                    default: throw new IndexOutOfRangeException("Invalid Vector4 index!");
                }
            }
            set
            {
                switch (pIndex)
                {
                    case 0: x = value; break;
                    case 1: y = value; break;
                    case 2: z = value; break;
                    case 3: w = value; break;
                    default: throw new IndexOutOfRangeException("Invalid Vector4 index!");
                }
            }
        }

        public void Set(float pX, float pY, float pZ, float pW)
        {
            x = pX;
            y = pY;
            z = pZ;
            w = pW;
        }
        #endregion

        #region Constants
        public static Vector4 zero { get { return new Vector4(0f, 0f, 0f, 0f); } }
        public static Vector4 one { get { return new Vector4(1f, 1f, 1f, 1f); } }
        #endregion

        #region Length
        public float magnitude { get { return Mathf.Sqrt(Dot(this, this)); } }
        public float sqrMagnitude { get { return Dot(this, this); } }

        public Vector4 normalized
        {
            get { return Normalize(this); }
        }

        public static Vector4 Normalize(Vector4 pValue)
        {
            float tMagnitude = pValue.magnitude;
            if (tMagnitude > kEpsilon)
            {
                return pValue / tMagnitude;
            }
            return zero;
        }

        public void Normalize()
        {
            this = Normalize(this);
        }
        #endregion

        #region Static functions
        public static Vector4 Lerp(Vector4 pFrom, Vector4 pTo, float pT)
        {
            pT = Mathf.Clamp01(pT);
            return new Vector4(pFrom.x + (pTo.x - pFrom.x) * pT, pFrom.y + (pTo.y - pFrom.y) * pT,
                pFrom.z + (pTo.z - pFrom.z) * pT, pFrom.w + (pTo.w - pFrom.w) * pT);
        }

        public static Vector4 MoveTowards(Vector4 pCurrent, Vector4 pTarget, float pMaxDistanceDelta)
        {
            Vector4 tDelta = pTarget - pCurrent;
            float tMagnitude = tDelta.magnitude;
            if (tMagnitude <= pMaxDistanceDelta || tMagnitude == 0f)
            {
                return pTarget;
            }
            return pCurrent + tDelta / tMagnitude * pMaxDistanceDelta;
        }

        public static Vector4 Scale(Vector4 pA, Vector4 pB)
        {
            return new Vector4(pA.x * pB.x, pA.y * pB.y, pA.z * pB.z, pA.w * pB.w);
        }

        public void Scale(Vector4 pScale)
        {
            x *= pScale.x;
            y *= pScale.y;
            z *= pScale.z;
            w *= pScale.w;
        }

        public static float Dot(Vector4 pA, Vector4 pB)
        {
            return pA.x * pB.x + pA.y * pB.y + pA.z * pB.z + pA.w * pB.w;
        }

        public static Vector4 Project(Vector4 pA, Vector4 pB)
        {
            return pB * Dot(pA, pB) / Dot(pB, pB);
        }

        public static float Distance(Vector4 pA, Vector4 pB)
        {
            return (pA - pB).magnitude;
        }

        public static Vector4 Min(Vector4 pA, Vector4 pB)
        {
            return new Vector4(Mathf.Min(pA.x, pB.x), Mathf.Min(pA.y, pB.y), Mathf.Min(pA.z, pB.z), Mathf.Min(pA.w, pB.w));
        }

        public static Vector4 Max(Vector4 pA, Vector4 pB)
        {
            return new Vector4(Mathf.Max(pA.x, pB.x), Mathf.Max(pA.y, pB.y), Mathf.Max(pA.z, pB.z), Mathf.Max(pA.w, pB.w));
        }
        #endregion

        #region Operators
        public static Vector4 operator +(Vector4 pA, Vector4 pB) { return new Vector4(pA.x + pB.x, pA.y + pB.y, pA.z + pB.z, pA.w + pB.w); }
        public static Vector4 operator -(Vector4 pA, Vector4 pB) { return new Vector4(pA.x - pB.x, pA.y - pB.y, pA.z - pB.z, pA.w - pB.w); }
        public static Vector4 operator -(Vector4 pA) { return new Vector4(-pA.x, -pA.y, -pA.z, -pA.w); }
        public static Vector4 operator *(Vector4 pA, float pD) { return new Vector4(pA.x * pD, pA.y * pD, pA.z * pD, pA.w * pD); }
        public static Vector4 operator *(float pD, Vector4 pA) { return new Vector4(pA.x * pD, pA.y * pD, pA.z * pD, pA.w * pD); }
        public static Vector4 operator /(Vector4 pA, float pD) { return new Vector4(pA.x / pD, pA.y / pD, pA.z / pD, pA.w / pD); }

        public static bool operator ==(Vector4 pLhs, Vector4 pRhs)
        {
            return (pLhs - pRhs).sqrMagnitude < 9.99999944E-11f;
        }

        public static bool operator !=(Vector4 pLhs, Vector4 pRhs)
        {
            return !(pLhs == pRhs);
        }

        public static implicit operator Vector4(Vector3 pV)
        {
            return new Vector4(pV.x, pV.y, pV.z, 0f);
        }

        public static implicit operator Vector3(Vector4 pV)
        {
            return new Vector3(pV.x, pV.y, pV.z);
        }

        public static implicit operator Vector4(Vector2 pV)
        {
            return new Vector4(pV.x, pV.y, 0f, 0f);
        }

        public static implicit operator Vector2(Vector4 pV)
        {
            return new Vector2(pV.x, pV.y);
        }
        #endregion

        #region Object
        public override bool Equals(object pOther)
        {
            if (!(pOther is Vector4))
            {
                return false;
            }
            Vector4 tOther = (Vector4)pOther;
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

        public string ToString(string pFormat)
        {
            return string.Format("({0}, {1}, {2}, {3})", x.ToString(pFormat, CultureInfo.InvariantCulture),
                y.ToString(pFormat, CultureInfo.InvariantCulture), z.ToString(pFormat, CultureInfo.InvariantCulture),
                w.ToString(pFormat, CultureInfo.InvariantCulture));
        }
        #endregion
    }
}
