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
        internal Vector3 mBarycentricCoordinate;

        public Vector3 point { get { return mPoint; } set { mPoint = value; } }
        public Vector3 normal { get { return mNormal; } set { mNormal = value; } }
        public float distance { get { return mDistance; } set { mDistance = value; } }
        public Vector3 barycentricCoordinate { get { return mBarycentricCoordinate; } set { mBarycentricCoordinate = value; } }
        public Collider collider { get { return mCollider; } }
        public Transform transform { get { return mCollider == null ? null : mCollider.transform; } }
        public Vector2 textureCoord { get { return mTextureCoord; } }
        public Vector2 textureCoord2 { get { return mTextureCoord2; } }

        /// <summary>Always -1: the stand-in does not test single triangles.</summary>
        public int triangleIndex { get { return -1; } }
    }
}
