/// <summary>
/// The phone messages GameData.GetNextMessageType hands out; msg_Empty when there is none.
/// </summary>
public enum PopupMessageTypes
{
    msg_Empty,
    msg_FirstFromCover,
    msg_FirstFromDance,
    msg_WinFromDance,
    msg_LoseFromDance,
    msg_DanceDayInvitation,
    msg_FromDressup,
    msg_FromMakeup,
    msg_FromSpa,
    msg_IdleTimeout
}
