namespace TallenorCommon.DressOrganization
{
    // A dress-style item of the catalogue: its category, model pack, model (a Resources path) and its id
    // (its place in the pack); its icon is the sprite of its name in the category's icon atlas.
    public class TallenorDressStyleItemInfo : TallenorDressItemInfo
    {
        public string category;
        public string modelPack;
        public string modelItem;
        public int id;

        public TallenorDressStyleItemInfo(string pName, string pCategory, string pModelPack, string pModelItem, int pId = 0, string pIconInUiAtlas = null)
            : base(pName, pName, pIconInUiAtlas)
        {
            category = pCategory;
            modelPack = pModelPack;
            modelItem = pModelItem;
            id = pId;
        }
    }
}
