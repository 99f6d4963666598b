using TallenorCommon.GlobalCommon;

namespace TallenorCommon.DressOrganization
{
    /// <summary>
    /// A dress-style UI category: its name, the sprites of its category button and the catalogue
    /// categories it shows.
    /// </summary>
    public class TallenorUIDressStyleCategoryData
    {
        private string mName;
        private TallenorUIFrameSpriteButtonData mButtonData;
        private string[] mCategories;

        public TallenorUIDressStyleCategoryData(string pName, TallenorUIFrameSpriteButtonData pButtonData, string[] pCategories)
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
    }
}
