/// <summary>
/// The groups of the dress-style UI categories in GameData's tables.
/// </summary>
public enum GameDressMainCategory
{
    Dressup,
    Makeup,
    Spa,
    Skins
}
