/*
 * Registers the dance levels and the resources the dance asks for by name. The day and night UI
 * scene names share one builder. "Dance" builds the 3D stage, and "Empty" builds nothing. Music
 * clips, button prefabs, final-score panels and the screenshot object are registered as factories
 * with Resources. BuildDanceUi puts the scene manager and its prefabs on a UI root and lays out
 * tagged, animated widgets. BuildDance3D builds the stage's tagged effects and camera rigs. The
 * helpers Popup, DancePopup, BuildScoreTotal, Dancer and CameraRig build the repeated pieces.
 */
using System.Linq;
using UnityEngine;

namespace GameHost
{
    /// <summary>
    /// The dance: the UI level (day "Dance Scene", night "Dance Scene 02") holding the scene manager, the 3D level
    /// "Dance" it loads (stage, camera rigs, effects) and "Empty", loaded on leaving; the prefabs and resources
    /// the dance is handed or loads.
    /// </summary>
    public static partial class Levels
    {
        private static void RegisterDance()
        {
            // RegisterAll runs this after RegisterEmptyLevels, so mSceneName is already filled and
            // these builders replace the empty levels for the two dance scenes.
            Application.RegisterLevel(GameData.SharedData.mSceneName[GameSceneId.DanceDay], BuildDanceUi);
            Application.RegisterLevel(GameData.SharedData.mSceneName[GameSceneId.DanceNight], BuildDanceUi);
            Application.RegisterLevel("Dance", BuildDance3D);
            Application.RegisterLevel("Empty", () => { });
            // Each entry is "name:length"; music05 becomes a 20 s clip. tParts is declared inside
            // the loop, so each factory keeps its own name and length.
            foreach (string tMusic in new[] { "music05:20", "music06:30", "dance_music:75", "music07:20" })
            {
                string[] tParts = tMusic.Split(':');
                Resources.Register(tParts[0], () => new AudioClip(tParts[0], float.Parse(tParts[1])));
            }
            Resources.Register("UI - Sprite Button - Dance - Click", () =>
            {
                // A root-level button (null parent) with a click sound and the single-click
                // behaviour.
                GameObject tClick = TouchSprite(null, "UI - Sprite Button - Dance - Click", "dance_click", 0f, 0f, 90, 90, 30);
                tClick.AddComponent<UIPlaySound>();
                tClick.AddComponent<DanceSceneButtonClick>();
                return tClick;
            });
            Resources.Register("UI - Sprite Button - Dance - DoubleClick", () =>
            {
                GameObject tDouble = UiObject(null, "UI - Sprite Button - Dance - DoubleClick", 0f, 0f);
                DanceSceneButtonDoubleClick tButton = tDouble.AddComponent<DanceSceneButtonDoubleClick>();
                // Both halves sit at the same position; they fill the behaviour's first and second
                // button fields.
                tButton.mFirstButton = TouchSprite(tDouble.transform, "Left", "dance_click", 0f, 0f, 90, 90, 30);
                tButton.mSecondButton = TouchSprite(tDouble.transform, "Right", "dance_click", 0f, 0f, 90, 90, 30);
                return tDouble;
            });
            Resources.Register("TrailBox", () => new GameObject("TrailBox"));
            for (int i = 1; i <= 3; i++)
            {
                // A per-iteration copy is needed: a factory that captured i would run after the
                // loop and see 4, and BuildScoreTotal would then index past the three star sets.
                int tRank = i;
                Resources.Register("UI - GameObject - ScoreTotal - NO" + i, () => BuildScoreTotal(tRank));
            }
            Resources.Register("common_screenshot_capture", () => new GameObject("common_screenshot_capture").AddComponent<GameScreenshotCapture>().gameObject);
        }

