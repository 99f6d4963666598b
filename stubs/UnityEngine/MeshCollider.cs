// Stand-in for Unity's UnityEngine.MeshCollider (engine stand-in, written from the game's callers).
// Rays are tested against the mesh's local bounds (a unit box when there is no mesh or it is empty);
// the hit's textureCoord is a planar mapping of those bounds' x and y.
namespace UnityEngine
{
    public class MeshCollider : Collider
    {
        private Mesh mSharedMesh;

        public Mesh sharedMesh { get { return mSharedMesh; } set { mSharedMesh = value; } }

        private Bounds LocalBounds()
        {
            if (mSharedMesh != null && mSharedMesh.bounds.size != Vector3.zero)
            {
                return mSharedMesh.bounds;
            }
            return new Bounds(Vector3.zero, Vector3.one);
        }

        internal override bool RaycastShape(Ray pRay, float pMaxDistance, ref RaycastHit pHit)
        {
            return RaycastLocalBox(LocalBounds(), pRay, pMaxDistance, ref pHit);
        }

        internal override Bounds ComputeBounds()
        {
            return LocalBoxToWorld(LocalBounds());
        }
    }
}
