/*
 * Checks the dance timing loader and how single and double dance buttons score taps by their
 * distance from the beat. The constructor subscribes to the static DanceSceneButton.sendScore
 * event and Dispose unsubscribes, so each score a button sends during a test lands in mScores as a
 * (score, can-click) pair. Load drains the loader's coroutine synchronously and returns whatever
 * its callback handed back. The button tests build a UI camera and a panel, clone a button prefab
 * under the panel, then drive frames and taps through TestHost.Run and compare the recorded
 * scores.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TallenorCommon.GlobalCommon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DanceDataTests : IDisposable
    {
        /// <summary>
        /// Scores in arrival order; xUnit builds a new instance for every test, so each test starts
        /// with an empty list.
        /// </summary>
        private readonly List<KeyValuePair<int, bool>> mScores = new List<KeyValuePair<int, bool>>();
        private TestHost mHost;
        private GameObject mButtonPanel;

        public DanceDataTests()
        {
            // sendScore is static, so a handler left on it would keep collecting scores from later
            // tests; Dispose removes this instance's handler again.
            DanceSceneButton.sendScore += OnScore;
        }

        public void Dispose()
        {
            DanceSceneButton.sendScore -= OnScore;
        }

        private void OnScore(int pScore, bool pCanClick)
        {
            mScores.Add(new KeyValuePair<int, bool>(pScore, pCanClick));
        }

        #region Timing files
        private static TallenorDanceButtonIndexData Load(string pFile)
        {
            // The result starts as a fresh object, so the missing-file test only passes if the
            // callback replaces it with null.
            TallenorDanceButtonIndexData tData = new TallenorDanceButtonIndexData();
            // The coroutine is pumped with MoveNext and no frames pass between its steps; what it
            // yields is ignored, and only the callback's value is kept.
            IEnumerator tLoad = new TallenorDanceDataManager().DownloadDanceData(Path.Combine(Application.streamingAssetsPath, pFile), d => tData = d);
            while (tLoad.MoveNext())
            {
            }
            return tData;
        }

        [Fact]
        public void AMissingFileCallsBackNull()
        {
            Assert.Null(Load("no_such_dance.json"));
        }
        #endregion

        #region Buttons
        // The UI camera over the button panel (one unit a pixel), as the dance level holds it.
        private void BuildUi()
        {
            // mHost is only set here, so the button tests must call BuildUi before running frames.
            mHost = new TestHost(null);
            GameObject tCamera = new GameObject("UI Camera");
            tCamera.transform.position = new Vector3(0f, 0f, -100f);
            Camera tLens = tCamera.AddComponent<Camera>();
            tLens.orthographic = true;
            // A Unity orthographic size is half the view's height in world units, so a
            // 600-pixel-high screen gives 300 and one unit per pixel.
            tLens.orthographicSize = Screen.height * 0.5f;
            tCamera.AddComponent<UICamera>();
            mButtonPanel = new GameObject("Dance Button Pos");
        }

        /// <summary>
        /// Makes a named part with an 80 by 80 collider and a sprite; a null parent makes it a
        /// root, as the single click button uses it.
        /// </summary>
        private static GameObject ButtonPart(string pName, Transform pParent)
        {
            GameObject tPart = new GameObject(pName);
            tPart.transform.parent = pParent;
            tPart.AddComponent<BoxCollider>().size = new Vector3(80f, 80f, 1f);
            tPart.AddComponent<UISprite>();
            return tPart;
        }

        // The prefab built as an asset, then added under the panel as the scene adds it.
        private GameObject AddButton(Func<GameObject> pPrefab)
        {
            // Instantiate names the copy with a "(Clone)" suffix, which is why the tests look up
            // "Click(Clone)"; the parent is set only after cloning.
            GameObject tClone = UnityEngine.Object.Instantiate(PlayerLoop.Build(pPrefab, true));
            tClone.transform.parent = mButtonPanel.transform;
            return tClone;
        }

        private void SpawnClick(bool pCanClick)
        {
            BuildUi();
            DanceSceneButtonClick tButton = AddButton(() =>
            {
                GameObject tRoot = ButtonPart("Click", null);
                tRoot.AddComponent<DanceSceneButtonClick>();
                return tRoot;
            }).GetComponent<DanceSceneButtonClick>();
            tButton.Init();
            // pCanClick false stands for a button shown while the dancer is angry, as the third
            // test uses it.
            tButton.SetButtonPosition(new TallenorDanceOneButtonClickData { X = -200f, Y = 100f }, pCanClick);
        }

        // pFrames before the tap's first frame: the press lands (pFrames + 1) / 30 s after the button appears,
        // whose beat is one second after it appears.
        [Theory]
        [InlineData(29, DanceSceneButton.ScorePerfect)]
        [InlineData(36, DanceSceneButton.ScoreCool)]
        [InlineData(16, DanceSceneButton.ScoreGood)]
        [InlineData(5, DanceSceneButton.ScoreMiss)]
        public void ATapIsJudgedByItsDistanceFromTheBeat(int pFrames, int pScore)
        {
            // Traced at 30 frames a second: 29 frames put the press at 30/30 = 1.0 s, on the beat;
            // 36 give 37/30 ≈ 1.23 s, 0.23 s late; 16 give 17/30 ≈ 0.57 s, 0.43 s early; 5 give
            // 6/30 = 0.2 s, 0.8 s early.
            SpawnClick(true);
            // The frame after the tap lets the button send its score and remove itself, which the
            // next two asserts check.
            mHost.Run("frame " + pFrames, "tap Click(Clone)", "frame");
            Assert.Equal(new[] { new KeyValuePair<int, bool>(pScore, true) }, mScores);
            Assert.Null(TestHost.Find("Click(Clone)"));
        }

        [Fact]
        public void AButtonLeftAloneIsAMissOnceItsGoodWindowHasPassed()
        {
            SpawnClick(true);
            // 44 frames is about 1.47 s, 0.47 s past the beat, and nothing is sent yet; two frames
            // later (about 1.53 s) the miss arrives.
            mHost.Run("frame 44");
            Assert.Empty(mScores);
            mHost.Run("frame 2");
            Assert.Equal(new[] { new KeyValuePair<int, bool>(DanceSceneButton.ScoreMiss, true) }, mScores);
        }

        [Fact]
        public void AButtonShownWhileAngryTakesNoTapAndEndsAsAMissThatCannotClick()
        {
            SpawnClick(false);
            // The tap lands on the beat, yet a button made with pCanClick false sends nothing for
            // it.
            mHost.Run("frame 29", "tap Click(Clone)");
            Assert.Empty(mScores);
            // The miss comes within the following 20 frames and carries pCanClick false.
            mHost.Run("frame 20");
            Assert.Equal(new[] { new KeyValuePair<int, bool>(DanceSceneButton.ScoreMiss, false) }, mScores);
        }

        [Theory]
        [InlineData(true, DanceSceneButton.ScorePerfect)]
        [InlineData(false, DanceSceneButton.ScoreMiss)]
        public void ADoubleButtonNeedsBothPartsTapped(bool pTapBoth, int pScore)
        {
            BuildUi();
            DanceSceneButtonDoubleClick tButton = AddButton(() =>
            {
                GameObject tRoot = new GameObject("DoubleClick");
                DanceSceneButtonDoubleClick tDouble = tRoot.AddComponent<DanceSceneButtonDoubleClick>();
                // Both parts are set on the asset before cloning; Unity's Instantiate points the
                // clone's fields at the clone's own children, which is what the "tap Left" and
                // "tap Right" commands reach.
                tDouble.mFirstButton = ButtonPart("Left", tRoot.transform);
                tDouble.mSecondButton = ButtonPart("Right", tRoot.transform);
                return tRoot;
            }).GetComponent<DanceSceneButtonDoubleClick>();
            tButton.init();
            tButton.setButtonPosition(new TallenorDanceTwoButtonClickData { X1 = -250f, Y1 = 0f, X2 = 250f, Y2 = 0f }, true);
            // One part tapped near the beat sends no score on its own.
            mHost.Run("frame 28", "tap Left");
            Assert.Empty(mScores);
            // Tapping the second part at once gives a perfect; leaving it for 22 more frames ends
            // as a miss.
            mHost.Run(pTapBoth ? "tap Right" : "frame 2", "frame 20");
            Assert.Equal(new[] { new KeyValuePair<int, bool>(pScore, true) }, mScores);
        }
        #endregion
    }
}
