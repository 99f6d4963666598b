// Stand-in for Unity's UnityEngine.TouchPhase (engine stand-in, written from the game's callers).
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }
}
