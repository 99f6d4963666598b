using TallenorCommon.GlobalCommon;
using TallenorCommon.MakeupSalon;
using UnityEngine;

namespace GameHost
{
    /// <summary>
    /// The spa level (GameData's name for the Spa scene) and what its scene manager is handed or loads: the
    /// doll, the tray items, the nozzle, the particles, the ring, the signs and the spa's textures and sounds.
    /// </summary>
    public static partial class Levels
    {
        // Where the face sits on the screen in the cleanser framing (UI pixels); the tray is centred on it, so
        // its cucumber slots (99, 0) and (-125, 0) and the nose strip's spot (-10, -40) fall on the face.
        private static readonly Vector3 sSpaTrayPosition = new Vector3(20f, -100f, 0f);

        private static void RegisterSpa()
        {
            Application.RegisterLevel(GameData.SharedData.mSceneName[GameSceneId.Spa], BuildSpa);
            Resources.Register("party_spa_background", () => Placeholders.Texture("party_spa_background"));
            Resources.Register("uiatlas_spa", () => new GameObject("uiatlas_spa").AddComponent<UIAtlas>());
            Resources.Register("music04", () => new AudioClip("music04", 60f));
            for (int i = 1; i <= 11; i++)
            {
                string tClip = "2." + i;
                Resources.Register(tClip, () => new AudioClip(tClip, 1f));
            }
            Resources.Register("Prop/nozzle_001", BuildNozzle);
            foreach (SpaCategoryPropModel tCategory in new SpaPropManager().SpaCategoryPropModels())
            {
                string tAtlas = "uiatlas_icons_" + tCategory.category;
                Resources.Register(tAtlas, () => new GameObject(tAtlas).AddComponent<UIAtlas>());
            }
            Resources.Register("sign_yandai", () => SpaSprite("sign_yandai", 200, 60, false));
            Resources.Register("sign_queban", () => SpaSprite("sign_queban", 200, 100, false));

            // Dirt, masks and patterns: opaque blank art, each with its own colour (the brushes are the makeup's).
            SpaTexture("Spa/cleanser_002", 16, new Color(0.6f, 0.45f, 0.3f));
            SpaTexture("Spa/mask_004", 16, new Color(0.7f, 0.5f, 0.45f));
            SpaTexture("Spa/pimple_001", 16, new Color(0.9f, 0.2f, 0.2f));
            SpaTexture("Spa/pimple_002", 16, new Color(0.6f, 0.1f, 0.1f));
            SpaTexture("Spa/nosestrip_001", 16, new Color(0.2f, 0.2f, 0.2f));
            SpaTexture("Spa/steam_001", 16, new Color(0.5f, 0.5f, 0.5f));
            SpaTexture("Spa/pouch_001", 16, new Color(0.5f, 0.4f, 0.6f));
            SpaTexture("Spa/concealer_001", 16, new Color(0.55f, 0.35f, 0.2f));
            SpaTexture("Spa/water_001", 16, new Color(0.7f, 0.85f, 1f));
            SpaTexture("Spa/cleanser_001", 16, Color.white);
            SpaTexture("Spa/mask_001", 16, Color.white);
            for (int i = 1; i <= 3; i++)
            {
                SpaTexture("Spa/spa_01_cleanser_0" + i, 16, new Color(1f, 1f - 0.1f * i, 1f));
                SpaTexture("Spa/spa_01_mask_0" + i, 16, new Color(0.3f * i, 0.8f, 0.4f));
            }
        }

        private static void SpaTexture(string pPath, int pSize, Color pColor)
        {
            Resources.Register(pPath, () =>
            {
                Texture2D tTexture = new Texture2D(pSize, pSize);
                tTexture.name = pPath;
                Color[] tPixels = new Color[pSize * pSize];
                for (int i = 0; i < tPixels.Length; i++)
                {
                    tPixels[i] = pColor;
                }
                tTexture.SetPixels(tPixels);
                tTexture.Apply();
                return tTexture;
            });
        }

