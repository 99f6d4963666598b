namespace TallenorCommon.SceneManagement
{
    /// <summary>
    /// One clip of a role's animation flow. The dance keeps a list of them but plays its own clips, so no
    /// member is called.
    /// </summary>
    public class TallenorSceneRoleAnimFlowClipInfo
    {
    }
}
