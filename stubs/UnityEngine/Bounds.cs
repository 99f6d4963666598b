// Stand-in for Unity's UnityEngine.Bounds (engine stand-in, written from the game's callers).
namespace UnityEngine
{
    public struct Bounds
    {
        private Vector3 mCenter;
        private Vector3 mExtents;

        #region Construction
        public Bounds(Vector3 pCenter, Vector3 pSize)
        {
            mCenter = pCenter;
            mExtents = pSize * 0.5f;
        }
        #endregion

        #region Properties
        public Vector3 center { get { return mCenter; } set { mCenter = value; } }
        public Vector3 size { get { return mExtents * 2f; } set { mExtents = value * 0.5f; } }
        public Vector3 min { get { return mCenter - mExtents; } set { SetMinMax(value, max); } }
        public Vector3 max { get { return mCenter + mExtents; } set { SetMinMax(min, value); } }
        #endregion

        #region Functions
        public void SetMinMax(Vector3 pMin, Vector3 pMax)
        {
            mExtents = (pMax - pMin) * 0.5f;
            mCenter = pMin + mExtents;
        }

        public void Encapsulate(Vector3 pPoint)
        {
            SetMinMax(Vector3.Min(min, pPoint), Vector3.Max(max, pPoint));
        }
        #endregion

        #region Operators
        public override bool Equals(object pOther)
        {
            if (!(pOther is Bounds))
            {
                return false;
            }
            Bounds tOther = (Bounds)pOther;
            return mCenter.Equals(tOther.mCenter) && mExtents.Equals(tOther.mExtents);
        }

        public override int GetHashCode()
        {
            return mCenter.GetHashCode() ^ (mExtents.GetHashCode() << 2);
        }

        public override string ToString()
        {
            return string.Format("Center: {0}, Extents: {1}", mCenter, mExtents);
        }
        #endregion
    }
}
