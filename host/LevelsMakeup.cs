/*
 * Registers the makeup scene's level builder and a factory for each resource that scene loads,
 * builds the scene's UI, and reports how the face has been painted. RegisterMakeup registers
 * several kinds of resource: a placeholder atlas per category, two round brushes, 16 x 16 masks
 * drawn from the rectangles in sMakeupMasks, a solid-colour pattern texture for every catalogue
 * item of each paint category, and empty hint props. BuildMakeup hands the prefabs made by
 * CategoryButton and MakeupIcon to the scene manager and lays out the panels the scene finds by
 * tag. LookMakeup reads the face texture back and counts changed pixels per mask, using the same
 * 16 x 16 cell mapping as the mask textures, since both read sMakeupMasks.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using TallenorCommon.DressOrganization;
using TallenorCommon.GlobalCommon;
using UnityEngine;

namespace GameHost
{
    /// <summary>
    /// The makeup level (GameData's name for the Makeup scene) and what its code loads: the UI atlases (the
    /// common one, one of icons per makeup category), the brushes, the paintable layers' masks, the paint
    /// items' pattern textures and the hint props. The masks and the face's texture share one planar mapping
    /// of the head's front.
    /// </summary>
    public static partial class Levels
    {
        /// <summary>
        /// Each name gets its own icon atlas, uiatlas_icons_ plus the name; the same strings label
        /// the icon prefabs built in BuildMakeup.
        /// </summary>
        private static readonly string[] sMakeupCategories = { "eyebrow", "lipstick", "lip_gloss", "cheek", "eyeshadow", "eyeliner", "eyelash", "eyecolor", "painting" };

        // The paint of each paintable category (its items' pattern textures).
        private static readonly Dictionary<string, Color> sMakeupPaints = new Dictionary<string, Color>
        {
            { "lipstick", new Color(0.8f, 0.1f, 0.2f, 1f) }, { "lip_gloss", new Color(1f, 0.4f, 0.6f, 0.6f) },
            { "cheek", new Color(1f, 0.5f, 0.5f, 0.5f) }, { "eyeshadow", new Color(0.5f, 0.2f, 0.8f, 0.8f) }, { "eyeliner", new Color(0.1f, 0.1f, 0.1f, 1f) }
        };

        // Where each mask lets paint on, in cells of a 16 x 16 grid over the face: x0, y0, x1, y1 (inclusive).
        private static readonly Dictionary<string, int[][]> sMakeupMasks = new Dictionary<string, int[][]>
        {
            { "lipstick", new[] { new[] { 6, 3, 9, 4 } } },
            { "cheek", new[] { new[] { 2, 5, 4, 7 }, new[] { 11, 5, 13, 7 } } },
            { "eyeshadow", new[] { new[] { 3, 9, 6, 10 }, new[] { 9, 9, 12, 10 } } },
            { "eyeline", new[] { new[] { 3, 8, 6, 8 }, new[] { 9, 8, 12, 8 } } }
        };

        private static readonly string[] sMakeupHints = { "yanxian", "yanying", "saihong", "zuichun" };

        private static void RegisterMakeup()
        {
            // The level is registered under whatever name GameData's scene-name table holds for
            // the Makeup id, so the builder is found by that name.
            Application.RegisterLevel(GameData.SharedData.mSceneName[GameSceneId.Makeup], BuildMakeup);
            Resources.Register("makeup_bg", () => Placeholders.Texture("makeup_bg"));
            Resources.Register("music03", () => new AudioClip("music03", 60f));
            Resources.Register("uiatlas_common", () => Atlas("uiatlas_common"));
            foreach (string tCategory in sMakeupCategories)
            {
                // Declared inside the loop body so each lambda captures its own atlas name rather
                // than a shared variable.
                string tAtlas = "uiatlas_icons_" + tCategory;
                Resources.Register(tAtlas, () => Atlas(tAtlas));
            }
            // The brushes are 8 and 10 pixels across; Brush explains how the disc is drawn.
            Resources.Register("brush/brush", () => Brush("brush", 8));
            Resources.Register("brush/brush_a10", () => Brush("brush_a10", 10));
            foreach (KeyValuePair<string, int[][]> tMask in sMakeupMasks)
            {
                // Mask keys give names such as Makeup/lipstick_mask and Makeup/eyeline_mask; the
                // lambda reads the rectangles through tMask when it runs.
                string tName = tMask.Key + "_mask";
                Resources.Register("Makeup/" + tName, () => Grid16(tName, (x, y) => InMask(tMask.Value, x, y) ? Color.white : Color.clear));
            }
            // The catalogue is read here, once, from streaming assets. It must hold textureFolder
            // and, under items, an object for every key of sMakeupPaints whose properties each
            // list item names, or the enumeration below fails.
            JObject tCatalogue = JObject.Parse(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "dress_catalogue.json")));
            foreach (KeyValuePair<string, Color> tPaint in sMakeupPaints)
            {
                // Each pack is a property whose value is an array of texture names. Every item of
                // a category gets the same solid paint, alpha included, so every lip gloss pattern
                // is pink at 0.6 alpha.
                foreach (JProperty tPack in tCatalogue["items"][tPaint.Key])
                {
                    foreach (string tName in tPack.Value.Values<string>())
                    {
                        Resources.Register((string)tCatalogue["textureFolder"] + "/" + tName, () => Grid16(tName, (x, y) => tPaint.Value));
                    }
                }
            }
            foreach (string tHint in sMakeupHints)
            {
                // Hint props are empty objects named spa@ plus the hint, registered under Prop/.
                string tName = "spa@" + tHint;
                Resources.Register("Prop/" + tName, () => new GameObject(tName));
            }
        }

        /// <summary>
        /// The UI root holds the scene manager with its prefabs, the Back (to Dress) and Next (to Photo) buttons,
        /// the category panel (tag UIPanel_DressCategory: a grid along the top) and the icon panel (tag
        /// UIPanel_DressIcon: a clipped, fading grid along the bottom); beside it, the makeup controller.
        /// </summary>
        private static void BuildMakeup()
        {
            GameObject tRoot = UiRoot("UI Root (2D)");
            GameMakeUpSceneManager tMakeup = tRoot.AddComponent<GameMakeUpSceneManager>();
            tMakeup.backgroundResourceName = "makeup_bg";
            tMakeup.uiCategoryButtonObjectPrefab = CategoryButton();
            // Only the five categories that have a paint in sMakeupPaints pass true and get a drag
            // button; the eyebrow, eyelash, eyecolor and painting icons are plain.
            tMakeup.uiIconItemObjectPrefab_eyebrows_shap = MakeupIcon("eyebrow", false);
            tMakeup.uiIconItemObjectPrefab_eyelash = MakeupIcon("eyelash", false);
            tMakeup.uiIconItemObjectPrefab_pupil = MakeupIcon("eyecolor", false);
            tMakeup.uiIconItemObjectPrefab_painting = MakeupIcon("painting", false);
            tMakeup.uiIconItemObjectPrefab_lipstick = MakeupIcon("lipstick", true);
            tMakeup.uiIconItemObjectPrefab_lip_gloss = MakeupIcon("lip_gloss", true);
            tMakeup.uiIconItemObjectPrefab_rouge = MakeupIcon("cheek", true);
            tMakeup.uiIconItemObjectPrefab_eyeshadow = MakeupIcon("eyeshadow", true);
            tMakeup.uiIconItemObjectPrefab_eyeline = MakeupIcon("eyeliner", true);
            tMakeup.uiIconClearItemObjectPrefab = Prefab(() => IconButton("Icon - Clear", "icon_clear"));
            // The unlock effect is an empty root holding a particle child built with a 2-second
            // duration.
            tMakeup.unlockEffectPrefab = Prefab(() =>
            {
                GameObject tEffect = new GameObject("Unlock Effect");
                Host.AddParticles(Host.NewObject("Particles", null), 2f).transform.parent = tEffect.transform;
                return tEffect;
            });
            // The controller lives on its own root object, outside the UI root.
            new GameObject("GameMakeupController").AddComponent<GameMakeupController>();

            Button(tRoot.transform, "Button - Back", GameButtonId.Common_Back, -460f, 330f, 80, 80, 20).gameObject.AddComponent<UIPlaySound>();
            Button(tRoot.transform, "Button - Next", GameButtonId.Common_Next, 460f, 330f, 80, 80, 20).gameObject.AddComponent<UIPlaySound>();
            GameObject tCategories = UiObject(tRoot.transform, "Panel - Dress Category", -340f, 330f);
            tCategories.tag = "UIPanel_DressCategory";
            tCategories.AddComponent<UIPanel>().depth = 1;
            // Cells of 85 pixels leave a 5-pixel gap between the 80-pixel category buttons.
            UiObject(tCategories.transform, "Grid", 0f, 0f).AddComponent<UIGrid>().cellWidth = 85f;
            GameObject tIcons = UiObject(UiObject(tRoot.transform, "Dress Icon Bar", 150f, -300f).transform, "Panel - Dress Icon", 0f, 0f);
            tIcons.tag = "UIPanel_DressIcon";
            UIPanel tIconPanel = tIcons.AddComponent<UIPanel>();
            tIconPanel.depth = 2;
            // As NGUI reads it (centre x, centre y, width, height), this is a 1023 x 130 window
            // whose centre sits 450 pixels right of the panel.
            tIconPanel.baseClipRegion = new Vector4(450f, 0f, 1023f, 130f);
            tIcons.AddComponent<TallenorUITransitionPlayer>();
            UiObject(tIcons.transform, "Grid", 0f, 0f).AddComponent<UIGrid>();
        }

        /// <summary>A category button: its frame sprite with the category's icon sprite on it.</summary>
        private static GameObject CategoryButton()
        {
            return Prefab(() =>
            {
                GameObject tButton = TouchSprite(null, "Category Button", "category_bg", 0f, 0f, 80, 80, 10);
                tButton.AddComponent<UIPlaySound>();
                // The icon sprite starts with no sprite name and draws above the frame, at depth
                // 11 over the frame's 10.
                tButton.AddComponent<GameUIDressCategoryFrameSpriteButton>().iconSprite = Sprite(tButton.transform, "Sprite - Icon", string.Empty, 0f, 0f, 64, 64, 11);
                return tButton;
            });
        }

        /// <summary>A category's icon button: the icon with its selection, lock, get-free and new marks; a paintable
        /// category's is dragged by its makeup point (its centre), showing the pressed atlas meanwhile.</summary>
        private static GameObject MakeupIcon(string pCategory, bool pPaintable)
        {
            return Prefab(() =>
            {
                GameObject tIcon = IconButton("Icon - " + pCategory, string.Empty);
                GameUIDressIconSpriteButton tButton = tIcon.GetComponent<GameUIDressIconSpriteButton>();
                // The selection frame draws under the icon at depth 0. The lock and get-free marks
                // share the top-right spot at (30, 30), and the new mark sits top-left, all at
                // depth 12.
                tButton.selectTarget = Sprite(tIcon.transform, "Sprite - Selected", "icon_selected", 0f, 0f, 110, 110, 0);
                tButton.lockFlag = Sprite(tIcon.transform, "Sprite - Lock", "icon_lock", 30f, 30f, 40, 40, 12).gameObject;
                tButton.getFreeFlag = Sprite(tIcon.transform, "Sprite - Get Free", "icon_get_free", 30f, 30f, 40, 40, 12).gameObject;
                tButton.newFlag = Sprite(tIcon.transform, "Sprite - New", "icon_new", -30f, 30f, 40, 40, 12).gameObject;
                if (pPaintable)
                {
                    // Drag behaviour is added only for paintable categories, and the makeup point
                    // sits at the icon's centre.
                    GameMakeupDragButton tDrag = tIcon.AddComponent<GameMakeupDragButton>();
                    tDrag.makeupPoint = UiObject(tIcon.transform, "Makeup Point", 0f, 0f).transform;
                    // The pressed atlas is built directly by Atlas for each prefab rather than
                    // fetched through the registered resources.
                    tDrag.pressedAtlas = Atlas("uiatlas_makeup_props");
                }
                return tIcon;
            });
        }

        private static GameObject IconButton(string pName, string pSpriteName)
        {
            // The icon is 100 x 100 at depth 10, so MakeupIcon's marks draw above it.
            GameObject tIcon = TouchSprite(null, pName, pSpriteName, 0f, 0f, 100, 100, 10);
            tIcon.AddComponent<UIPlaySound>();
            tIcon.AddComponent<GameUIDressIconSpriteButton>();
            return tIcon;
        }

        private static UIAtlas Atlas(string pName)
        {
            UIAtlas tAtlas = new GameObject(pName).AddComponent<UIAtlas>();
            tAtlas.spriteMaterial = new Material(new Shader("Unlit/Transparent Colored", "_MainTex"));
            // The material's main texture is a placeholder named after the atlas.
            tAtlas.spriteMaterial.mainTexture = Placeholders.Texture(pName);
            return tAtlas;
        }

        // A round brush: opaque inside the circle of its size, clear outside.
        private static Texture2D Brush(string pName, int pSize)
        {
            float tRadius = pSize / 2f;
            // Each pixel is tested at its centre (x + 0.5, y + 0.5) against a disc of radius pSize
            // / 2. For size 8, pixel (0, 0) gives 3.5² + 3.5² = 24.5 > 16 and stays clear, while
            // (0, 3) gives 12.25 + 0.25 = 12.5 ≤ 16 and is white.
            return Texture(pName, pSize, (x, y) => (x + 0.5f - tRadius) * (x + 0.5f - tRadius) + (y + 0.5f - tRadius) * (y + 0.5f - tRadius) <= tRadius * tRadius ? Color.white : Color.clear);
        }

        private static Texture2D Grid16(string pName, System.Func<int, int, Color> pColor)
        {
            return Texture(pName, 16, pColor);
        }

        private static Texture2D Texture(string pName, int pSize, System.Func<int, int, Color> pColor)
        {
            // The texture is filled row by row with pColor(x, y), and Apply is called once after
            // every pixel is set.
            Texture2D tTexture = new Texture2D(pSize, pSize);
            tTexture.name = pName;
            for (int y = 0; y < pSize; y++)
            {
                for (int x = 0; x < pSize; x++)
                {
                    tTexture.SetPixel(x, y, pColor(x, y));
                }
            }
            tTexture.Apply();
            return tTexture;
        }

        private static bool InMask(int[][] pRects, int pX, int pY)
        {
            // Rectangles include both ends, and a cell counts if any rectangle holds it: cheek
            // cell (3, 6) lies in (2, 5)-(4, 7), while cell (5, 6) lies in neither cheek
            // rectangle.
            return pRects.Any(r => pX >= r[0] && pX <= r[2] && pY >= r[1] && pY <= r[3]);
        }

        /// <summary>
        /// The paint on the main character's face: its texture's pixels that differ from the face's own, and how
        /// many of them each makeup mask covers. Nothing while the face wears its own texture.
        /// </summary>
        public static void LookMakeup(StringBuilder pText)
        {
            TallenorDressController tDress = Object.FindObjectOfType<TallenorDressController>();
            GameObject tCharacter = GameObject.Find("CharacterRoot/Character");
            // The face is the first skinned renderer under CharacterRoot/Character, inactive ones
            // included, whose dress item data exists and has category face. A missing controller
            // or character leaves it null.
            SkinnedMeshRenderer tFace = tCharacter == null || tDress == null ? null : tCharacter.GetComponentsInChildren<SkinnedMeshRenderer>(true)
                .FirstOrDefault(r => tDress.GetDressStyleCategoryItemData(r.gameObject) != null && tDress.GetDressStyleCategoryItemData(r.gameObject).StyleItemInfo.category == "face");
            Texture2D tOwn = Placeholders.Texture("Dress/face", 64, 64);
            Texture2D tCanvas = tFace == null ? null : tFace.sharedMaterial.mainTexture as Texture2D;
            // The report is skipped when the face has no Texture2D, still uses the very
            // placeholder object, or differs in size from it, because the index-by-index
            // comparison below needs arrays of equal length.
            if (tCanvas == null || tCanvas == tOwn || tCanvas.width != tOwn.width || tCanvas.height != tOwn.height)
            {
                return;
            }
            Color[] tPixels = tCanvas.GetPixels();
            Color[] tOwnPixels = tOwn.GetPixels();
            // Lists the indices of pixels whose colour differs at all from the placeholder's.
            List<int> tChanged = Enumerable.Range(0, tPixels.Length).Where(i => tPixels[i] != tOwnPixels[i]).ToList();
            // Each changed index i maps to column i % width and row i / width, then to a 16 x 16
            // cell by multiplying before the integer division. On 64 x 64, i = 926 is pixel (30,
            // 14) and cell (7, 3), inside the lipstick rectangle (6, 3)-(9, 4). A pixel counts
            // once for each mask that holds it.
            pText.AppendLine("face paint: " + tChanged.Count + " pixels changed; inside masks: " + string.Join(", ", sMakeupMasks.Select(m => m.Key + " "
                + tChanged.Count(i => InMask(m.Value, i % tCanvas.width * 16 / tCanvas.width, i / tCanvas.width * 16 / tCanvas.height))).ToArray()));
        }
    }
}
