// Stand-in for Unity's UnityEngine.SendMessageOptions (engine stand-in, written from the game's callers).
namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
