/// <summary>
/// A phone message waiting to be shown, with its priority.
/// </summary>
public class GameNewsMessage
{
    public PopupMessageTypes msgType;
    public PopupMessagePriority msgPriority;
}
