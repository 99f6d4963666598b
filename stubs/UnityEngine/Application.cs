// Stand-in for Unity's UnityEngine.Application (engine stand-in, written from the game's callers).
// Levels are built by builders that the host registers; LoadLevel takes effect at the end of the frame.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static readonly Dictionary<string, Action> sLevels = new Dictionary<string, Action>();
        private static readonly List<string> sLevelOrder = new List<string>();
        private static string sPendingLevel;

        public static string loadedLevelName { get; private set; }
        public static bool isLoadingLevel { get { return sPendingLevel != null; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets"); } }

        /// <summary>Not Unity: the host registers how each level is built.</summary>
        public static void RegisterLevel(string pName, Action pBuilder)
        {
            sLevels[pName] = pBuilder;
            if (!sLevelOrder.Contains(pName))
            {
                sLevelOrder.Add(pName);
            }
        }

        public static void LoadLevel(string pName)
        {
            if (!sLevels.ContainsKey(pName))
            {
                Debug.LogError("Level '" + pName + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            sPendingLevel = pName;
        }

        internal static void LoadPendingLevel()
        {
            if (sPendingLevel == null)
            {
                return;
            }
            string tName = sPendingLevel;
            sPendingLevel = null;
            PlayerLoop.ClearLevel();
            loadedLevelName = tName;
            Debug.Log("Level loaded: " + tName);
            PlayerLoop.Build<object>(() =>
            {
                sLevels[tName]();
                return null;
            });
            PlayerLoop.Broadcast("OnLevelWasLoaded", sLevelOrder.IndexOf(tName));
        }

        internal static void Reset()
        {
            sLevels.Clear();
            sLevelOrder.Clear();
            sPendingLevel = null;
            loadedLevelName = null;
        }

        public static void CaptureScreenshot(string pFileName)
        {
            // Only logs the file name and writes no image, unlike Unity, which saves a PNG
            // screenshot under that name.
            Debug.Log("Application.CaptureScreenshot: " + pFileName);
        }
    }
}
