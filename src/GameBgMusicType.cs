/// <summary>
/// The background music groups GameData.BgMusicResourceName looks up.
/// </summary>
public enum GameBgMusicType
{
    CoverAndMap,
    PhotoAndRole,
    DressupAndMakeup,
    Spa,
    Dance_Entrance,
    Dance_Select,
    Dance_Music,
    Dance_Finished
}