        /// <summary>
        /// The UI root, kept by the scene over its 3D level: the map and pause buttons at the top-left corner,
        /// the button panel (tag DanceButtonPos), the live ranking, the count-downs, combo and show time, the
        /// difficulty and try-again popups; the scene manager with its prefabs and its dance order (72 s).
        /// </summary>
        private static void BuildDanceUi()
        {
            // The scene manager sits on the UI root, and the root holds every widget below.
            GameObject tRoot = UiRoot("UI Root (Dance)");
            GameDanceSceneManager tDance = tRoot.AddComponent<GameDanceSceneManager>();
            tDance.dancerPrefab = Prefab(() => Dancer("Dancer"));
            tDance.danceNamePrefab = Prefab(() =>
            {
                GameObject tName = new GameObject("Dance Name");
                // The name label sits 1.9 units up and is scaled down to 0.005, so label-sized
                // text fits in world units.
                Label(tName.transform, "Label - Name", string.Empty, 0f, 1.9f, 5).transform.localScale = Vector3.one * 0.005f;
                return tName;
            });
            tDance.mShadowObjectPrefab = Prefab(() => new GameObject("Dance Shadow"));
            tDance.mDancePartyQueenPrefab = Prefab(() => new GameObject("Party Queen"));
            // A single-button popup: a null second name means the second id (0) is never used.
            tDance.mPopupDanceTutorial = Prefab(() => Popup("Popup - Dance Tutorial", "Button - Tutorial Close", GameButtonId.Dance_Tutorial_Close, null, 0));
            tDance.mPopupDancePause = Prefab(() => Popup("Popup - Dance Pause", "Button - Continue", GameButtonId.Dance_Continue, "Button - Map", GameButtonId.Dance_Map));
            // Nine entries of the 8 s "dance" clip in sCharacterClips give the 72 s dance order.
            tDance.mDanceOrder1 = Enumerable.Repeat("dance", 9).ToArray();

            // Map and pause share the top row (y 324) at the left edge: pause at x -579, map at x
            // -445.
            Button(tRoot.transform, "UI - Sprite Button (map)", GameButtonId.Common_Map, -445f, 324f, 100, 80, 20);
            // The pause button switches its sprite between dance_pause and dance_play.
            GameUISwitchSpriteIDButton tPause = TouchSprite(tRoot.transform, "UI - Sprite Button (pause)", "dance_pause", -579f, 324f, 100, 80, 20).AddComponent<GameUISwitchSpriteIDButton>();
            tPause.buttonId = GameButtonId.Dance_Pause;
            tPause.onSpriteName = "dance_pause";
            tPause.offSpriteName = "dance_play";
            // Empty anchors that are found by tag: one for the dance buttons and one for the
            // scores.
            UiObject(tRoot.transform, "Dance Button Pos", 0f, 0f).tag = "DanceButtonPos";
            UiObject(tRoot.transform, "Dance Score Pos", 0f, 0f).tag = "DanceScorePos";

            GameObject tRanking = Widget<UITexture>(tRoot.transform, "UI - Texture - Score BG", 400f, 250f, 220, 180, 10).gameObject;
            Host.AddClips(tRanking, new[] { "Dance_UI_Ranking_Appear:0.5", "Dance_UI_Ranking_DisAppear:0.5" });
            // Three ranking rows at y 50, 0 and -50 (50 - i * 50). Each row has a rank-change
            // sound and a name and score label at x -40 and 60.
            string[] tDancers = { "Tallenor", "Dancer1", "Dancer2" };
            for (int i = 0; i < 3; i++)
            {
                GameObject tScore = UiObject(tRanking.transform, "Score - " + tDancers[i], 0f, 50f - i * 50f);
                AudioSource tSound = tScore.AddComponent<AudioSource>();
                tSound.playOnAwake = false;
                tSound.clip = new AudioClip("dance_rank_change", 0.5f);
                Label(tScore.transform, "Label - " + tDancers[i], string.Empty, -40f, 0f, 11);
                Label(tScore.transform, "Label - " + tDancers[i] + " - Score", string.Empty, 60f, 0f, 11);
            }
            // Count-down clips: ReadGo is 1 s long and 321 is 3 s long.
            Host.AddClips(Widget<UITexture>(tRoot.transform, "UI - Texture - Read GO", 0f, 0f, 300, 150, 40).gameObject, new[] { "Dance_UI_ReadGo:1" });
            Host.AddClips(Widget<UITexture>(tRoot.transform, "UI - Texture - 321", 0f, 0f, 300, 150, 40).gameObject, new[] { "Dance_UI_321:3" });
            // The combo sprite has score effects, a 0.3 s clip and a count label to its right.
            GameObject tCombo = Sprite(tRoot.transform, "Sprite - Combo", "dance_combo", 0f, 250f, 200, 80, 40).gameObject;
            tCombo.AddComponent<GameUIScoreEffects>();
            Host.AddClips(tCombo, new[] { "Dance_UI_Combo:0.3" });
            Label(tCombo.transform, "Label - Combo", string.Empty, 80f, 0f, 41);
            Host.AddClips(Sprite(tRoot.transform, "Sprite - AllCombo", "dance_allcombo", 0f, 250f, 300, 80, 40).gameObject, new[] { "Dance_UI_ShowAllCombo:2" });
            // Found by tag; its appear clip, sound and particles all last 2 s.
            GameObject tShowTime = Widget<UITexture>(tRoot.transform, "UI - Texture - ShowTime", 0f, 200f, 400, 150, 40).gameObject;
            tShowTime.tag = "DanceShowTime";
            Host.AddClips(tShowTime, new[] { "Dance_UI_ShowTime_Appear:2" });
            AudioSource tShowTimeSound = tShowTime.AddComponent<AudioSource>();
            tShowTimeSound.playOnAwake = false;
            tShowTimeSound.clip = new AudioClip("dance_showtime", 2f);
            Host.AddParticles(UiObject(tShowTime.transform, "Particles - ShowTime", 0f, 0f), 2f);

            // The two difficulty popups have the same Beginner and Master buttons at x -150 and
            // 150.
            Transform tSelect = DancePopup(tRoot.transform, "UI Panel - Popup DanceHardSelect");
            Button(tSelect, "Button - Beginner", GameButtonId.Dance_Beginner, -150f, 0f, 240, 120, 61);
            Button(tSelect, "Button - Master", GameButtonId.Dance_Master, 150f, 0f, 240, 120, 61);
            tSelect = DancePopup(tRoot.transform, "UI Panel - Popup DanceHardSelect_Tutorial");
            Button(tSelect, "Button - Beginner", GameButtonId.Dance_Beginner, -150f, 0f, 240, 120, 61);
            Button(tSelect, "Button - Master", GameButtonId.Dance_Master, 150f, 0f, 240, 120, 61);
            Transform tContinue = DancePopup(tRoot.transform, "UI Panel - Popup DanceContinue");
            // The try-again button's sprite is replaced after Button builds it.
            Button(tContinue, "Button - Try Again", GameButtonId.Dance_TryAgain, -150f, 0f, 240, 120, 61).GetComponent<UISprite>().spriteName = "dance_tryagain_video";
            Button(tContinue, "Button - Map", GameButtonId.Dance_Map, 150f, 0f, 240, 120, 61);
            // The second continue popup offers only the map button, centred.
            Button(DancePopup(tRoot.transform, "UI Panel - Popup DanceContinue_01"), "Button - Map", GameButtonId.Dance_Map, 0f, 0f, 240, 120, 61);
        }

