/// <summary>
/// The ids of the game's UI buttons. The first, Common_Back, is the default id.
/// </summary>
public enum GameButtonId
{
    Common_Back,
    Common_Map,
    Common_Next,
    Main_ForParents,
    Map_Role,
    Map_Makeup,
    Map_Dressup,
    Map_SPA,
    Map_DanceDay,
    Map_DanceNight,
    Map_Photo,
    Map_Store,
    Map_PhoneNews,
    Map_Tutorial_SelectRole,
    Map_Tutorial_PhoneNews,
    Invitation_Dressup,
    Invitation_Makeup,
    Invitation_Photo,
    Invitation_SPA,
    Invitation_Stage,
    Role_Confirm,
    Dance_Beginner,
    Dance_Master,
    Dance_Start,
    Dance_Pause,
    Dance_Continue,
    Dance_Map,
    Dance_Photo,
    Dance_TryAgain,
    Dance_Tutorial_Close,
    perfume_1
}
