/// <summary>
/// A phone message's priority. GameData.GetNextMessageType sorts descending on the value, so the
/// values rise with the number and Priority_4 comes first.
/// </summary>
public enum PopupMessagePriority
{
    Priority_1 = 1,
    Priority_2 = 2,
    Priority_3 = 3,
    Priority_4 = 4
}
