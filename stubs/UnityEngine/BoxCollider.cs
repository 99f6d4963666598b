// Stand-in for Unity's UnityEngine.BoxCollider (engine stand-in, written from the game's callers).
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        private Vector3 mCenter = Vector3.zero;
        private Vector3 mSize = Vector3.one;

        /// <summary>Centre of the box in the object's local space.</summary>
        public Vector3 center { get { return mCenter; } set { mCenter = value; } }

        /// <summary>Size of the box in the object's local space.</summary>
        public Vector3 size { get { return mSize; } set { mSize = value; } }

        internal override bool RaycastShape(Ray pRay, float pMaxDistance, ref RaycastHit pHit)
        {
            return RaycastLocalBox(new Bounds(mCenter, mSize), pRay, pMaxDistance, ref pHit);
        }

        internal override Bounds ComputeBounds()
        {
            return LocalBoxToWorld(new Bounds(mCenter, mSize));
        }
    }
}
