// Stand-in for Unity's UnityEngine.NavMeshAgent (engine stand-in, written from the game's callers).
// The dance only declares a field of this type: no path finding is called.
namespace UnityEngine
{
    public sealed class NavMeshAgent : Behaviour
    {
    }
}
