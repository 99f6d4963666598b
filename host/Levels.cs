using System.Collections.Generic;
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
            RegisterEmptyLevels();
            RegisterMap();
            RegisterDress();
            RegisterRole();
            RegisterMakeup();
            RegisterDance();
            RegisterSpa();
        }

        /// <summary>
        /// The start level: the main controller, which boots the game's records and keeps itself, with its music
        /// source, the store, the screen UI root and the main camera; the main character.
        /// </summary>
        private static void BuildStart()
        {
            GameObject tMain = new GameObject("GameMainController");
            tMain.AddComponent<AudioSource>().playOnAwake = false;
            tMain.AddComponent<GameStoreController>().miniStorePrefab = BuildMiniStore();
            tMain.AddComponent<GameMainController>();
            BuildScreenRoot(tMain.transform);
            GameObject tCamera = new GameObject("Main Camera");
            tCamera.tag = "MainCamera";
            tCamera.transform.parent = tMain.transform;
            tCamera.transform.position = new Vector3(0f, 1f, -5f);
            tCamera.AddComponent<Camera>().cullingMask = ~(1 << UiLayer);
            BuildMainCharacter();
        }

        /// <summary>
        /// Each scene's level (GameData.mSceneName; Main and Map are named after the scene) as an empty level
        /// that says its name, until a builder of its own is registered after this.
        /// </summary>
        private static void RegisterEmptyLevels()
        {
            GameData.SharedData.InitSceneNameInfos();
            foreach (KeyValuePair<GameSceneId, string> tScene in GameData.SharedData.mSceneName)
            {
                string tLevel = string.IsNullOrEmpty(tScene.Value) ? tScene.Key.ToString() : tScene.Value;
                Application.RegisterLevel(tLevel, () => new GameObject(tLevel).AddComponent<UILabel>().text = tLevel + " (empty level)");
            }
        }

        /// <summary>The mini store: the product's title and the Buy, Restore and Close buttons, above the screen mask.</summary>
        private static GameObject BuildMiniStore()
        {
            return Prefab(() =>
            {
                GameObject tStore = new GameObject("Mini Store");
                tStore.layer = UiLayer;
                Label(tStore.transform, "Label - Title", string.Empty, 0f, 150f, 61);
                TouchSprite(tStore.transform, "Button - Buy", "ministore_buy", 0f, -100f, 240, 90, 61);
                TouchSprite(tStore.transform, "Button - Restore", "ministore_restore", -250f, -190f, 160, 60, 61);
                TouchSprite(tStore.transform, "Button - Close", "ministore_close", 300f, 200f, 80, 80, 61);
                return tStore;
            });
        }
    }
}
