using UnityEngine;

namespace TallenorCommon.DressOrganization
{
    // A model pack's textures, used by name (a Resources path).
    public class TallenorDressModelPackBundleRefData : TallenorAssetBundleRefData
    {
        public Texture UseTexture(string pTextureName)
        {
            return UseAsset<Texture>(pTextureName);
        }

        public void UnuseTexture(string pTextureName)
        {
            UnuseAsset(pTextureName);
        }
    }
}
