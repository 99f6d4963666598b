using TallenorCommon.GlobalCommon;

/// <summary>
/// A button named by its id (set in the level or prefab) that switches between two looks: IsOn shows
/// onSpriteName, else offSpriteName.
/// </summary>
public class GameUISwitchSpriteIDButton : TallenorUIWidget<TallenorUISpriteButtonData>, IGameUIButtonIdentifier
{
    public GameButtonId buttonId;
    public string onSpriteName;
    public string offSpriteName;
    private bool mIsOn = true;

    public GameButtonId ButtonId
    {
        get { return buttonId; }
    }

    public bool IsOn
    {
        get { return mIsOn; }
        set
        {
            mIsOn = value;
            GetComponent<UISprite>().spriteName = value ? onSpriteName : offSpriteName;
        }
    }
}
