// Stand-in for Unity's UnityEngine.Vector4 (engine stand-in, written from the game's callers).
using System.Globalization;

namespace UnityEngine
{
    public struct Vector4
    {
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
        #endregion

        #region Constants
        public static Vector4 zero { get { return new Vector4(0f, 0f, 0f, 0f); } }
        #endregion

        #region Length
        public float sqrMagnitude { get { return Dot(this, this); } }
        #endregion

        #region Static functions
        public static float Dot(Vector4 pA, Vector4 pB)
        {
            return pA.x * pB.x + pA.y * pB.y + pA.z * pB.z + pA.w * pB.w;
        }
        #endregion

        #region Operators
        public static Vector4 operator -(Vector4 pA, Vector4 pB) { return new Vector4(pA.x - pB.x, pA.y - pB.y, pA.z - pB.z, pA.w - pB.w); }

        public static bool operator ==(Vector4 pLhs, Vector4 pRhs)
        {
            return (pLhs - pRhs).sqrMagnitude < 9.99999944E-11f;
        }

        public static bool operator !=(Vector4 pLhs, Vector4 pRhs)
        {
            return !(pLhs == pRhs);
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
        #endregion
    }
}
