/// <summary>
/// The scene names the score manager keys its scores by.
/// </summary>
public static class GameSceneNames
{
    public const string SPA = "Spa";
    public const string MakeUp = "MakeUp";
    public const string DressUp = "DressUp";
}
