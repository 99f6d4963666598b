// Stand-in for Unity's UnityEngine.LayerMask (engine stand-in, written from the game's callers).
namespace UnityEngine
{
    public struct LayerMask
    {
        private int mMask;

        public static implicit operator int(LayerMask pMask)
        {
            return pMask.mMask;
        }

        public static implicit operator LayerMask(int pIntVal)
        {
            LayerMask tMask = new LayerMask();
            tMask.mMask = pIntVal;
            return tMask;
        }
    }
}
