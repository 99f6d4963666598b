namespace TallenorCommon.DressOrganization
{
    // A dress-style item of the catalogue: its name, category, model pack and model (a Resources path).
    public class TallenorDressStyleItemInfo
    {
        public string name;
        public string category;
        public string modelPack;
        public string modelItem;

        public TallenorDressStyleItemInfo(string pName, string pCategory, string pModelPack, string pModelItem)
        {
            name = pName;
            category = pCategory;
            modelPack = pModelPack;
            modelItem = pModelItem;
        }
    }
}
