/// <summary>
/// The game's scenes. GameData keys scene names, scene locks and gesture-icon flags by these, the
/// last by the member's name, so a rename loses the saved flags.
/// </summary>
public enum GameSceneId
{
    Main,
    Map,
    Role,
    Dress,
    Makeup,
    Spa,
    Photo,
    Store,
    DanceDay,
    DanceNight
}
