// Stand-in for Unity's UnityEngine.Collider (engine stand-in, written from the game's callers).
// No physics engine: a collider is a shape a ray can be tested against (Collider.Raycast, Physics.Raycast).
// A ray that starts inside the shape does not hit it, as in Unity.
namespace UnityEngine
{
    public class Collider : Component
    {
        private bool mEnabled = true;

        #region Properties
        public bool enabled { get { return mEnabled; } set { mEnabled = value; } }

        /// <summary>The world-space box around the collider.</summary>
        public Bounds bounds
        {
            get { return ComputeBounds(); }
        }
        #endregion

        #region Raycast
        public bool Raycast(Ray pRay, out RaycastHit pHitInfo, float pMaxDistance)
        {
            pHitInfo = new RaycastHit();
            if (!mEnabled || mGameObject == null || !mGameObject.activeInHierarchy)
            {
                return false;
            }
            return RaycastShape(pRay, pMaxDistance, ref pHitInfo);
        }

        internal virtual bool RaycastShape(Ray pRay, float pMaxDistance, ref RaycastHit pHit)
        {
            return false;
        }

        internal virtual Bounds ComputeBounds()
        {
            return new Bounds(transform.position, Vector3.zero);
        }
        #endregion

        #region Local boxes (BoxCollider, MeshCollider)
        // World bounds of a box given in the collider's local space.
        internal Bounds LocalBoxToWorld(Bounds pLocal)
        {
            Vector3 tMin = pLocal.min;
            Vector3 tMax = pLocal.max;
            Bounds tWorld = new Bounds(transform.TransformPoint(tMin), Vector3.zero);
            for (int tCorner = 1; tCorner < 8; tCorner++)
            {
                tWorld.Encapsulate(transform.TransformPoint(new Vector3(
                    (tCorner & 1) == 0 ? tMin.x : tMax.x,
                    (tCorner & 2) == 0 ? tMin.y : tMax.y,
                    (tCorner & 4) == 0 ? tMin.z : tMax.z)));
            }
            return tWorld;
        }

        // Slab test in local space. The ray's direction is carried into local space unnormalized, so the
        // ray parameter stays the world distance. textureCoord maps the box's x and y to 0..1.
        internal bool RaycastLocalBox(Bounds pLocal, Ray pRay, float pMaxDistance, ref RaycastHit pHit)
        {
            Vector3 tScale = transform.lossyScale;
            if (tScale.x == 0f || tScale.y == 0f || tScale.z == 0f)
            {
                return false;
            }
            Quaternion tInverse = Quaternion.Inverse(transform.rotation);
            Vector3 tOrigin = tInverse * (pRay.origin - transform.position);
            Vector3 tDirection = tInverse * pRay.direction;
            tOrigin = new Vector3(tOrigin.x / tScale.x, tOrigin.y / tScale.y, tOrigin.z / tScale.z);
            tDirection = new Vector3(tDirection.x / tScale.x, tDirection.y / tScale.y, tDirection.z / tScale.z);
            Vector3 tMin = pLocal.min;
            Vector3 tMax = pLocal.max;
            float tNear = float.NegativeInfinity;
            float tFar = float.PositiveInfinity;
            int tAxis = -1;
            float tSide = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(tDirection[i]) < 1E-12f)
                {
                    if (tOrigin[i] < tMin[i] || tOrigin[i] > tMax[i])
                    {
                        return false;
                    }
                    continue;
                }
                float tT0 = (tMin[i] - tOrigin[i]) / tDirection[i];
                float tT1 = (tMax[i] - tOrigin[i]) / tDirection[i];
                float tEntrySide = -1f;
                if (tT0 > tT1)
                {
                    float tSwap = tT0;
                    tT0 = tT1;
                    tT1 = tSwap;
                    tEntrySide = 1f;
                }
                if (tT0 > tNear)
                {
                    tNear = tT0;
                    tAxis = i;
                    tSide = tEntrySide;
                }
                tFar = Mathf.Min(tFar, tT1);
            }
            if (tAxis < 0 || tNear > tFar || tNear < 0f || tNear > pMaxDistance)
            {
                return false;
            }
            Vector3 tLocalPoint = tOrigin + tDirection * tNear;
            Vector3 tLocalNormal = Vector3.zero;
            tLocalNormal[tAxis] = tSide;
            Vector3 tSize = pLocal.size;
            pHit.mPoint = pRay.GetPoint(tNear);
            pHit.mNormal = (transform.rotation * new Vector3(tLocalNormal.x / tScale.x, tLocalNormal.y / tScale.y, tLocalNormal.z / tScale.z)).normalized;
            pHit.mDistance = tNear;
            pHit.mCollider = this;
            // A BoxCollider hit gets these box-mapped coordinates here, whereas Unity gives
            // Vector2.zero as textureCoord for any collider that is not a MeshCollider.
            pHit.mTextureCoord = new Vector2(
                tSize.x == 0f ? 0f : Mathf.Clamp01((tLocalPoint.x - tMin.x) / tSize.x),
                tSize.y == 0f ? 0f : Mathf.Clamp01((tLocalPoint.y - tMin.y) / tSize.y));
            pHit.mTextureCoord2 = pHit.mTextureCoord;
            return true;
        }
        #endregion
    }
}
