// Stand-in for Unity's UnityEngine.RaycastHit (engine stand-in, written from the game's callers).
namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Vector3 mPoint;
        internal Vector3 mNormal;
        internal float mDistance;
        internal Collider mCollider;
        internal Vector2 mTextureCoord;
        internal Vector2 mTextureCoord2;

        public Vector3 point { get { return mPoint; } set { mPoint = value; } }
        public float distance { get { return mDistance; } set { mDistance = value; } }
        public Collider collider { get { return mCollider; } }
        /// <summary>
        /// Stored here; Unity computes it from the mesh that was hit.
        /// </summary>
        public Vector2 textureCoord { get { return mTextureCoord; } }
    }
}
