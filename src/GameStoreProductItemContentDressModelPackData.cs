/*
 * Applying this content unlocks each named model pack in the shared dress asset manager, so those
 * packs stop reading as locked.
 */
using TallenorCommon.GlobalCommon;
using TallenorCommon.DressOrganization;

/// <summary>
/// Product content: unlocks the named dress model packs.
/// </summary>
public class GameStoreProductItemContentDressModelPackData : TallenorStoreProductItemContentBaseData
{
    private string[] mModelPacks;

    public GameStoreProductItemContentDressModelPackData(string[] pModelPacks)
    {
        mModelPacks = pModelPacks;
    }

    public override void Apply()
    {
        TallenorDressAssetManager tManager = TallenorDressAssetManager.SharedManager;
        // Unlocks go into a set, so a duplicate name changes nothing; a configuration reset drops
        // them all.
        foreach (string tModelPack in mModelPacks)
        {
            tManager.UnlockDressModelPack(tModelPack);
        }
    }
}
