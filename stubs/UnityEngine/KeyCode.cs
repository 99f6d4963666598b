// Stand-in for Unity's UnityEngine.KeyCode (engine stand-in, written from the game's callers).
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        A = 97,
        Mouse0 = 323
    }
}
