/*
 * Groups one model's materials, each naming its textures, into a single array.
 */
namespace TallenorCommon.DressOrganization
{
    // The materials of an item's model.
    public class TallenorDressModelItemInfo
    {
        public TallenorDressMaterialInfo[] materialInfos;

        /// <summary>
        /// Called with no arguments, params yields an empty array rather than null.
        /// </summary>
        public TallenorDressModelItemInfo(params TallenorDressMaterialInfo[] pMaterialInfos)
        {
            materialInfos = pMaterialInfos;
        }
    }
}