        private static Transform DancePopup(Transform pRoot, string pName)
        {
            // A UI object with its own UIPanel, at the root's centre.
            Transform tPopup = UiObject(pRoot, pName, 0f, 0f).transform;
            tPopup.gameObject.AddComponent<UIPanel>();
            return tPopup;
        }

        /// <summary>A popup the scene adds on the screen UI root, above the screen mask: one or two buttons.</summary>
        private static GameObject Popup(string pName, string pButton, GameButtonId pButtonId, string pSecond, GameButtonId pSecondId)
        {
            GameObject tPopup = new GameObject(pName);
            tPopup.layer = UiLayer;
            // One button sits centred at x 0; with a second, they sit at x -150 and 150. Both are
            // at y -100, depth 61.
            Button(tPopup.transform, pButton, pButtonId, pSecond == null ? 0f : -150f, -100f, 240, 100, 61);
            if (pSecond != null)
            {
                Button(tPopup.transform, pSecond, pSecondId, 150f, -100f, 240, 100, 61);
            }
            return tPopup;
        }

        /// <summary>A final-score panel: the four part scores and the total, the new-high badge, the stars' clips.</summary>
        private static GameObject BuildScoreTotal(int pRank)
        {
            GameObject tPanel = new GameObject("UI - GameObject - ScoreTotal - NO" + pRank);
            tPanel.layer = UiLayer;
            // Five labels stacked from y 100 down in steps of 40: 100, 60, 20, -20, -60.
            string[] tParts = { "ScoreSpa", "ScoreMakeUp", "ScoreDressUp", "ScoreDance", "ScoreTotal" };
            for (int i = 0; i < tParts.Length; i++)
            {
                Label(tPanel.transform, "UI - Label - " + tParts[i], string.Empty, 0f, 100f - i * 40f, 31);
            }
            Sprite(tPanel.transform, "UI - Sprite - NewHigh", "dance_newhigh", 0f, 150f, 120, 60, 32);
            // Star clips per rank: rank 1 gets 5, 4_5 and 4; rank 3 gets 2, 1_5 and 1. A rank
            // outside 1..3 throws IndexOutOfRangeException.
            string[][] tStars = { new[] { "5", "4_5", "4" }, new[] { "3_5", "3", "2_5" }, new[] { "2", "1_5", "1" } };
            // Each name becomes an 8 s clip, e.g. "Dance_UI_Star4_5:8".
            Host.AddClips(UiObject(tPanel.transform, "UI - Obj - Stars", 0f, 140f), tStars[pRank - 1].Select(s => "Dance_UI_Star" + s + ":8").ToArray());
            return tPanel;
        }

