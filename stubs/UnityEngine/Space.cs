// Stand-in for Unity's UnityEngine.Space (engine stand-in, written from the game's callers).
namespace UnityEngine
{
    public enum Space
    {
        Self = 1
    }
}
