namespace TallenorCommon.DressOrganization
{
    // An item as the dress UI shows it: its info, the icon pack its icon comes from and the icon button
    // showing it now (set by the button).
    public abstract class TallenorDressIconCategoryItemData
    {
        public TallenorDressItemInfo itemInfo;
        public TallenorDressIconPackBundleRefData linkedIconPackBundleData;
        public GameUIDressIconSpriteButton linkedUiIconItem;

        protected TallenorDressIconCategoryItemData(TallenorDressItemInfo pItemInfo, TallenorDressIconPackBundleRefData pIconPack)
        {
            itemInfo = pItemInfo;
            linkedIconPackBundleData = pIconPack;
        }
    }
}
