// Stand-in for NGUI's AnimationOrTween enums (plug-in stand-in, written from the game's callers).
namespace AnimationOrTween
{
    public enum Trigger
    {
        OnClick,
        OnPress,
        OnPressTrue,
        OnPressFalse
    }

    public enum Direction
    {
        Toggle = 0,
        Forward = 1
    }
}
