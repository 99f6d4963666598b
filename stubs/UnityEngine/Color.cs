// Stand-in for Unity's UnityEngine.Color (engine stand-in, written from the game's callers).
using System.Globalization;

namespace UnityEngine
{
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        #region Construction
        public Color(float pR, float pG, float pB, float pA)
        {
            r = pR;
            g = pG;
            b = pB;
            a = pA;
        }

        public Color(float pR, float pG, float pB)
        {
            r = pR;
            g = pG;
            b = pB;
            a = 1f;
        }
        #endregion

        #region Constants
        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }
        #endregion

        #region Functions
        public static Color Lerp(Color pA, Color pB, float pT)
        {
            pT = Mathf.Clamp01(pT);
            return new Color(pA.r + (pB.r - pA.r) * pT, pA.g + (pB.g - pA.g) * pT, pA.b + (pB.b - pA.b) * pT, pA.a + (pB.a - pA.a) * pT);
        }
        #endregion

        #region Operators
        public static Color operator *(Color pA, Color pB) { return new Color(pA.r * pB.r, pA.g * pB.g, pA.b * pB.b, pA.a * pB.a); }

        public static bool operator ==(Color pLhs, Color pRhs)
        {
            return (Vector4)pLhs == (Vector4)pRhs;
        }

        public static bool operator !=(Color pLhs, Color pRhs)
        {
            return !(pLhs == pRhs);
        }

        public static implicit operator Vector4(Color pC)
        {
            return new Vector4(pC.r, pC.g, pC.b, pC.a);
        }
        #endregion

        #region Object
        public override bool Equals(object pOther)
        {
            if (!(pOther is Color))
            {
                return false;
            }
            Color tOther = (Color)pOther;
            return r.Equals(tOther.r) && g.Equals(tOther.g) && b.Equals(tOther.b) && a.Equals(tOther.a);
        }

        public override int GetHashCode()
        {
            return ((Vector4)this).GetHashCode();
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
        #endregion
    }
}
