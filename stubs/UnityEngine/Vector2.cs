// Stand-in for Unity's UnityEngine.Vector2 (engine stand-in, written from the game's callers).
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        #region Construction
        public Vector2(float pX, float pY)
        {
            x = pX;
            y = pY;
        }
        #endregion

        #region Constants
        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
        #endregion

        #region Length
        public float magnitude { get { return Mathf.Sqrt(x * x + y * y); } }
        public float sqrMagnitude { get { return x * x + y * y; } }
        #endregion

        #region Operators
        public static Vector2 operator +(Vector2 pA, Vector2 pB) { return new Vector2(pA.x + pB.x, pA.y + pB.y); }
        public static Vector2 operator -(Vector2 pA, Vector2 pB) { return new Vector2(pA.x - pB.x, pA.y - pB.y); }
        public static Vector2 operator *(Vector2 pA, float pD) { return new Vector2(pA.x * pD, pA.y * pD); }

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
        #endregion
    }
}
