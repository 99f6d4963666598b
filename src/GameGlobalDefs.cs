using TallenorCommon.GlobalCommon;

/// <summary>
/// The game's shared defs: the framework's, under the game's name.
/// </summary>
public class GameGlobalDefs : TallenorGlobalDefs
{
}