        /// <summary>
        /// The UI root holds the scene manager, the Map and Next buttons and its camera (the tray items find
        /// their camera above them), under which the category panel (tag UIPanel_DressCategory, a grid on the
        /// right) and the icon panel (tag UIPanel_DressIcon) with the tray (tag SpaTray_Item) lie. The props'
        /// root and the nozzle's root (tags Scene_Prop_Root, Scene_Nozzle_Root) stand in front of the doll's face.
        /// </summary>
        private static void BuildSpa()
        {
            GameObject tRoot = UiRoot("UI Root (2D)");
            GameSpaSceneManager tSpa = tRoot.AddComponent<GameSpaSceneManager>();
            tSpa.mDollPrefab = BuildSpaDoll();
            tSpa.uiCategoryButtonObjectPrefab = BuildSpaCategoryButton();
            tSpa.UiSpriteButtonSpaCleanserIcon = BuildSpaItem("Cleanser", false, false);
            tSpa.UiSpriteButtonSpaConcealerIcon = BuildSpaItem("Concealer", false, false);
            tSpa.UiSpriteButtonSpaMaskIcon = BuildSpaItem("Mask", false, false);
            tSpa.UiSpriteButtonSpaNoseStripIcon = BuildSpaItem("NoseStrip", false, true);
            tSpa.UiSpriteButtonSpaPerfumeIcon = BuildSpaItem("Perfume", false, false);
            tSpa.UiSpriteButtonSpaPimpleIcon = BuildSpaItem("Pimple", false, false);
            tSpa.UiSpriteButtonSpaCottonIcon = BuildSpaItem("Cotton", false, false);
            tSpa.UiSpriteButtonSpaPouchIcon = BuildSpaItem("Pouch", false, false);
            tSpa.UiSpriteButtonSpaSteamIcon = BuildSpaItem("Steam", false, false);
            tSpa.UiSpriteButtonSpaCukeIcon = BuildSpaItem("Cuke", true, false);
            tSpa.nosestrip1 = Prefab(() => SpaSprite("summer_spa_dj_corneum_01", 90, 40, true));
            tSpa.nosestrip2 = Prefab(() => SpaSprite("summer_spa_dj_corneum_02", 90, 40, true));
            tSpa.nosestrip3 = Prefab(() => SpaSprite("summer_spa_dj_corneum_03", 90, 40, true));
            tSpa.mCuke = Prefab(() => SpaSprite("summer_spa_dj_huagua_slice", 80, 80, false));
            tSpa.SteamParticleSystem = Prefab(() => SpaParticles("Steam", 1f, true));
            tSpa.PerfumeParticleSystem = Prefab(() => SpaParticles("Perfume", 0.5f, false));
            tSpa.pimpleFinishedParticleSystem = Prefab(() =>
            {
                GameObject tEffect = new GameObject("Pimple Effect");
                SpaParticles("Pimple Particles", 0.5f, false).transform.parent = tEffect.transform;
                return tEffect;
            });
            tSpa.pimpleUiSignObj = Prefab(() =>
            {
                GameObject tSign = SpaSprite("sign_pimple", 40, 40, false);
                tSign.AddComponent<PimpleUiSignAutoDestory>();
                return tSign;
            });
            tSpa.FaceEffectObject = Prefab(() =>
            {
                GameObject tEffect = new GameObject("Face Effect");
                tEffect.AddComponent<Face_Effect_Manager>().LifeTime = 1.5f;
                SpaAudio(tEffect, "face_effect", false);
                return tEffect;
            });
            tSpa.RingProgressBar = Prefab(() =>
            {
                GameObject tRing = new GameObject("Ring");
                tRing.layer = UiLayer;
                Sprite(tRing.transform, "Ring Progress", "ring", 0f, 0f, 60, 60, 40).gameObject.AddComponent<RingProgressBar>();
                return tRing;
            });

            Button(tRoot.transform, "Button - Map", GameButtonId.Common_Map, -450f, 320f, 100, 80, 20).gameObject.AddComponent<UIPlaySound>();
            Button(tRoot.transform, "Button - Next", GameButtonId.Common_Next, 330f, 330f, 100, 60, 20).gameObject.AddComponent<UIPlaySound>();
            GameObject tCamera = UiObject(tRoot.transform, "Camera", 0f, 0f);
            UiCamera(tCamera);
            GameObject tCategoryPanel = UiObject(tCamera.transform, "Panel - Dress Category", 460f, 280f);
            tCategoryPanel.tag = "UIPanel_DressCategory";
            tCategoryPanel.AddComponent<UIPanel>();
            UIGrid tGrid = UiObject(tCategoryPanel.transform, "Grid", 0f, 0f).AddComponent<UIGrid>();
            tGrid.arrangement = UIGrid.Arrangement.Vertical;
            tGrid.cellHeight = 85f;
            GameObject tIconPanel = UiObject(tCamera.transform, "Panel - Dress Icon", 0f, 0f);
            tIconPanel.tag = "UIPanel_DressIcon";
            tIconPanel.AddComponent<UIPanel>();
            tIconPanel.AddComponent<TallenorUITransitionPlayer>();
            UiObject(tIconPanel.transform, "Tray", sSpaTrayPosition.x, sSpaTrayPosition.y).tag = "SpaTray_Item";

            // The nozzle rests left of the face, a little in front of it (at its root's origin; the scene moves it
            // away to (-0.2, 0, 0), the screen's left edge, between the water steps).
            new GameObject("Scene_Prop_Root").tag = "Scene_Prop_Root";
            GameObject tNozzleRoot = new GameObject("Scene_Nozzle_Root");
            tNozzleRoot.tag = "Scene_Nozzle_Root";
            tNozzleRoot.transform.position = new Vector3(-1.73f, 0.38f, -0.9f);
            tNozzleRoot.transform.localScale = Vector3.one * 5f;
        }

