namespace TallenorCommon.DressOrganization
{
    // A material's textures, by their names in the model pack (Resources paths), the main texture first.
    public class TallenorDressMaterialPropertyInfo
    {
        public string[] textures;

        public TallenorDressMaterialPropertyInfo(params string[] pTextures)
        {
            textures = pTextures;
        }
    }
}
