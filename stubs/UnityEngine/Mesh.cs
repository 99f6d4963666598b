// Stand-in for Unity's UnityEngine.Mesh (engine stand-in, written from the game's callers).
// The arrays are handed out as copies, as in Unity.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Vector3[] mVertices = new Vector3[0];
        private Bounds mBounds;

        public Mesh()
        {
        }

        /// <summary>Setting the vertices of an empty mesh works its bounds out, as in Unity.</summary>
        public Vector3[] vertices
        {
            get { return (Vector3[])mVertices.Clone(); }
            set
            {
                bool tWasEmpty = mVertices.Length == 0;
                mVertices = value == null ? new Vector3[0] : (Vector3[])value.Clone();
                if (tWasEmpty)
                {
                    RecalculateBounds();
                }
            }
        }

        /// <summary>The box around the vertices, in the mesh's own space.</summary>
        public Bounds bounds { get { return mBounds; } set { mBounds = value; } }

        public void RecalculateBounds()
        {
            if (mVertices.Length == 0)
            {
                mBounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Bounds tBounds = new Bounds(mVertices[0], Vector3.zero);
            foreach (Vector3 tVertex in mVertices)
            {
                tBounds.Encapsulate(tVertex);
            }
            mBounds = tBounds;
        }
    }
}
