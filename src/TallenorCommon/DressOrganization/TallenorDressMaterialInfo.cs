namespace TallenorCommon.DressOrganization
{
    // A material of an item's model: the properties every shader of it has.
    public class TallenorDressMaterialInfo
    {
        public TallenorDressMaterialPropertyInfo commonPropertyInfo;

        public TallenorDressMaterialInfo(TallenorDressMaterialPropertyInfo pCommonPropertyInfo)
        {
            commonPropertyInfo = pCommonPropertyInfo;
        }
    }
}