        /// <summary>A dancer with the main character's clips and the root bone "doll".</summary>
        private static GameObject Dancer(string pName)
        {
            GameObject tDancer = new GameObject(pName);
            // Uses the same clip list as the main character.
            Host.AddClips(tDancer, sCharacterClips);
            new GameObject("doll").transform.parent = tDancer.transform;
            return tDancer;
        }

        /// <summary>
        /// The stage (3D_Scene_Root) with the spectrum meter, the effects (tags ShowTimeEffect, BanJiangEffect,
        /// DanceScene, DanceSceneEffect) and the camera rigs: entrance, dance and celebration, each animated with
        /// its sound, its camera position (_Pos) and focus (_Focus); the award position.
        /// </summary>
        private static void BuildDance3D()
        {
            GameObject tStage = new GameObject("3D_Scene_Root");
            // The spectrum meter is built on its own object, then moved under the stage.
            new GameObject("spectrumMeterPrefab").AddComponent<spectrumMeter>().transform.parent = tStage.transform;
            // Each effect object is named and tagged with the same word.
            foreach (string tTag in new[] { "ShowTimeEffect", "BanJiangEffect", "DanceScene", "DanceSceneEffect" })
            {
                GameObject tEffect = new GameObject(tTag);
                tEffect.tag = tTag;
                tEffect.transform.parent = tStage.transform;
            }
            // Clip lengths: entrance and celebration are 3 s, the dance camera 1 s.
            CameraRig(tStage.transform, "CameraEntrance", 3f, new Vector3(0f, 1.2f, -3f));
            CameraRig(tStage.transform, "CameraDance", 1f, new Vector3(0f, 1.3f, -3.5f));
            CameraRig(tStage.transform, "CameraCelebrate", 3f, new Vector3(0f, 1f, -2f));
            GameObject tAward = new GameObject("PositionAward");
            tAward.tag = "PositionAward";
            tAward.transform.parent = tStage.transform;
            Host.AddClips(tAward, new[] { "award_move:3" });
        }

        private static void CameraRig(Transform pStage, string pTag, float pLength, Vector3 pPosition)
        {
            GameObject tRig = new GameObject(pTag);
            tRig.tag = pTag;
            tRig.transform.parent = pStage;
            // The clip takes the lower-cased tag: CameraEntrance with length 3 gives
            // "cameraentrance:3". Its sound uses the same name, 2 s long.
            Host.AddClips(tRig, new[] { pTag.ToLowerInvariant() + ":" + pLength });
            AudioSource tSound = tRig.AddComponent<AudioSource>();
            tSound.playOnAwake = false;
            tSound.clip = new AudioClip(pTag.ToLowerInvariant(), 2f);
            // The position marker sits at the given local offset; the focus marker is always 1
            // unit above the rig.
            GameObject tPosition = new GameObject(pTag + "_Pos");
            tPosition.tag = pTag + "_Pos";
            tPosition.transform.parent = tRig.transform;
            tPosition.transform.localPosition = pPosition;
            GameObject tFocus = new GameObject(pTag + "_Focus");
            tFocus.tag = pTag + "_Focus";
            tFocus.transform.parent = tRig.transform;
            tFocus.transform.localPosition = new Vector3(0f, 1f, 0f);
        }
    }
}
