// Stand-in for Unity's UnityEngine.Screen (engine stand-in, written from the game's callers).
// The host sets the size (an iPad's 1024 x 768 by default).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
    }
}
