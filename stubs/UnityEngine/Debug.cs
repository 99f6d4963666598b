// Stand-in for Unity's UnityEngine.Debug (engine stand-in, written from the game's callers): writes to standard error.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Not Unity: every line logged, for the host and tests to read.</summary>
        public static event Action<string> onLog;

        private static void Write(string pLevel, object pMessage)
        {
            string tLine = pLevel + (pMessage == null ? "Null" : pMessage.ToString());
            Console.Error.WriteLine(tLine);
            if (onLog != null)
            {
                onLog(tLine);
            }
        }

        public static void Log(object pMessage) { Write("", pMessage); }
        public static void LogWarning(object pMessage) { Write("Warning: ", pMessage); }
        public static void LogError(object pMessage) { Write("Error: ", pMessage); }
        public static void LogException(Exception pException) { Write("Exception: ", pException); }
    }
}
