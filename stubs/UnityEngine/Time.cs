// Stand-in for Unity's UnityEngine.Time (engine stand-in, written from the game's callers).
// The player loop (PlayerLoop.Step) advances it one frame at a time.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1f;
    }
}
