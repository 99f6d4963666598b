namespace TallenorCommon.DressOrganization
{
    // A pack of dress-style items (named after its model pack).
    public class TallenorDressStylePackInfo
    {
        public string name;

        public TallenorDressStylePackInfo(string pName)
        {
            name = pName;
        }
    }
}
