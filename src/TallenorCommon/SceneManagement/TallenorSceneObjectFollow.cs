using UnityEngine;

namespace TallenorCommon.SceneManagement
{
    /// <summary>
    /// Makes an object (a camera) follow a target. The dance keeps a field of it but moves its camera with
    /// iTween, so no member is called.
    /// </summary>
    public class TallenorSceneObjectFollow : MonoBehaviour
    {
    }
}
