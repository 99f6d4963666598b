using System.Collections.Generic;
using TallenorCommon.GlobalCommon;

namespace TallenorCommon.DressOrganization
{
    /// <summary>
    /// A UI category of the dress panels: its name, the sprites of its category button, the catalogue
    /// categories it shows and their item packs (set when the asset manager adds it). One without a button
    /// sprite is not shown in the category panel.
    /// </summary>
    public abstract class TallenorUIDressCategoryData
    {
        private string mName;
        private TallenorUIFrameSpriteButtonData mButtonData;
        private string[] mCategories;

        protected TallenorUIDressCategoryData(string pName, TallenorUIFrameSpriteButtonData pButtonData, string[] pCategories)
        {
            mName = pName;
            mButtonData = pButtonData;
            mCategories = pCategories;
        }

        public string Name
        {
            get { return mName; }
        }

        public TallenorUIFrameSpriteButtonData ButtonData
        {
            get { return mButtonData; }
        }

        public string[] Categories
        {
            get { return mCategories; }
        }

        public bool ShouldShowInPanel
        {
            get { return mButtonData != null && !string.IsNullOrEmpty(mButtonData.SpriteName); }
        }

        public List<TallenorDressCategoryItemPackData> CategoryItemPackDatas { get; internal set; }
    }
}
