namespace TallenorCommon.DressOrganization
{
    // A skin the dress UI offers: switching to it puts its texture (a Resources path) on the body.
    public class TallenorDressSkinCategoryItemData : TallenorDressIconCategoryItemData
    {
        public string skinTexture;

        public TallenorDressSkinCategoryItemData(TallenorDressItemInfo pSkinItemInfo, TallenorDressIconPackBundleRefData pIconPack, string pSkinTexture)
            : base(pSkinItemInfo, pIconPack)
        {
            skinTexture = pSkinTexture;
        }

        public TallenorDressItemInfo SkinItemInfo
        {
            get { return itemInfo; }
        }
    }
}