        /// <summary>The doll the scene dresses and paints: the main character's clips and the root bone "doll".</summary>
        private static GameObject BuildSpaDoll()
        {
            return Prefab(() =>
            {
                GameObject tDoll = new GameObject("Spa Doll");
                Host.AddClips(tDoll, sCharacterClips);
                new GameObject("doll").transform.parent = tDoll.transform;
                return tDoll;
            });
        }

        private static GameObject BuildSpaCategoryButton()
        {
            return Prefab(() =>
            {
                GameObject tButton = TouchSprite(null, "Category Button", "unselected", 0f, 0f, 80, 80, 20);
                tButton.AddComponent<GameUIDressCategoryFrameSpriteButton>().iconSprite = Sprite(tButton.transform, "Icon", string.Empty, 0f, 0f, 70, 70, 21);
                tButton.AddComponent<UIPlaySound>();
                return tButton;
            });
        }

        /// <summary>
        /// A tray item: its UI sprite (the button, with its collider, sound and click sound) and the prop sprite
        /// shown while it is held, whose point is where the prop works on the face.
        /// </summary>
        private static GameObject BuildSpaItem(string pName, bool pIsCuke, bool pIsNoseStrip)
        {
            return Prefab(() =>
            {
                GameObject tItem = TouchSprite(null, "Spa Item " + pName, string.Empty, 0f, 0f, 110, 110, 10);
                SpaAudio(tItem, null, false);
                tItem.AddComponent<UIPlaySound>();
                GameUIDragButton tButton = tItem.AddComponent<GameUIDragButton>();
                tButton.uiButtonAtlas = tItem.GetComponent<UISprite>();
                tButton.propButtonAtlas = Sprite(tItem.transform, "Prop", string.Empty, 0f, 0f, 110, 110, 30);
                tButton.propPoint = UiObject(tButton.propButtonAtlas.transform, "Point", 0f, 0f);
                tButton.isCuke = pIsCuke;
                tButton.isNoseStrip = pIsNoseStrip;
                return tItem;
            });
        }

        /// <summary>The nozzle: its collider, click sound and press tween, and its spray (looping particles
        /// with their sound, and the showerhead that finds where the spray lands).</summary>
        private static GameObject BuildNozzle()
        {
            GameObject tNozzle = new GameObject("nozzle_001");
            tNozzle.AddComponent<BoxCollider>().size = Vector3.one * 1.5f;
            SpaAudio(tNozzle, "nozzle_click", false);
            TweenScale tTween = tNozzle.AddComponent<TweenScale>();
            tTween.from = Vector3.one * 0.07f;
            tTween.to = Vector3.one * 0.08f;
            tTween.duration = 0.1f;
            tTween.enabled = false;
            LookAtTarget tLookAt = tNozzle.AddComponent<LookAtTarget>();
            tLookAt.speed = 30f;
            tLookAt.enabled = false;
            GameObject tSpray = SpaParticles("Spray", 1f, true);
            tSpray.transform.parent = tNozzle.transform;
            SpaAudio(tSpray, "nozzle_water", true);
            tSpray.AddComponent<TallenorMakeupShowerhead>();
            return tNozzle;
        }

        private static GameObject SpaParticles(string pName, float pDuration, bool pLoop)
        {
            GameObject tObject = new GameObject(pName);
            Host.AddParticles(tObject, pDuration).loop = pLoop;
            return tObject;
        }

        private static void SpaAudio(GameObject pObject, string pClip, bool pLoop)
        {
            AudioSource tSource = pObject.AddComponent<AudioSource>();
            tSource.playOnAwake = false;
            tSource.loop = pLoop;
            tSource.clip = pClip == null ? null : new AudioClip(pClip, 1f);
        }

        /// <summary>A UI sprite (a sign, a slice), or one the finger can take (a nose strip).</summary>
        private static GameObject SpaSprite(string pName, int pWidth, int pHeight, bool pTouchable)
        {
            return pTouchable ? TouchSprite(null, pName, pName, 0f, 0f, pWidth, pHeight, 35) : Sprite(null, pName, pName, 0f, 0f, pWidth, pHeight, 35).gameObject;
        }
    }
}
