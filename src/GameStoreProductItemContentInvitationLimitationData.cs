using TallenorCommon.GlobalCommon;

/// <summary>
/// Product content: lifts the limit on dance invitations.
/// </summary>
public class GameStoreProductItemContentInvitationLimitationData : TallenorStoreProductItemContentBaseData
{
    public override void Apply()
    {
        GameData.SharedData.InvitationReleaseRemainingTimesLimitation();
    }
}
