/// <summary>
/// A UI button that names itself by a GameButtonId; scenes handle its clicks by that id.
/// </summary>
public interface IGameUIButtonIdentifier
{
    GameButtonId ButtonId { get; }
}
