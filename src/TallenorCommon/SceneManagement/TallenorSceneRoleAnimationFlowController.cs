using UnityEngine;

namespace TallenorCommon.SceneManagement
{
    /// <summary>
    /// Plays a scene's animation flow on its roles. The dance keeps a field of it but plays its own clips,
    /// so no member is called.
    /// </summary>
    public class TallenorSceneRoleAnimationFlowController : MonoBehaviour
    {
    }
}
