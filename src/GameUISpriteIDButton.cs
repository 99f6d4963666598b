using TallenorCommon.GlobalCommon;

/// <summary>
/// A sprite button named by its id (set in the level or prefab).
/// </summary>
public class GameUISpriteIDButton : TallenorUIWidget<TallenorUISpriteButtonData>, IGameUIButtonIdentifier
{
    public GameButtonId buttonId;

    public GameButtonId ButtonId
    {
        get { return buttonId; }
    }
}
