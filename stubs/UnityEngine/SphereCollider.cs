// Stand-in for Unity's UnityEngine.SphereCollider (engine stand-in, written from the game's callers).
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        private Vector3 mCenter = Vector3.zero;
        private float mRadius = 0.5f;

        public Vector3 center { get { return mCenter; } set { mCenter = value; } }
        public float radius { get { return mRadius; } set { mRadius = value; } }

        // The sphere stays round: its radius takes the largest axis of the object's scale, as in Unity.
        private float WorldRadius()
        {
            Vector3 tScale = transform.lossyScale;
            return mRadius * Mathf.Max(Mathf.Abs(tScale.x), Mathf.Abs(tScale.y), Mathf.Abs(tScale.z));
        }

        internal override bool RaycastShape(Ray pRay, float pMaxDistance, ref RaycastHit pHit)
        {
            Vector3 tCentre = transform.TransformPoint(mCenter);
            float tRadius = WorldRadius();
            Vector3 tOffset = pRay.origin - tCentre;
            float tB = Vector3.Dot(tOffset, pRay.direction);
            float tC = tOffset.sqrMagnitude - tRadius * tRadius;
            float tDiscriminant = tB * tB - tC;
            if (tC < 0f || tDiscriminant < 0f)
            {
                return false;
            }
            float tDistance = -tB - Mathf.Sqrt(tDiscriminant);
            if (tDistance < 0f || tDistance > pMaxDistance)
            {
                return false;
            }
            pHit.mPoint = pRay.GetPoint(tDistance);
            pHit.mNormal = (pHit.mPoint - tCentre).normalized;
            pHit.mDistance = tDistance;
            pHit.mCollider = this;
            return true;
        }

        internal override Bounds ComputeBounds()
        {
            float tRadius = WorldRadius();
            return new Bounds(transform.TransformPoint(mCenter), new Vector3(tRadius, tRadius, tRadius) * 2f);
        }
    }
}
