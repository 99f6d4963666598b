using TallenorCommon.SceneManagement;
using UnityEngine;

namespace GameHost
{
    /// <summary>
    /// The role level (GameData's name for the Role scene) and the prefabs its scene manager is handed: a role
    /// stand to pick and a bare character the scene dresses with a face preset.
    /// </summary>
    public static partial class Levels
    {
        private static void RegisterRole()
        {
            Application.RegisterLevel(GameData.SharedData.mSceneName[GameSceneId.Role], BuildRole);
            Resources.Register("role_bg", () => Placeholders.Texture("role_bg"));
            Resources.Register("music02", () => new AudioClip("music02", 60f));
        }

        /// <summary>
        /// The UI root holds the scene manager, the Map and Confirm buttons and the roles' names (tag RoleNames,
        /// RoleName0-RoleName3 under the four roles, which the scene places from right to left).
        /// </summary>
        private static void BuildRole()
        {
            GameObject tRoot = UiRoot("UI Root (2D)");
            GameRoleSceneManager tRole = tRoot.AddComponent<GameRoleSceneManager>();
            tRole.backgroundResourceName = "role_bg";
            tRole.roleContentPrefab = BuildRoleContent();
            tRole.roleCharacterPrefab = BuildRoleCharacter();

            Button(tRoot.transform, "Button - Map", GameButtonId.Common_Map, -440f, 330f, 100, 80, 20).gameObject.AddComponent<UIPlaySound>();
            Button(tRoot.transform, "Button - Confirm", GameButtonId.Role_Confirm, 400f, -300f, 180, 90, 20).gameObject.AddComponent<UIPlaySound>();
            GameObject tNames = UiObject(tRoot.transform, "RoleNames", 0f, -180f);
            tNames.tag = "RoleNames";
            for (int i = 0; i < 4; i++)
            {
                ToggleSprite tName = Sprite(tNames.transform, "RoleName" + i, "role_name" + i, 68f - i * 45f, 0f, 44, 20, 5).gameObject.AddComponent<ToggleSprite>();
                tName.normalSpriteName = "role_name" + i;
                tName.selectedSpriteName = "role_name" + i + "_selected";
            }
        }

        /// <summary>A role's stand, picked by its collider: its face (GameRoleData), the stand's texture (plain or
        /// selected) and the blob shadow.</summary>
        private static GameObject BuildRoleContent()
        {
            return Prefab(() =>
            {
                GameObject tContent = new GameObject("Role Content");
                tContent.AddComponent<GameRoleData>();
                BoxCollider tCollider = tContent.AddComponent<BoxCollider>();
                tCollider.center = new Vector3(0f, 0.35f, 0f);
                tCollider.size = new Vector3(0.28f, 0.7f, 0.2f);
                GameObject tStand = new GameObject("Stand");
                tStand.transform.parent = tContent.transform;
                ToggleTexture tToggle = tStand.AddComponent<ToggleTexture>();
                tToggle.normalTexture = Placeholders.Texture("role_stand");
                tToggle.selectedTexture = Placeholders.Texture("role_stand_selected");
                tStand.AddComponent<UITexture>().mainTexture = tToggle.normalTexture;
                GameObject tShadow = new GameObject("Shadow");
                tShadow.transform.parent = tContent.transform;
                tShadow.AddComponent<TallenorSceneObjectShadow>().followingRootTrans = tContent.transform;
                return tContent;
            });
        }

        /// <summary>A character with the main character's clips and the root bone "doll".</summary>
        private static GameObject BuildRoleCharacter()
        {
            return Prefab(() =>
            {
                GameObject tCharacter = new GameObject("Role Character");
                Host.AddClips(tCharacter, sCharacterClips);
                new GameObject("doll").transform.parent = tCharacter.transform;
                return tCharacter;
            });
        }
    }
}
