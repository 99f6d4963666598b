using TallenorCommon.GlobalCommon;

namespace TallenorCommon.DressOrganization
{
    /// <summary>
    /// A dress-style UI category: one whose items are dressed on the character.
    /// </summary>
    public class TallenorUIDressStyleCategoryData : TallenorUIDressCategoryData
    {
        public TallenorUIDressStyleCategoryData(string pName, TallenorUIFrameSpriteButtonData pButtonData, string[] pCategories)
            : base(pName, pButtonData, pCategories)
        {
        }
    }
}
