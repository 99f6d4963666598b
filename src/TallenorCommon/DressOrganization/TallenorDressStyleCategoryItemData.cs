namespace TallenorCommon.DressOrganization
{
    // A catalogue item as the dress controller prepares and dresses it; its model pack's assets and its
    // model's materials.
    public class TallenorDressStyleCategoryItemData : TallenorDressIconCategoryItemData
    {
        public TallenorDressModelPackBundleRefData linkedModelPackBundleData;
        public TallenorDressModelItemInfo linkedModelItemInfo;

        public TallenorDressStyleCategoryItemData(TallenorDressStyleItemInfo pStyleItemInfo, TallenorDressIconPackBundleRefData pIconPack = null,
            TallenorDressModelPackBundleRefData pModelPack = null, TallenorDressModelItemInfo pModelItemInfo = null)
            : base(pStyleItemInfo, pIconPack)
        {
            linkedModelPackBundleData = pModelPack;
            linkedModelItemInfo = pModelItemInfo;
        }

        public TallenorDressStyleItemInfo StyleItemInfo
        {
            get { return (TallenorDressStyleItemInfo)itemInfo; }
        }
    }
}
