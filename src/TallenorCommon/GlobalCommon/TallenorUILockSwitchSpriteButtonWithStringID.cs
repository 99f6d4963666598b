using UnityEngine;

namespace TallenorCommon.GlobalCommon
{
    /// <summary>
    /// A switch sprite button named by a string id, with a lock. The dance keeps an array of them but
    /// builds none, so no member is called.
    /// </summary>
    public class TallenorUILockSwitchSpriteButtonWithStringID : MonoBehaviour
    {
    }
}
