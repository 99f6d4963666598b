// Stand-in for Unity's UnityEngine.WrapMode (engine stand-in, written from the game's callers).
namespace UnityEngine
{
    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8
    }
}
