namespace TallenorCommon.DressOrganization
{
    // A catalogue item as the dress controller prepares and dresses it.
    public class TallenorDressStyleCategoryItemData
    {
        public TallenorDressStyleCategoryItemData(TallenorDressStyleItemInfo pStyleItemInfo)
        {
            StyleItemInfo = pStyleItemInfo;
        }

        public TallenorDressStyleItemInfo StyleItemInfo { get; private set; }
    }
}
