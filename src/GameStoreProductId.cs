/// <summary>
/// The store's products; GamePluginManager gives each its bundle id.
/// </summary>
public enum GameStoreProductId
{
    Unlock_All,
    SceneLimitation_Dance,
    SceneLimitation_Spa,
    SceneLimitation_Photo,
    Dresses,
    RemoveAds
}
