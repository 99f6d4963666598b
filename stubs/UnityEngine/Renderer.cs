// Stand-in for Unity's UnityEngine.Renderer, MeshRenderer and SkinnedMeshRenderer (engine stand-in,
// written from the game's callers). Nothing is drawn; the materials keep their values.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] mSharedMaterials = new Material[0];
        private bool mInstanced;

        public Material sharedMaterial
        {
            get { return mSharedMaterials.Length > 0 ? mSharedMaterials[0] : null; }
            set
            {
                if (mSharedMaterials.Length == 0)
                {
                    mSharedMaterials = new Material[1];
                }
                mSharedMaterials[0] = value;
                mInstanced = false;
            }
        }

        /// <summary>As in Unity, the first use gives this renderer its own copies of its materials.</summary>
        public Material material
        {
            get
            {
                Instance();
                return sharedMaterial;
            }
            set { sharedMaterial = value; mInstanced = true; }
        }

        private void Instance()
        {
            if (mInstanced)
            {
                return;
            }
            mInstanced = true;
            for (int i = 0; i < mSharedMaterials.Length; i++)
            {
                if (mSharedMaterials[i] != null)
                {
                    Material tCopy = new Material(mSharedMaterials[i]);
                    tCopy.name = mSharedMaterials[i].name + " (Instance)";
                    mSharedMaterials[i] = tCopy;
                }
            }
        }

        internal override void AfterClone()
        {
            mSharedMaterials = (Material[])mSharedMaterials.Clone();
            mInstanced = false;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform rootBone;
        public Transform[] bones = new Transform[0];
    }
}
