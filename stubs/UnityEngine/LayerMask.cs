// Stand-in for Unity's UnityEngine.LayerMask (engine stand-in, written from the game's callers).
namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] mLayerNames = BuildLayerNames();

        private int mMask;

        public int value { get { return mMask; } set { mMask = value; } }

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

        public static string LayerToName(int pLayer)
        {
            if (pLayer < 0 || pLayer >= mLayerNames.Length)
            {
                return string.Empty;
            }
            return mLayerNames[pLayer];
        }

        public static int NameToLayer(string pLayerName)
        {
            if (string.IsNullOrEmpty(pLayerName))
            {
                return -1;
            }
            for (int tLayer = 0; tLayer < mLayerNames.Length; tLayer++)
            {
                if (mLayerNames[tLayer] == pLayerName)
                {
                    return tLayer;
                }
            }
            return -1;
        }

        public static int GetMask(params string[] pLayerNames)
        {
            int tMask = 0;
            foreach (string tName in pLayerNames)
            {
                int tLayer = NameToLayer(tName);
                if (tLayer != -1)
                {
                    tMask |= 1 << tLayer;
                }
            }
            return tMask;
        }

        private static string[] BuildLayerNames()
        {
            string[] tNames = new string[32];
            for (int tLayer = 0; tLayer < tNames.Length; tLayer++)
            {
                tNames[tLayer] = string.Empty;
            }
            tNames[0] = "Default";
            tNames[1] = "TransparentFX";
            tNames[2] = "Ignore Raycast";
            tNames[4] = "Water";
            tNames[5] = "UI";
            return tNames;
        }
    }
}
