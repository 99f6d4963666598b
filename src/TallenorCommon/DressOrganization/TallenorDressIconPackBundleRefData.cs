using UnityEngine;

namespace TallenorCommon.DressOrganization
{
    // The icons of a pack: the UI atlas (a Resources path) that holds them, used by the icon buttons
    // showing them.
    public class TallenorDressIconPackBundleRefData : TallenorAssetBundleRefData
    {
        private readonly string mUiAtlasName;

        public TallenorDressIconPackBundleRefData(TallenorDressStylePackInfo pIconPackInfo, string pUiAtlasName)
        {
            IconPackInfo = pIconPackInfo;
            mUiAtlasName = pUiAtlasName;
        }

        public TallenorDressStylePackInfo IconPackInfo { get; private set; }

        // Loads the atlas (and lets it go again if no button uses it); false when there is none.
        public bool PrepareUiAtlas()
        {
            bool tReady = UseUiAtlas() != null;
            UnuseUiAtlas();
            return tReady;
        }

        public UIAtlas UseUiAtlas()
        {
            return UseAsset<UIAtlas>(mUiAtlasName);
        }

        public void UnuseUiAtlas()
        {
            UnuseAsset(mUiAtlasName);
        }
    }
}
