/// <summary>
/// The face (role) the player chose. Default, the value of a fresh GameData, means none has been
/// chosen yet.
/// </summary>
public enum GameSelectFaceType
{
    Default,
    Invalid,
    Face1,
    Face2,
    Face3,
    Face4
}
