using UnityEngine;

namespace GameHost
{
    /// <summary>
    /// The levels the game loads, each built with only the objects, names, tags, components and clips that
    /// the scripts look up (Unity's scenes are not here; missing art is a blank placeholder).
    /// </summary>
    public static partial class Levels
    {
        /// <summary>The first level the player opens.</summary>
        public const string StartLevel = "Start";

        public static void RegisterAll()
        {
            Application.RegisterLevel(StartLevel, BuildStart);
        }

        /// <summary>The start level: the main controller, which boots the game's records and keeps itself.</summary>
        private static void BuildStart()
        {
            new GameObject("GameMainController").AddComponent<GameMainController>();
        }
    }
}
