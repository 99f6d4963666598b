// Stand-in for Unity's UnityEngine.Rigidbody (engine stand-in, written from the game's callers).
// There is no physics simulation; the type exists so Collider.attachedRigidbody and RaycastHit.rigidbody
// keep Unity's shape (they are always null).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
    }
}
