using TallenorCommon.GlobalCommon;

/// <summary>
/// Product content: removes the ads.
/// </summary>
public class GameStoreProductItemContentRemoveAdsData : TallenorStoreProductItemContentBaseData
{
    public override void Apply()
    {
        GameData.SharedData.RemoveAds();
    }
}
