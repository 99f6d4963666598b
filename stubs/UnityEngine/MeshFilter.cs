// Stand-in for Unity's UnityEngine.MeshFilter (engine stand-in, written from the game's callers).
namespace UnityEngine
{
    public sealed class MeshFilter : Component
    {
        private Mesh mSharedMesh;
        private bool mOwnsMesh;

        public Mesh sharedMesh
        {
            get { return mSharedMesh; }
            set
            {
                mSharedMesh = value;
                mOwnsMesh = false;
            }
        }

        /// <summary>The filter's own copy of the mesh, made on first use, as in Unity.</summary>
        public Mesh mesh
        {
            get
            {
                if (mSharedMesh != null && !mOwnsMesh)
                {
                    mSharedMesh = mSharedMesh.Copy();
                    mOwnsMesh = true;
                }
                return mSharedMesh;
            }
            set
            {
                mSharedMesh = value;
                mOwnsMesh = true;
            }
        }
    }
}
