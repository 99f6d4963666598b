namespace TallenorCommon.DressOrganization
{
    // An item the dress UI shows as an icon: its name, and its icon's sprite and the UI atlas that holds it.
    public class TallenorDressItemInfo
    {
        public string name;
        public string icon;
        public string iconInUiAtlas;

        public TallenorDressItemInfo(string pName, string pIcon, string pIconInUiAtlas)
        {
            name = pName;
            icon = pIcon;
            iconInUiAtlas = pIconInUiAtlas;
        }
    }
}
