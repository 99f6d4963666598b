/*
 * Turns the running scene into readable text. Screen lists the level and time, then walks each
 * active root object depth-first through Tree, writing one indented Summary line per active
 * object. It then appends the game figures when a GameMainController exists, any parental gate
 * question, the main character's dress and the makeup lines from Levels. Object reports one object
 * in depth: path, transform, screen position, the Summary's extra parts, material, clips, stopped
 * particles and children. F formats every number, so the output reads the same under any culture.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TallenorCommon.DressOrganization;
using TallenorCommon.SceneManagement;
using UnityEngine;

namespace GameHost
{
    /// <summary>What a person would see: the screen's objects, or one object in detail.</summary>
    public static class Look
    {
        private static string F(float pValue)
        {
            // Keeps at most three decimals and drops trailing zeros, with a point as decimal mark
            // whatever the machine's culture: 2f gives "2", 1.5f gives "1.5", 0.12345f gives
            // "0.123".
            return pValue.ToString("0.###", CultureInfo.InvariantCulture);
        }

        public static string V(Vector3 pValue)
        {
            return "(" + F(pValue.x) + ", " + F(pValue.y) + ", " + F(pValue.z) + ")";
        }

        public static string V(Vector2 pValue)
        {
            return "(" + F(pValue.x) + ", " + F(pValue.y) + ")";
        }

        public static string C(Color pValue)
        {
            return "RGBA(" + F(pValue.r) + ", " + F(pValue.g) + ", " + F(pValue.b) + ", " + F(pValue.a) + ")";
        }

        public static string Screen()
        {
            StringBuilder tText = new StringBuilder();
            // A null level name prints as "(none)", so the first line is always present.
            tText.AppendLine("level: " + (Application.loadedLevelName ?? "(none)") + "  time " + F(Time.time) + " s");
            // Only parentless, active objects start a tree; Tree skips inactive children, so a
            // whole inactive branch never appears.
            foreach (GameObject tRoot in PlayerLoop.SceneObjects().Where(o => o.transform.parent == null && o.activeInHierarchy))
            {
                Tree(tRoot.transform, 1, tText);
            }
            // The game figures are read only while a main controller is in the scene.
            if (UnityEngine.Object.FindObjectOfType<GameMainController>() != null)
            {
                Game(GameData.SharedData, tText);
            }
            if (ParentalGateStandIn.Question != null)
            {
                tText.AppendLine("parental gate asks: " + ParentalGateStandIn.Question);
            }
            Dress(tText);
            Levels.LookMakeup(tText);
            return tText.ToString();
        }

        /// <summary>The main character's dressed items by category, its skin colour and morph percentages.</summary>
        private static void Dress(StringBuilder pText)
        {
            TallenorDressController tDress = UnityEngine.Object.FindObjectOfType<TallenorDressController>();
            // The main character is the object named "Character" whose direct parent is named
            // "CharacterRoot"; other characters are left to the per-object summary.
            GameObject tCharacter = PlayerLoop.SceneObjects().FirstOrDefault(o => o.name == "Character" && o.transform.parent != null && o.transform.parent.name == "CharacterRoot");
            // Without both the controller and that object, no dress line is written at all.
            if (tDress == null || tCharacter == null)
            {
                return;
            }
            List<string> tItems = new List<string>();
            // Passing true includes renderers on inactive children; DressItem returns null for
            // renderers the controller does not know as items, and they are left out. With no
            // items the line ends after the colon.
            foreach (SkinnedMeshRenderer tRenderer in tCharacter.GetComponentsInChildren<SkinnedMeshRenderer>(true))
            {
                string tItem = DressItem(tDress, tRenderer);
                if (tItem != null)
                {
                    tItems.Add(tItem);
                }
            }
            pText.AppendLine("character dress: " + string.Join(", ", tItems.ToArray()));
        }

        /// <summary>A dressed item: its category and name, the body's skin colour, the morph percentages; null if not dressed.</summary>
        private static string DressItem(TallenorDressController pDress, SkinnedMeshRenderer pRenderer)
        {
            TallenorDressStyleCategoryItemData tData = pDress.GetDressStyleCategoryItemData(pRenderer.gameObject);
            MegaMorph tMorph = pRenderer.GetComponent<MegaMorph>();
            // Only the body category adds the skin colour, from the shared material. The three
            // morph channels are joined by slashes, e.g. percents 0, 50 and 100 give " morph
            // 0/50/100".
            return tData == null ? null : tData.StyleItemInfo.category + " " + tData.StyleItemInfo.name + (tData.StyleItemInfo.category == "body" ? " skin " + C(pRenderer.sharedMaterial.color) : "")
                + (tMorph == null ? "" : " morph " + F(tMorph.GetPercent(0)) + "/" + F(tMorph.GetPercent(1)) + "/" + F(tMorph.GetPercent(2)));
        }

        /// <summary>The game's figures that play changes.</summary>
        private static void Game(GameData pData, StringBuilder pText)
        {
            // The invitation count is replaced by "unlimited" once the limit is released.
            pText.AppendLine("game: first run " + pData.isFristOpenGame + ", record version " + PlayerPrefs.GetInt("record_version")
                + ", invitations " + (pData.InvitationTimesLimitationIsReleased ? "unlimited" : pData.InvitationRemainingTimes.ToString())
                + ", ads removed " + pData.AdsIsRemoved + ", face " + pData.SelectedFaceType);
            pText.AppendLine("  scenes: " + string.Join(", ", new[] { GameSceneId.Spa, GameSceneId.Photo, GameSceneId.DanceDay, GameSceneId.DanceNight }
                .Select(s => s + (pData.IsSceneAllowEnter(s) ? " open" : " locked")).ToArray()));
            // DefaultIfEmpty prints "nothing" when no product is purchased, rather than an empty
            // list.
            pText.AppendLine("  bought: " + string.Join(", ", pData.StoreProductDatas.Where(p => p.IsPurchased).Select(p => p.BundleId).DefaultIfEmpty("nothing").ToArray())
                + "; news " + pData.HasNewMessage());
            pText.AppendLine("  map gesture prompts used: drag " + pData.GestureIconIsUsed(GameSceneId.Map, TallenorGestureType.Drag)
                + ", pinch " + pData.GestureIconIsUsed(GameSceneId.Map, TallenorGestureType.Pinch));
            GameScoreManager tScore = GameScoreManager.SharedScore;
            pText.AppendLine("  scene scores: spa " + tScore.SceneScore(GameSceneNames.SPA) + ", makeup " + tScore.SceneScore(GameSceneNames.MakeUp)
                + ", dressup " + tScore.SceneScore(GameSceneNames.DressUp));
            // The remaining time uses an hours:minutes format, so 1 hour 5 minutes prints as "in
            // 1:05".
            pText.AppendLine("  dance: high score " + PlayerPrefs.GetInt("HighScore") + ", next daily present "
                + (pData.NextDailyPresentCanUnlocked ? "due" : "in " + pData.UnlockRemainingTimespan.ToString(@"h\:mm")));
        }

        private static void Tree(Transform pTrans, int pDepth, StringBuilder pText)
        {
            // Two spaces per level; roots come in at depth 1, so they are already indented by two.
            pText.Append(new string(' ', pDepth * 2)).AppendLine(Summary(pTrans.gameObject));
            foreach (Transform tChild in pTrans)
            {
                if (tChild.gameObject.activeInHierarchy)
                {
                    Tree(tChild, pDepth + 1, pText);
                }
            }
        }

        private static string Summary(GameObject pObject)
        {
            // The name must stay the first part: Object cuts it off the front of this string.
            List<string> tParts = new List<string> { pObject.name };
            Animation tAnimation = pObject.animation;
            if (tAnimation != null && tAnimation.isPlaying)
            {
                // Names every clip of the component that is currently playing, comma-joined.
                tParts.Add("playing " + string.Join(",", tAnimation.Cast<AnimationState>().Where(s => tAnimation.IsPlaying(s.name)).Select(s => s.name).ToArray()));
            }
            if (pObject.GetComponents<ParticleSystem>().Any(s => s.isPlaying))
            {
                tParts.Add("particles playing");
            }
            AudioSource tAudio = pObject.audio;
            if (tAudio != null && tAudio.isPlaying)
            {
                tParts.Add("audio " + tAudio.clip.name + " playing");
            }
            // A dressed item on any character (the main one is also summed up under "character dress").
            SkinnedMeshRenderer tSkinned = pObject.GetComponent<SkinnedMeshRenderer>();
            // The dress controller is looked up only for objects with a skinned mesh, so other
            // objects cost no search.
            TallenorDressController tDress = tSkinned == null ? null : UnityEngine.Object.FindObjectOfType<TallenorDressController>();
            string tItem = tDress == null ? null : DressItem(tDress, tSkinned);
            if (tItem != null)
            {
                tParts.Add("item " + tItem);
            }
            UILabel tLabel = pObject.GetComponent<UILabel>();
            if (tLabel != null && tLabel.enabled)
            {
                // Newlines are escaped so each object keeps to a single output line.
                tParts.Add("\"" + tLabel.text.Replace("\n", "\\n") + "\"");
            }
            UISprite tSprite = pObject.GetComponent<UISprite>();
            if (tSprite != null && tSprite.enabled)
            {
                tParts.Add("sprite " + tSprite.spriteName);
            }
            UITexture tTexture = pObject.GetComponent<UITexture>();
            if (tTexture != null && tTexture.enabled)
            {
                tParts.Add("texture " + (tTexture.mainTexture == null ? "none" : tTexture.mainTexture.name));
            }
            return string.Join("  ", tParts.ToArray());
        }

        public static string Object(GameObject pObject)
        {
            StringBuilder tText = new StringBuilder();
            Transform tTrans = pObject.transform;
            tText.AppendLine(Host.PathOf(pObject) + ": " + (pObject.activeInHierarchy ? "active" : "inactive")
                + ", position " + V(tTrans.localPosition) + ", scale " + V(tTrans.localScale) + ", rotation " + V(tTrans.localEulerAngles));
            try
            {
                // ScreenPositionOf throws when no camera sees the object; the catch below just
                // leaves this line out.
                tText.AppendLine("  on screen at " + V(Touches.ScreenPositionOf(pObject)) + (pObject.collider != null ? " (its collider's centre)" : ""));
            }
            catch (System.InvalidOperationException)
            {
                // No camera sees it.
            }
            // Removing the name prefix and trimming the two-space separator leaves only the extra
            // parts; an object with none adds no line.
            string tShown = Summary(pObject).Substring(pObject.name.Length).Trim();
            if (tShown.Length > 0)
            {
                tText.AppendLine("  " + tShown);
            }
            Renderer tRenderer = pObject.renderer;
            if (tRenderer != null && tRenderer.sharedMaterial != null)
            {
                Material tMaterial = tRenderer.sharedMaterial;
                tText.AppendLine("  material " + tMaterial.name + ": main texture offset " + V(tMaterial.mainTextureOffset));
                // Each named colour the shared material lists, followed by each named texture, or
                // "none" when a slot is empty.
                foreach (KeyValuePair<string, Color> tColor in tMaterial.Colors)
                {
                    tText.AppendLine("    " + tColor.Key + " = " + C(tColor.Value));
                }
                foreach (KeyValuePair<string, Texture> tTexture in tMaterial.Textures)
                {
                    tText.AppendLine("    " + tTexture.Key + " = " + (tTexture.Value == null ? "none" : tTexture.Value.name));
                }
            }
            Animation tAnimation = pObject.animation;
            if (tAnimation != null)
            {
                foreach (AnimationState tState in tAnimation)
                {
                    // Every clip is listed, playing or not, with its current time against its
                    // length and its speed.
                    tText.AppendLine("  clip " + tState.name + (tAnimation.IsPlaying(tState.name) ? " playing" : " stopped")
                        + " at " + F(tState.time) + "/" + F(tState.length) + " s, speed " + F(tState.speed));
                }
            }
            // A playing system is already in the summary line above.
            if (pObject.GetComponents<ParticleSystem>().Any(s => !s.isPlaying))
            {
                tText.AppendLine("  particles stopped");
            }
            foreach (Transform tChild in tTrans)
            {
                // activeSelf is the child's own flag, so a child under an inactive object can
                // still show "(active)".
                tText.AppendLine("  child " + tChild.name + (tChild.gameObject.activeSelf ? " (active)" : " (inactive)"));
            }
            return tText.ToString();
        }
    }
}
