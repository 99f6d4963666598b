// Stand-in for Unity's UnityEngine.Plane (engine stand-in, written from the game's callers).
namespace UnityEngine
{
    public struct Plane
    {
        private Vector3 mNormal;
        private float mDistance;

        #region Construction
        public Plane(Vector3 pInNormal, Vector3 pInPoint)
        {
            mNormal = Vector3.Normalize(pInNormal);
            mDistance = -Vector3.Dot(mNormal, pInPoint);
        }

        public Plane(Vector3 pInNormal, float pD)
        {
            mNormal = Vector3.Normalize(pInNormal);
            mDistance = pD;
        }

        public Plane(Vector3 pA, Vector3 pB, Vector3 pC)
        {
            mNormal = Vector3.Normalize(Vector3.Cross(pB - pA, pC - pA));
            mDistance = -Vector3.Dot(mNormal, pA);
        }
        #endregion

        public Vector3 normal { get { return mNormal; } set { mNormal = value; } }
        public float distance { get { return mDistance; } set { mDistance = value; } }

        public bool Raycast(Ray pRay, out float pEnter)
        {
            float tFacing = Vector3.Dot(pRay.direction, mNormal);
            float tHeight = -Vector3.Dot(pRay.origin, mNormal) - mDistance;
            if (Mathf.Approximately(tFacing, 0f))
            {
                pEnter = 0f;
                return false;
            }
            pEnter = tHeight / tFacing;
            return pEnter > 0f;
        }
    }
}
