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
        public Vector3 extents { get { return mExtents; } set { mExtents = value; } }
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

        public void Encapsulate(Bounds pBounds)
        {
            Encapsulate(pBounds.center - pBounds.extents);
            Encapsulate(pBounds.center + pBounds.extents);
        }

        public void Expand(float pAmount)
        {
            pAmount *= 0.5f;
            mExtents += new Vector3(pAmount, pAmount, pAmount);
        }

        public void Expand(Vector3 pAmount)
        {
            mExtents += pAmount * 0.5f;
        }

        public bool Contains(Vector3 pPoint)
        {
            Vector3 tMin = min;
            Vector3 tMax = max;
            return pPoint.x >= tMin.x && pPoint.x <= tMax.x
                && pPoint.y >= tMin.y && pPoint.y <= tMax.y
                && pPoint.z >= tMin.z && pPoint.z <= tMax.z;
        }

        public bool Intersects(Bounds pBounds)
        {
            Vector3 tMin = min;
            Vector3 tMax = max;
            Vector3 tOtherMin = pBounds.min;
            Vector3 tOtherMax = pBounds.max;
            return tMin.x <= tOtherMax.x && tMax.x >= tOtherMin.x
                && tMin.y <= tOtherMax.y && tMax.y >= tOtherMin.y
                && tMin.z <= tOtherMax.z && tMax.z >= tOtherMin.z;
        }

        public bool IntersectRay(Ray pRay)
        {
            float tDistance;
            return IntersectRay(pRay, out tDistance);
        }

        // Slab method; the distance is negative when the ray starts inside the box.
        public bool IntersectRay(Ray pRay, out float pDistance)
        {
            Vector3 tOrigin = pRay.origin;
            Vector3 tDirection = pRay.direction;
            Vector3 tMin = min;
            Vector3 tMax = max;
            float tNear = float.NegativeInfinity;
            float tFar = float.PositiveInfinity;
            pDistance = 0f;
            for (int tAxis = 0; tAxis < 3; tAxis++)
            {
                if (Mathf.Abs(tDirection[tAxis]) < 1E-06f)
                {
                    if (tOrigin[tAxis] < tMin[tAxis] || tOrigin[tAxis] > tMax[tAxis])
                    {
                        return false;
                    }
                    continue;
                }
                float tInverse = 1f / tDirection[tAxis];
                float tT0 = (tMin[tAxis] - tOrigin[tAxis]) * tInverse;
                float tT1 = (tMax[tAxis] - tOrigin[tAxis]) * tInverse;
                if (tT0 > tT1)
                {
                    float tSwap = tT0;
                    tT0 = tT1;
                    tT1 = tSwap;
                }
                tNear = Mathf.Max(tNear, tT0);
                tFar = Mathf.Min(tFar, tT1);
                if (tNear > tFar)
                {
                    return false;
                }
            }
            if (tFar < 0f)
            {
                return false;
            }
            pDistance = float.IsNegativeInfinity(tNear) ? 0f : tNear;
            return true;
        }
        #endregion

        #region Operators
        public static bool operator ==(Bounds pLhs, Bounds pRhs)
        {
            return pLhs.center == pRhs.center && pLhs.extents == pRhs.extents;
        }

        public static bool operator !=(Bounds pLhs, Bounds pRhs)
        {
            return !(pLhs == pRhs);
        }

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
