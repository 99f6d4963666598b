/*
 * Enters a recording scene by tapping the map's role button; the scene is built into a level
 * registered under the home scene's name. The tests then drive it with frames, taps and synthetic
 * touches. The scene's overrides append to the static Calls list, and each test compares that list
 * against the exact order it expects and then clears it. Two static flags let a test hold the
 * scene at its readiness checks for initialization and for exit. The first test walks the whole
 * life cycle out to the map; the second checks that a pinch suppresses the drag it outranks until
 * a new touch begins.
 */
using System;
using System.Collections.Generic;
using GameHost;
using TallenorCommon.SceneManagement;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The scene framework's rules the map and the scenes rest on, through a scene of the framework's own
    // that the main controller enters from the map: the life cycle's order and gesture inferiority.
    public class FrameworkTests : SceneTest
    {
        /// <summary>
        /// Static so the nested scene, which has no link to the test instance, can record into it;
        /// BuildTestLevel and Recorded clear it.
        /// </summary>
        public static readonly List<string> Calls = new List<string>();
        /// <summary>
        /// Both flags are ANDed with the base readiness checks, so setting one of them false holds
        /// the scene before initialization or before cleanup.
        /// </summary>
        private static bool sReadyForInitialization;
        private static bool sReadyForExit;

        #region Test Scene
        // Records its life cycle, gestures, clicks and store events. It owns every element, takes drags
        // and pinches, and a pinch outranks a drag.
        private class RecordingScene : GameSceneManagerBase
        {
            /// <summary>
            /// Limits PlayUpdate's record to its first call, since it runs every frame.
            /// </summary>
            private bool mPlayUpdated;

            private void Record(string pCall)
            {
                Calls.Add(pCall);
            }

            protected override void Init()
            {
                // Init, PlayEnd and the Clean steps record before calling base. The other Init
                // steps, ProcessWhenSceneInited, PlayStart and PlayUpdate record after it.
                Record("Init");
                base.Init();
            }

            protected override void InitSceneElementTypes()
            {
                base.InitSceneElementTypes();
                // ORs onto the base's flags instead of replacing them.
                mOwnedSceneElementTypes |= SceneElementType.UI | SceneElementType.Content | SceneElementType.Background;
            }

            protected override void InitSceneGestureTypes()
            {
                base.InitSceneGestureTypes();
                mValidGestureTypes |= TallenorGestureType.Drag | TallenorGestureType.Pinch;
            }

            protected override void InitSceneGestureMaps()
            {
                base.InitSceneGestureMaps();
                // Registers drag as inferior to pinch, which is the rule the gesture test checks.
                mInferiorityGestureMaps.Add(TallenorGestureType.Pinch, new[] { TallenorGestureType.Drag });
            }

            protected override bool IsSceneReadyForInitialization
            {
                get { return sReadyForInitialization && base.IsSceneReadyForInitialization; }
            }

            protected override void InitBackgroundDistance()
            {
                base.InitBackgroundDistance();
                Record("InitBackgroundDistance");
            }

            protected override void InitBackground()
            {
                base.InitBackground();
                Record("InitBackground");
            }

            protected override void InitContent()
            {
                base.InitContent();
                Record("InitContent");
            }

            protected override void InitUI()
            {
                base.InitUI();
                Record("InitUI");
                // Hooks every sprite button under the UI root, and the store controller; CleanUI
                // takes the store handler off again before the base cleanup.
                foreach (GameUISpriteIDButton tButton in mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>())
                {
                    tButton.onWidgetClicked += OnSpriteButtonClicked;
                    tButton.onWidgetPressed += OnSpriteButtonPressed;
                }
                mStoreController.onStoreEvent += OnStoreEvent;
            }

            protected override void ProcessWhenSceneInited()
            {
                base.ProcessWhenSceneInited();
                // The record carries mSceneStatus, so the expected list also pins the status each
                // step sees: SceneWaitInit here and ScenePlay at PlayStart.
                Record("ProcessWhenSceneInited " + mSceneStatus);
            }

            protected override void PlayStart()
            {
                base.PlayStart();
                Record("PlayStart " + mSceneStatus);
            }

            protected override void PlayUpdate()
            {
                base.PlayUpdate();
                if (!mPlayUpdated)
                {
                    mPlayUpdated = true;
                    Record("PlayUpdate");
                }
            }

            protected override void PlayEnd()
            {
                Record("PlayEnd");
                base.PlayEnd();
            }

            protected override bool IsSceneReadyForExit
            {
                get { return sReadyForExit && base.IsSceneReadyForExit; }
            }

            protected override void CleanUI()
            {
                mStoreController.onStoreEvent -= OnStoreEvent;
                Record("CleanUI");
                base.CleanUI();
            }

            protected override void CleanContent()
            {
                Record("CleanContent");
                base.CleanContent();
            }

            protected override void CleanBackground()
            {
                Record("CleanBackground");
                base.CleanBackground();
            }

            protected override void Clean()
            {
                Record("Clean");
                base.Clean();
            }

            protected override bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
            {
                Record("Drag " + pDragGesture.Phase);
                return true;
            }

            protected override bool ProcessScenePinchAfterBase(PinchGesture pPinchGesture)
            {
                Record("Pinch " + pPinchGesture.Phase);
                return true;
            }

            protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
            {
                Record("Click " + pButton.ButtonId);
                return base.ProcessButtonClick(pButton);
            }

            private void OnStoreEvent(GameStoreController.EventState pState)
            {
                Record("Store " + pState + " locking " + mSceneIsLocking);
            }
        }

        // The test scene's level, on a new record: its UI root with a map button.
        internal static void BuildTestLevel()
        {
            // Resets the record and both readiness flags each time the level is built, so a test
            // starts from an empty list with the scene free to proceed.
            Calls.Clear();
            sReadyForInitialization = true;
            sReadyForExit = true;
            GameObject tRoot = Levels.UiRoot("UI Root (2D)");
            tRoot.AddComponent<RecordingScene>();
            Levels.Button(tRoot.transform, "Button - Map", GameButtonId.Common_Map, 400f, 300f, 100, 80, 20);
        }

        private void EnterTestScene(string pMapButton, string pLevel)
        {
            // Starts the game at the map, registers the recording level's builder under pLevel and
            // taps the given map button, expecting that level to load.
            mHost = MapTests.StartGame(false);
            Application.RegisterLevel(pLevel, BuildTestLevel);
            Assert.Equal(pLevel, MapTests.LevelAfter(mHost, "tap \"" + pMapButton + "\""));
        }

        private void Recorded(params string[] pCalls)
        {
            Assert.Equal(pCalls, Calls.ToArray());
            Calls.Clear();
        }

        private static Touch Finger(int pId, Vector2 pPosition, TouchPhase pPhase)
        {
            // A touch with zero movement delta, stamped with the current frame time.
            return new Touch(pId, pPosition, Vector2.zero, Host.FrameTime, 1, pPhase);
        }

        // One frame with these touches.
        private void Frame(params Touch[] pTouches)
        {
            Input.SetTouches(pTouches);
            mHost.Host.Frames(1);
        }
        #endregion

        [Fact]
        public void TheLifeCycleRunsInOrderAndEndsIntoTheNextScene()
        {
            EnterTestScene("Button - Role", "Tallenor's Home Scene");
            // With initialization held back, 0.2 s runs only Init.
            sReadyForInitialization = false;
            mHost.Run("wait 0.2");
            Recorded("Init");

            sReadyForInitialization = true;
            // Once initialization is released, three frames run the whole init sequence through to
            // the first PlayUpdate.
            mHost.Run("frame 3");
            Recorded("InitBackgroundDistance", "InitBackground", "InitContent", "InitUI", "ProcessWhenSceneInited SceneWaitInit",
                "PlayStart ScenePlay", "PlayUpdate");
            Assert.NotNull(TestHost.Find("Background Root"));
            Assert.NotNull(TestHost.Find("Content Root"));

            // The map button leaves; the scene cleans up only once it is ready to leave.
            sReadyForExit = false;
            mHost.Run("tap \"Button - Map\"", "wait 0.2");
            // The tap records the click and PlayEnd, yet the home scene stays loaded while exit is
            // held.
            Recorded("Click Common_Map", "PlayEnd");
            Assert.Equal("Tallenor's Home Scene", Application.loadedLevelName);
            sReadyForExit = true;
            // Releasing exit lets the host reach the map. The clean steps are recorded with UI
            // first and Clean last, and the background root is destroyed.
            Assert.Equal("Map", MapTests.LevelAfter(mHost));
            Recorded("CleanUI", "CleanContent", "CleanBackground", "Clean");
            Assert.Null(TestHost.Find("Background Root"));
        }

        [Fact]
        public void AnInferiorGestureIsDroppedOnceItsSuperiorIsRecognized()
        {
            EnterTestScene("Button - Role", "Tallenor's Home Scene");
            mHost.Run("wait 0.2");
            Calls.Clear();

            // Two fingers pinch out; the second lifts and the first drags on: the drag is the pinch's inferior.
            Vector2 tLeft = new Vector2(412f, 384f);
            Vector2 tRight = new Vector2(612f, 384f);
            // Both fingers begin 200 px apart, and then each moves 10 px outward per frame for
            // three frames.
            Frame(Finger(0, tLeft, TouchPhase.Began), Finger(1, tRight, TouchPhase.Began));
            for (int i = 1; i <= 3; i++)
            {
                Frame(Finger(0, tLeft - new Vector2(10f * i, 0f), TouchPhase.Moved), Finger(1, tRight + new Vector2(10f * i, 0f), TouchPhase.Moved));
            }
            // Finger 1 lifts while finger 0 stays put. Finger 0 then moves 20 px left per frame, a
            // motion that would be a drag but is dropped as the pinch's inferior.
            Frame(Finger(0, tLeft - new Vector2(30f, 0f), TouchPhase.Stationary), Finger(1, tRight + new Vector2(30f, 0f), TouchPhase.Ended));
            for (int i = 1; i <= 3; i++)
            {
                Frame(Finger(0, tLeft - new Vector2(30f + 20f * i, 0f), TouchPhase.Moved));
            }
            Frame(Finger(0, tLeft - new Vector2(90f, 0f), TouchPhase.Ended));
            // Clearing the touches and running one more frame lets the gestures end before the
            // calls are checked.
            Input.SetTouches(null);
            mHost.Host.Frames(1);
            // Only pinch entries are recorded, with no drag from the finger left behind.
            Recorded("Pinch Started", "Pinch Updated", "Pinch Updated", "Pinch Ended");

            // A new touch: the drag is the scene's again.
            mHost.Run("drag - 30 0");
            Assert.Contains("Drag Started", Calls);
        }
    }
}
