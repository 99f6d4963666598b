// Stand-in for Unity's UnityEngine.Vector2 (engine stand-in, written from the game's callers).
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public const float kEpsilon = 1E-05f;

        public float x;
        public float y;

        #region Construction
        public Vector2(float pX, float pY)
        {
            x = pX;
            y = pY;
        }

        public float this[int pIndex]
        {
            get
            {
                switch (pIndex)
                {
                    case 0: return x;
                    case 1: return y;
                    default: throw new IndexOutOfRangeException("Invalid Vector2 index!");
                }
            }
            set
            {
                switch (pIndex)
                {
                    case 0: x = value; break;
                    case 1: y = value; break;
                    default: throw new IndexOutOfRangeException("Invalid Vector2 index!");
                }
            }
        }

        public void Set(float pX, float pY)
        {
            x = pX;
            y = pY;
        }
        #endregion

        #region Constants
        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
        public static Vector2 one { get { return new Vector2(1f, 1f); } }
        public static Vector2 up { get { return new Vector2(0f, 1f); } }
        public static Vector2 down { get { return new Vector2(0f, -1f); } }
        public static Vector2 left { get { return new Vector2(-1f, 0f); } }
        public static Vector2 right { get { return new Vector2(1f, 0f); } }
        #endregion

        #region Length
        public float magnitude { get { return Mathf.Sqrt(x * x + y * y); } }
        public float sqrMagnitude { get { return x * x + y * y; } }

        public Vector2 normalized
        {
            get
            {
                Vector2 tResult = this;
                tResult.Normalize();
                return tResult;
            }
        }

        public void Normalize()
        {
            float tMagnitude = magnitude;
            if (tMagnitude > kEpsilon)
            {
                this = this / tMagnitude;
            }
            else
            {
                this = zero;
            }
        }
        #endregion

        #region Static functions
        public static Vector2 Lerp(Vector2 pFrom, Vector2 pTo, float pT)
        {
            pT = Mathf.Clamp01(pT);
            return new Vector2(pFrom.x + (pTo.x - pFrom.x) * pT, pFrom.y + (pTo.y - pFrom.y) * pT);
        }

        public static Vector2 MoveTowards(Vector2 pCurrent, Vector2 pTarget, float pMaxDistanceDelta)
        {
            Vector2 tDelta = pTarget - pCurrent;
            float tMagnitude = tDelta.magnitude;
            if (tMagnitude <= pMaxDistanceDelta || tMagnitude == 0f)
            {
                return pTarget;
            }
            return pCurrent + tDelta / tMagnitude * pMaxDistanceDelta;
        }

        public static Vector2 Scale(Vector2 pA, Vector2 pB)
        {
            return new Vector2(pA.x * pB.x, pA.y * pB.y);
        }

        public void Scale(Vector2 pScale)
        {
            x *= pScale.x;
            y *= pScale.y;
        }

        public static float Dot(Vector2 pA, Vector2 pB)
        {
            return pA.x * pB.x + pA.y * pB.y;
        }

        public static float Angle(Vector2 pFrom, Vector2 pTo)
        {
            return Mathf.Acos(Mathf.Clamp(Dot(pFrom.normalized, pTo.normalized), -1f, 1f)) * Mathf.Rad2Deg;
        }

        public static float Distance(Vector2 pA, Vector2 pB)
        {
            return (pA - pB).magnitude;
        }

        public static Vector2 ClampMagnitude(Vector2 pVector, float pMaxLength)
        {
            if (pVector.sqrMagnitude > pMaxLength * pMaxLength)
            {
                return pVector.normalized * pMaxLength;
            }
            return pVector;
        }

        public static Vector2 Min(Vector2 pA, Vector2 pB)
        {
            return new Vector2(Mathf.Min(pA.x, pB.x), Mathf.Min(pA.y, pB.y));
        }

        public static Vector2 Max(Vector2 pA, Vector2 pB)
        {
            return new Vector2(Mathf.Max(pA.x, pB.x), Mathf.Max(pA.y, pB.y));
        }
        #endregion

        #region Operators
        public static Vector2 operator +(Vector2 pA, Vector2 pB) { return new Vector2(pA.x + pB.x, pA.y + pB.y); }
        public static Vector2 operator -(Vector2 pA, Vector2 pB) { return new Vector2(pA.x - pB.x, pA.y - pB.y); }
        public static Vector2 operator -(Vector2 pA) { return new Vector2(-pA.x, -pA.y); }
        public static Vector2 operator *(Vector2 pA, float pD) { return new Vector2(pA.x * pD, pA.y * pD); }
        public static Vector2 operator *(float pD, Vector2 pA) { return new Vector2(pA.x * pD, pA.y * pD); }
        public static Vector2 operator /(Vector2 pA, float pD) { return new Vector2(pA.x / pD, pA.y / pD); }

        public static bool operator ==(Vector2 pLhs, Vector2 pRhs)
        {
            return (pLhs - pRhs).sqrMagnitude < 9.99999944E-11f;
        }

        public static bool operator !=(Vector2 pLhs, Vector2 pRhs)
        {
            return !(pLhs == pRhs);
        }

        public static implicit operator Vector2(Vector3 pV)
        {
            return new Vector2(pV.x, pV.y);
        }

        public static implicit operator Vector3(Vector2 pV)
        {
            return new Vector3(pV.x, pV.y, 0f);
        }
        #endregion

        #region Object
        public override bool Equals(object pOther)
        {
            if (!(pOther is Vector2))
            {
                return false;
            }
            Vector2 tOther = (Vector2)pOther;
            return x.Equals(tOther.x) && y.Equals(tOther.y);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
        }

        public string ToString(string pFormat)
        {
            return string.Format("({0}, {1})", x.ToString(pFormat, CultureInfo.InvariantCulture), y.ToString(pFormat, CultureInfo.InvariantCulture));
        }
        #endregion
    }
}
