// Stand-in for Unity's UnityEngine.Rect (engine stand-in, written from the game's callers).
using System.Globalization;

namespace UnityEngine
{
    public struct Rect
    {
        private float mXMin;
        private float mYMin;
        private float mWidth;
        private float mHeight;

        #region Construction
        public Rect(float pLeft, float pTop, float pWidth, float pHeight)
        {
            mXMin = pLeft;
            mYMin = pTop;
            mWidth = pWidth;
            mHeight = pHeight;
        }
        #endregion

        #region Properties
        public float x { get { return mXMin; } set { mXMin = value; } }
        public float y { get { return mYMin; } set { mYMin = value; } }
        public float width { get { return mWidth; } set { mWidth = value; } }
        public float height { get { return mHeight; } set { mHeight = value; } }
        #endregion

        #region Operators
        public static bool operator ==(Rect pLhs, Rect pRhs)
        {
            return pLhs.x == pRhs.x && pLhs.y == pRhs.y && pLhs.width == pRhs.width && pLhs.height == pRhs.height;
        }

        public static bool operator !=(Rect pLhs, Rect pRhs)
        {
            return !(pLhs == pRhs);
        }

        public override bool Equals(object pOther)
        {
            return pOther is Rect && this == (Rect)pOther;
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (width.GetHashCode() << 2) ^ (y.GetHashCode() >> 2) ^ (height.GetHashCode() >> 1);
        }

        public override string ToString()
        {
            // This stub prints left: and top:, unlike Unity, which prints x: and y: in these
            // places.
            return string.Format(CultureInfo.InvariantCulture, "(left:{0:F2}, top:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
        }
        #endregion
    }
}
