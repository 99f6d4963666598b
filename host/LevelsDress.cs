using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using TallenorCommon.DressOrganization;
using UnityEngine;

namespace GameHost
{
    public static partial class Levels
    {
        // Clips of the main character, "name:length" (placeholder lengths): the ones GameData names.
        private static readonly string[] sCharacterClips = ("breathe:2 face_breathe:2 dance:8 entrance1:3 entrance2:3 entrance3:3"
            + " entrance1_c:2 entrance2_c:2 entrance3_c:2 face_headdown:1 face_headdown0:1 face_headup:1 face_headup0:1"
            + " face_closeeyes:1 face_openeyes:1 face_see:1.5 face_pain:1.5 face_perfume:1.5 face_zhengmian:1.5 face_zhengmian0:1.5"
            + " dazhaohu:1.5 dazhaohu2:1.5 shang:1.5 xia:1.5 feiwen:1.5 bumanyi:1.5 face_look:1.5 face_no:1.5 face_sing:1.5"
            + " face_nod:1.5 face_happylook:1.5 face_hi:1.5 pose1:2 pose2:2 pose3:2 daduan:2 banjiang:4").Split(' ');

        // Blank placeholders for the dress catalogue's models (read from the game's own catalogue file)
        // and for the roles' voice clips (3.1 ... 3.19).
        private static void RegisterDress()
        {
            JObject tCatalogue = JObject.Parse(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "dress_catalogue.json")));
            string[] tMorphCategories = tCatalogue["morphCategories"].ToObject<string[]>();
            foreach (JProperty tCategory in tCatalogue["items"])
            {
                bool tMorph = tMorphCategories.Contains(tCategory.Name);
                foreach (JProperty tPack in tCategory.Value)
                {
                    foreach (string tName in tPack.Value.Values<string>())
                    {
                        Resources.Register((string)tCatalogue["modelFolder"] + "/" + tName, () => DressModel(tCategory.Name, tMorph));
                    }
                }
            }
            for (int i = 1; i <= 19; i++)
            {
                string tClip = "3." + i;
                Resources.Register(tClip, () => new AudioClip(tClip, 1.5f));
            }
        }

        // An item's model: "character_<category>" with a skinned renderer and a material (_MainTex,
        // _Color); the face parts with a three-channel MegaMorph; the face with a head mesh.
        private static GameObject DressModel(string pCategory, bool pMorph)
        {
            GameObject tModel = new GameObject("character_" + pCategory);
            // The face's shader also takes the spa's detail texture (_DetailTex1).
            Material tMaterial = new Material(pCategory == "face" ? new Shader("Character/Dress", "_MainTex", "_Color", "_DetailTex1")
                : new Shader("Character/Dress", "_MainTex", "_Color"));
            tMaterial.color = Color.white;
            tMaterial.mainTexture = pCategory == "face" ? FaceTexture() : Placeholders.Texture("Dress/" + pCategory);
            SkinnedMeshRenderer tRenderer = tModel.AddComponent<SkinnedMeshRenderer>();
            tRenderer.sharedMaterial = tMaterial;
            if (pCategory == "face")
            {
                // The head: 0.25 x 0.3 x 0.2 at 0.55 up the character, its texture mapped over the front.
                tRenderer.sharedMesh = new Mesh { vertices = new[] { new Vector3(-0.125f, 0.4f, -0.1f), new Vector3(0.125f, 0.7f, 0.1f) } };
            }
            if (pMorph)
            {
                tModel.AddComponent<MegaMorph>().SetPercent(2, 0f);
            }
            return tModel;
        }

        // The face's texture: 64 x 64 skin-coloured pixels, so painting on it can be counted.
        private static Texture2D FaceTexture()
        {
            Texture2D tTexture = Placeholders.Texture("Dress/face", 64, 64);
            tTexture.SetPixels(Enumerable.Repeat(new Color(1f, 0.85f, 0.75f, 1f), 64 * 64).ToArray());
            tTexture.Apply();
            return tTexture;
        }

        // The main character, kept across levels: "CharacterRoot" (turned by WindowAutoYaw) holding
        // "Character" with its clips, its idle animation player and its skeleton under the root bone
        // "doll"; with the face controller that applies the face presets to it.
        private static void BuildMainCharacter()
        {
            GameObject tRoot = new GameObject("CharacterRoot");
            tRoot.AddComponent<WindowAutoYaw>();
            Object.DontDestroyOnLoad(tRoot);
            GameObject tCharacter = new GameObject("Character");
            tCharacter.transform.parent = tRoot.transform;
            Host.AddClips(tCharacter, sCharacterClips);
            tCharacter.AddComponent<TallenorRoleIdleAnimationPlayer>();
            GameObject tDoll = new GameObject("doll");
            tDoll.transform.parent = tCharacter.transform;
            new GameObject("doll L Finger4").transform.parent = tDoll.transform;
            new GameObject("doll R Finger4").transform.parent = tDoll.transform;
            new GameObject("GameFaceController").AddComponent<GameFaceController>();
        }
    }
}
