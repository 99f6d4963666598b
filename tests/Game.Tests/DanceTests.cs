/*
 * Plays the dance level end to end: a game is started through MapTests.StartGame, the dance is
 * entered from the map, and frames, waits and taps are driven through mHost.Run. The scene is read
 * by object name through TestHost.Find, from label texts, animation states and the text dump
 * MapTests.Look returns. EnterDance brings each test to the difficulty popup. WaitFor polls one
 * frame at a time. DanceToTheScores plays until the third-rank result panel appears. Some tests
 * change private state by reflection or Inspector.SetField, such as a one-clip dance order or
 * forced dancer scores, or set RewardVideoStandIn and BillingStandIn before the step they affect.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GameHost;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The dance, entered from the map as the host joins it. dance_normal.json has 20 beats, so the
    // best total is 50 + 50 + 50 (spa, makeup, dressup) + 3 x 20.
    public class DanceTests : SceneTest
    {
        /// <summary>
        /// Also the denominator of the star ratios in the final-score test, where 147 / 210 = 0.7.
        /// </summary>
        private const int BestTotal = 210;
        /// <summary>
        /// Cloned prefab names, found by name only; a renamed prefab breaks every lookup that uses
        /// them.
        /// </summary>
        private const string Click = "UI - Sprite Button - Dance - Click(Clone)";
        private const string DoubleClick = "UI - Sprite Button - Dance - DoubleClick(Clone)";

        #region Helpers
        private static GameDanceSceneManager DanceManager()
        {
            // The manager whose private fields the tests overwrite after the difficulty popup
            // shows and before the dance starts.
            return TestHost.Find("UI Root (Dance)").GetComponent<GameDanceSceneManager>();
        }

        // The first run (with a face chosen, the map's tutorial offers the phone's invitation) or a later one, in
        // the dance until the difficulty choice shows.
        private void EnterDance(bool pFirstRun, Action pBeforeMap = null)
        {
            // The face is set on every run, then any caller setup runs inside the same callback,
            // such as starting scores or a stored high score.
            mHost = MapTests.StartGame(pFirstRun, () =>
            {
                GameData.SharedData.SelectedFaceType = GameSelectFaceType.Face2;
                if (pBeforeMap != null)
                {
                    pBeforeMap();
                }
            });
            if (pFirstRun)
            {
                // On the first run the dance is reached through the tutorial's phone news and its
                // Accept button; later runs use the map's DanceDay button.
                mHost.Run("tap \"Button - Tutorial Phone News\"", "wait 0.5");
                Assert.Equal("Dance Scene", MapTests.LevelAfter(mHost, "tap \"Button - Accept\""));
            }
            else
            {
                Assert.Equal("Dance Scene", MapTests.LevelAfter(mHost, "tap \"Button - DanceDay\"", "wait 0.5"));
            }
            // One second in the dance scene before the caller's checks.
            mHost.Run("wait 1");
        }

        private static bool Shows(string pObject)
        {
            GameObject tObject = TestHost.Find(pObject);
            // A missing object counts as not shown, and activeInHierarchy is false when any parent
            // is inactive.
            return tObject != null && tObject.activeInHierarchy;
        }

        private static string Text(string pLabel)
        {
            return TestHost.Find(pLabel).GetComponent<UILabel>().text;
        }

        private static int Score(string pDancer)
        {
            // int.Parse throws, and so fails the test, if the label does not hold a plain integer.
            return int.Parse(Text("Label - " + pDancer + " - Score"));
        }

        private static bool Playing(string pObject, string pClip)
        {
            return TestHost.Find(pObject).animation.IsPlaying(pClip);
        }

        // Frames until the object shows (at most pSeconds); false if it never does.
        private bool WaitFor(string pObject, float pSeconds)
        {
            // Assumes 30 frames a second, so 5 s allows at most 150 frames; the check runs before
            // each frame, so an object already shown costs none.
            for (int i = 0; i < pSeconds * 30 && !Shows(pObject); i++)
            {
                mHost.Run("frame");
            }
            return Shows(pObject);
        }

        // Plays the dance to its final scores: each button tapped on its beat (one second after it shows), or
        // left alone.
        private void DanceToTheScores(bool pTap)
        {
            // Capped at 90 s, or 2700 frames; the third-rank total panel is taken as the end of
            // the dance.
            for (int i = 0; i < 90 * 30 && !Shows("UI - GameObject - ScoreTotal - NO3(Clone)"); i++)
            {
                if (pTap && Shows(Click))
                {
                    // 29 frames and then the tap put the press on the beat, as traced in
                    // DanceDataTests.
                    mHost.Run("frame 29", "tap \"" + Click + "\"");
                }
                else if (pTap && Shows(DoubleClick))
                {
                    // The double button is tapped one frame earlier, after 28 frames, as in the
                    // double-button test.
                    mHost.Run("frame 28", "tap Left", "tap Right");
                }
                // One frame a turn keeps time moving when no button shows, and after each tap.
                mHost.Run("frame");
            }
        }

        private static string Panel(int pRank, string pPart)
        {
            // Panel(2, "UI - Label - ScoreTotal") gives "UI - GameObject - ScoreTotal -
            // NO2(Clone)/UI - Label - ScoreTotal".
            return "UI - GameObject - ScoreTotal - NO" + pRank + "(Clone)/" + pPart;
        }

        private static string PanelText(int pRank, string pLabel)
        {
            return Text(Panel(pRank, "UI - Label - " + pLabel));
        }

        private string Phone()
        {
            // Opens the phone on the map and returns the dump, where the tests look for the
            // message the dance left.
            mHost.Run("tap \"Button - Phone\"", "wait 0.5");
            return MapTests.Look(mHost);
        }
        #endregion

        [Fact]
        public void TheFirstRunDressesTwoRivalsPlaysTheEntranceAndAsksTheDifficultyWithTheTutorial()
        {
            EnterDance(true);
            string tScreen = MapTests.Look(mHost);
            Assert.Contains("level: Dance ", tScreen);
            foreach (string tRival in new[] { "stooge 1", "stooge 2" })
            {
                // Each rival counts as dressed when its hair child is active and it has at least
                // five skinned meshes.
                Assert.Contains("child character_hair (active)", MapTests.Look(mHost, "3D_Scene_Root/" + tRival));
                Assert.True(TestHost.Find("3D_Scene_Root/" + tRival).GetComponentsInChildren<SkinnedMeshRenderer>().Length >= 5);
            }
            Assert.Contains("Label - Name  \"Julia\"", tScreen);
            // Each dancer plays its own entrance clip, numbered 1 to 3.
            Assert.True(Playing("CharacterRoot/Character", "entrance1") && Playing("stooge 1", "entrance2") && Playing("stooge 2", "entrance3"));
            Assert.Contains("CameraEntrance  playing cameraentrance", tScreen);
            Assert.Contains("GameMainController  audio music05 playing", tScreen);
            Assert.True(Shows("UI - Sprite Button (map)"));

            // On the first run the tutorial version of the difficulty popup replaces the plain
            // one, the map button hides and the music moves from music05 to music06.
            Assert.True(WaitFor("UI Panel - Popup DanceHardSelect_Tutorial", 5f));
            Assert.False(Shows("UI Panel - Popup DanceHardSelect"));
            Assert.False(Shows("UI - Sprite Button (map)"));
            Assert.Contains("GameMainController  audio music06 playing", MapTests.Look(mHost));
            // Any logged exception fails the test, here and at the end of the other tests.
            Assert.DoesNotContain(mLog, l => l.StartsWith("Exception"));
        }

        [Fact]
        public void BeginnerStartsTheDanceTapsScoreMissesAngerTheDancerShowTimeComesAndLeavingEndsTheFirstRun()
        {
            EnterDance(true);
            Assert.True(WaitFor("UI Panel - Popup DanceHardSelect_Tutorial", 5f));
            mHost.Run("tap \"Button - Beginner\"", "wait 1");
            Assert.True(Shows("Popup - Dance Tutorial(Clone)"));
            mHost.Run("tap \"Button - Tutorial Close\"");
            // tFirstBeat is set just after the first button shows, since its beat is one second
            // later.
            Assert.True(WaitFor(Click, 6f));
            float tFirstBeat = Time.time + 1f;
            Assert.True(Playing("CharacterRoot/Character", "dance") && Playing("stooge 1", "dance"));
            Assert.Contains("GameMainController  audio dance_music playing", MapTests.Look(mHost));
            Assert.Equal("Julia", Text("Label - Tallenor"));
            // The first button's spot, in panel units.
            Assert.Equal(new Vector3(-300f, 120f, 0f), TestHost.Find(Click).transform.localPosition);

            // Two taps on their beats: perfect, and the rivals (first run) each take the clamped 3 too; the combo shows.
            mHost.Run("frame 29", "tap \"" + Click + "\"");
            Assert.Equal(new[] { 3, 3, 3 }, new[] { Score("Tallenor"), Score("Dancer1"), Score("Dancer2") });
            Assert.True(WaitFor(Click, 3f));
            Assert.Equal(new Vector3(-150f, -40f, 0f), TestHost.Find(Click).transform.localPosition);
            mHost.Run("frame 29", "tap \"" + Click + "\"");
            // 3 + 3: both taps perfect.
            Assert.Equal(6, Score("Tallenor"));
            Assert.True(Shows("Sprite - Combo"));
            // The combo label reads "1" after these two perfect taps.
            Assert.Equal("1", Text("Sprite - Combo/Label - Combo"));

            // Three buttons left alone are misses: the combo goes, the player's dancer gets angry (daduan); a miss
            // gives the rivals 0-2 and 0-1 on the first run.
            int[] tRivals = { Score("Dancer1"), Score("Dancer2") };
            // 8.5 s lets three buttons pass untapped.
            mHost.Run("wait 8.5");
            Assert.Equal(6, Score("Tallenor"));
            Assert.False(Shows("Sprite - Combo"));
            Assert.True(Playing("CharacterRoot/Character", "daduan"));
            // Three misses at 0 to 2 and 0 to 1 each add up to 0 to 6 for Dancer1 and 0 to 3 for
            // Dancer2.
            Assert.InRange(Score("Dancer1") - tRivals[0], 0, 6);
            Assert.InRange(Score("Dancer2") - tRivals[1], 0, 3);
            // The live ranking: a higher score stands higher.
            mHost.Run("wait 0.5");
            string[] tDancers = { "Tallenor", "Dancer1", "Dancer2" };
            foreach (string tA in tDancers)
            {
                foreach (string tB in tDancers)
                {
                    if (Score(tA) > Score(tB))
                    {
                        // Checked only for pairs with a strictly higher score; equal scores may
                        // stand in either order.
                        Assert.True(TestHost.Find("Score - " + tA).transform.localPosition.y > TestHost.Find("Score - " + tB).transform.localPosition.y);
                    }
                }
            }

            // Show time at 40 s into the dance (the first beat is at 5 s): its effects show, the ranking leaves.
            mHost.Run("wait " + (tFirstBeat + 35.2f - Time.time).ToString(CultureInfo.InvariantCulture));
            Assert.True(Playing("UI - Texture - ShowTime", "Dance_UI_ShowTime_Appear"));
            Assert.True(Shows("ShowTimeEffect"));
            Assert.True(Playing("UI - Texture - Score BG", "Dance_UI_Ranking_DisAppear"));

            // Leaving by the pause popup's Map: the invitation is used, and the first run ends with its message.
            mHost.Run("tap \"UI - Sprite Button (pause)\"", "wait 0.5");
            Assert.Equal("Map", MapTests.LevelAfter(mHost, "tap \"Button - Map\""));
            mHost.Run("wait 1");
            // Back on the map after the first run, the invitation is spent but first run is still
            // true.
            Assert.Contains("game: first run True, record version 1, invitations 0", MapTests.Look(mHost));
            // Reading the phone news gives the first-run message and only then turns first run
            // off.
            mHost.Run("tap \"Button - Tutorial Phone News\"", "wait 0.5");
            string tScreen = MapTests.Look(mHost);
            Assert.Contains("Label - Message  \"msg_FirstFromDance\"", tScreen);
            Assert.Contains("game: first run False", tScreen);
            Assert.DoesNotContain(mLog, l => l.StartsWith("Exception"));
        }

        [Fact]
        public void AWinShowsTotalsRanksStarsAndTheKeptHighScoreThenThePhotoAndTheMap()
        {
            EnterDance(false, () =>
            {
                // Full scores for the three earlier scenes, set before the map loads, so a perfect
                // dance reaches BestTotal.
                GameScoreManager.SharedScore.setModelWithoutItem(GameSceneNames.SPA, 50);
                GameScoreManager.SharedScore.setModelWithoutItem(GameSceneNames.MakeUp, 50);
                GameScoreManager.SharedScore.setModelWithoutItem(GameSceneNames.DressUp, 50);
            });
            Assert.True(WaitFor("UI Panel - Popup DanceHardSelect", 5f));
            mHost.Run("tap \"Button - Beginner\"");
            DanceToTheScores(true);

            // Every beat perfect: the player's best total leads, with five stars and the new high score.
            Assert.Equal(new[] { "50", "50", "50", "60", BestTotal.ToString() },
                new[] { "ScoreSpa", "ScoreMakeUp", "ScoreDressUp", "ScoreDance", "ScoreTotal" }.Select(p => PanelText(1, p)));
            Assert.True(Playing(Panel(1, "UI - Obj - Stars"), "Dance_UI_Star5"));
            Assert.True(Shows(Panel(1, "UI - Sprite - NewHigh")));
            // Only rank 1 shows the new-high sprite; the rivals are just checked to be ordered by
            // total.
            Assert.True(int.Parse(PanelText(2, "ScoreTotal")) >= int.Parse(PanelText(3, "ScoreTotal")));
            Assert.False(Shows(Panel(2, "UI - Sprite - NewHigh")) || Shows(Panel(3, "UI - Sprite - NewHigh")));
            Assert.Contains("dance: high score " + BestTotal, MapTests.Look(mHost));

            // The award: the queen's crown and the celebration, the screenshot, then the map.
            Assert.True(WaitFor("Party Queen(Clone)", 5f));
            mHost.Run("wait 0.6");
            Assert.True(Playing("CharacterRoot/Character", "banjiang"));
            Assert.Equal("Map", MapTests.LevelAfter(mHost, "wait 1"));
            // The award screenshot shows up in the log as an Application.CaptureScreenshot line.
            Assert.Contains(mLog, l => l.StartsWith("Application.CaptureScreenshot: dance_award_"));
            mHost.Run("wait 1");
            string tScreen = MapTests.Look(mHost);
            Assert.Contains("invitations 0", tScreen);
            Assert.Contains("next daily present in 7:59", tScreen);
            Assert.False(Shows("UI Root (Dance)"));
            Assert.Contains("Label - Message  \"msg_WinFromDance\"", Phone());

            // A restart (a new process on the same preferences) keeps the high score.
            typeof(GameData).GetField("mSharedInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            mHost.Host.Start(Levels.StartLevel);
            mHost.Run("wait 1");
            Assert.Contains("dance: high score " + BestTotal, MapTests.Look(mHost));
            Assert.DoesNotContain(mLog, l => l.StartsWith("Exception"));
        }

        [Fact]
        public void PauseHoldsTheDanceALossOffersTryAgainWhichTheRefusedVideoKeepsShutThenTheMap()
        {
            EnterDance(false);
            Assert.True(WaitFor("UI Panel - Popup DanceHardSelect", 5f));
            // Three seconds into the dance before pausing.
            mHost.Run("tap \"Button - Beginner\"", "wait 3");

            // Pause holds the dance (the music too) until Continue.
            mHost.Run("tap \"UI - Sprite Button (pause)\"", "frame");
            float tPausedAt = Time.time;
            Assert.True(Shows("Popup - Dance Pause(Clone)"));
            // While paused, the pause button shows the dance_play sprite.
            Assert.Equal("dance_play", TestHost.Find("UI - Sprite Button (pause)").GetComponent<UISprite>().spriteName);
            Assert.DoesNotContain("audio dance_music playing", MapTests.Look(mHost));
            mHost.Run("wait 2");
            // Game time stands still over the 2 s wait; the back presses below show the time scale
            // 0 behind this.
            Assert.Equal(tPausedAt, Time.time);
            mHost.Run("tap \"Button - Continue\"", "wait 1");
            Assert.False(Shows("Popup - Dance Pause(Clone)"));
            // After Continue and a 1 s wait, game time has moved by more than 0.9 s.
            Assert.True(Time.time > tPausedAt + 0.9f);
            Assert.Contains("audio dance_music playing", MapTests.Look(mHost));
            // The back key opens the pause popup and a second press closes it, with the time scale
            // going to 0 and back to 1.
            mHost.Run("back");
            Assert.True(Shows("Popup - Dance Pause(Clone)") && Time.timeScale == 0f);
            mHost.Run("back");
            Assert.True(!Shows("Popup - Dance Pause(Clone)") && Time.timeScale == 1f);

            // No tap at all: the player loses, and the award ends in the try-again popup (a video is ready).
            DanceToTheScores(false);
            Assert.Equal("0", PanelText(3, "ScoreTotal"));
            Assert.True(WaitFor("UI Panel - Popup DanceContinue", 15f));
            // The crown sits 0.45 from the centre to three decimals; only its distance is checked,
            // not the side.
            Assert.Equal(0.45, Mathf.Abs(TestHost.Find("Party Queen(Clone)").transform.position.x), 3);
            mHost.Run("tap \"Button - Try Again\"", "wait 1");
            Assert.Contains(mLog, l => l == "reward video: not watched");
            Assert.True(Shows("UI Panel - Popup DanceContinue"));
            Assert.Equal("Dance", Application.loadedLevelName);

            // The popup's Map button leaves; the invitation is spent and the phone holds the loss
            // message.
            Assert.Equal("Map", MapTests.LevelAfter(mHost, "tap \"Button - Map\""));
            mHost.Run("wait 1");
            string tScreen = MapTests.Look(mHost);
            Assert.Contains("invitations 0", tScreen);
            Assert.Contains("next daily present in 7:59", tScreen);
            Assert.Contains("Label - Message  \"msg_LoseFromDance\"", Phone());
            Assert.DoesNotContain(mLog, l => l.StartsWith("Exception"));
        }

        // After the player's anger she joins the move rival 1 is in, at its time; when the anger ends in the frame
        // where rival 1 is between two moves, she starts rival 1's next move with it, and the dance goes on.
        [Fact]
        public void AfterTheAngerThePlayerJoinsRival1sMoveAtItsTimeOrItsNextMove()
        {
            EnterDance(false);
            Assert.True(WaitFor("UI Panel - Popup DanceHardSelect", 5f));
            mHost.Run("tap \"Button - Beginner\"");
            Animation tPlayer = TestHost.Find("CharacterRoot/Character").animation;
            Animation tRival = TestHost.Find("stooge 1").animation;
            // At most 30 s, or 900 frames, for the first miss to make the player angry.
            for (int i = 0; i < 30 * 30 && !tPlayer.IsPlaying("daduan"); i++)
            {
                mHost.Run("frame");
            }
            // 2.1 s lets the anger clip end and the player rejoin rival 1's dance clip, at its
            // time to three decimals.
            mHost.Run("wait 2.1");
            Assert.True(tPlayer.IsPlaying("dance"));
            Assert.Equal(tRival["dance"].time, tPlayer["dance"].time, 3);

            for (int i = 0; i < 30 * 30 && !tPlayer.IsPlaying("daduan"); i++)
            {
                mHost.Run("frame");
            }
            // Both clips end in the second frame from now.
            tPlayer["daduan"].time = 1.95f;
            tRival["dance"].time = 7.95f;
            mHost.Run("frame 3");
            Assert.True(tPlayer.IsPlaying("dance") && tRival.IsPlaying("dance"));
            // Compared exactly, not to three decimals, as both start the next move together.
            Assert.Equal(tRival["dance"].time, tPlayer["dance"].time);
            Assert.DoesNotContain(mLog, l => l.StartsWith("Exception"));
        }

        // With no video ready a loss offers only the map (the try-again popup is the one with a video).
        [Fact]
        public void ALossWithNoVideoReadyOffersOnlyTheMap()
        {
            // Set before entering the dance, so the loss sees no video ready.
            RewardVideoStandIn.IsReady = false;
            EnterDance(false);
            Assert.True(WaitFor("UI Panel - Popup DanceHardSelect", 5f));
            // A one-clip dance order ends the dance early, so the loss comes within the waits
            // below.
            Inspector.SetField(DanceManager(), "mDanceOrder1", new[] { "breathe" });
            mHost.Run("tap \"Button - Beginner\"");
            DanceToTheScores(false);
            // The loss with no video uses the "_01" popup, and neither the try-again popup nor its
            // button shows.
            Assert.True(WaitFor("UI Panel - Popup DanceContinue_01", 15f));
            Assert.False(Shows("UI Panel - Popup DanceContinue") || Shows("Button - Try Again"));
            Assert.Equal("Map", MapTests.LevelAfter(mHost, "tap \"Button - Map\""));
        }

        // The rules under the final score, on a dance shortened (in the inspector) to one 2 s clip.
        [Fact]
        public void RivalStepsAreClampedRanksFollowTheTotalsStarsFollowTheRatioAndALowerTotalKeepsTheHighScore()
        {
            EnterDance(false, () =>
            {
                // A spa score of 10 and a stored high score of 200, both set before the map loads.
                GameScoreManager.SharedScore.setModelWithoutItem(GameSceneNames.SPA, 10);
                PlayerPrefs.SetInt("HighScore", 200);
            });
            Assert.True(WaitFor("UI Panel - Popup DanceHardSelect", 5f));
            Inspector.SetField(DanceManager(), "mDanceOrder1", new[] { "breathe" });
            mHost.Run("tap \"Button - Beginner\"");

            // Past the first run a rival's step is the player's score -2..+2 (-2..+1 for the second), kept in 0..3.
            DanceSceneButton.SendScoreHandler tSend = (DanceSceneButton.SendScoreHandler)typeof(DanceSceneButton)
                .GetField("sendScore", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            for (int i = 0; i < 200; i++)
            {
                // Scores cycle 0 to 3 over 200 sends.
                int tScore = i % 4;
                int[] tBefore = { Score("Dancer1"), Score("Dancer2") };
                tSend(tScore, true);
                // For a score of 0, Dancer1 steps 0 to 2 and Dancer2 0 to 1; for a score of 3,
                // both step 1 to 3.
                Assert.InRange(Score("Dancer1") - tBefore[0], Math.Max(0, tScore - 2), Math.Min(3, tScore + 2));
                Assert.InRange(Score("Dancer2") - tBefore[1], Math.Max(0, tScore - 2), Math.Min(3, tScore + 1));
            }

            // The player's total, second, is exactly on its 3.5-star edge: 147 / 210 = 0.7.
            Inspector.SetField(DanceManager(), "mDancerScores", new[] { "137", "1000", "-100" });
            Assert.True(WaitFor("UI - GameObject - ScoreTotal - NO3(Clone)", 15f));
            mHost.Run("wait 1");
            // Ranks are ordered by total, so the 1000 comes first and the -100 last.
            Assert.Equal(new[] { "1000", "137", "-100" }, new[] { 1, 2, 3 }.Select(r => PanelText(r, "ScoreDance")));
            Assert.Equal("147", PanelText(2, "ScoreTotal"));
            Assert.True(Playing(Panel(2, "UI - Obj - Stars"), "Dance_UI_Star3_5"));
            // Star clips per rank: rank 1 uses edges 0.9 and 0.7, ranks 2 and 3 use 0.7 and 0.4.
            // For rank 2, 147 / 210 = 0.7 meets 0.7, giving "3_5"; the -100 of rank 3 gives a
            // negative ratio and "1".
            string[][] tStars = { new[] { "5", "4_5", "4" }, new[] { "3_5", "3", "2_5" }, new[] { "2", "1_5", "1" } };
            float[][] tBands = { new[] { 0.9f, 0.7f }, new[] { 0.7f, 0.4f }, new[] { 0.7f, 0.4f } };
            for (int r = 1; r <= 3; r++)
            {
                float tRatio = float.Parse(PanelText(r, "ScoreTotal")) / BestTotal;
                string tStar = tStars[r - 1][tRatio >= tBands[r - 1][0] ? 0 : tRatio >= tBands[r - 1][1] ? 1 : 2];
                Assert.True(Playing(Panel(r, "UI - Obj - Stars"), "Dance_UI_Star" + tStar), "rank " + r + " ratio " + tRatio);
            }
            // The player's 147 is below the stored 200, so no new-high sprite shows and 200 is
            // kept.
            Assert.False(Shows(Panel(2, "UI - Sprite - NewHigh")));
            Assert.Contains("dance: high score 200", MapTests.Look(mHost));
        }

        [Fact]
        public void TheNightDanceStaysAtItsEntranceBehindTheMiniStoreUntilBought()
        {
            mHost = MapTests.StartGame(false);
            // The night dance loads a separate level, "Dance Scene 02".
            Assert.Equal("Dance Scene 02", MapTests.LevelAfter(mHost, "tap \"Button - DanceNight\"", "wait 0.5"));
            mHost.Run("wait 6");
            // After its entrance the mini store shows and the difficulty popup stays hidden.
            Assert.True(Shows("Mini Store(Clone)"));
            Assert.False(Shows("UI Panel - Popup DanceHardSelect"));
            BillingStandIn.NextPurchasePaid = true;
            mHost.Run("tap \"Button - Buy\"");
            Assert.True(WaitFor("UI Panel - Popup DanceHardSelect", 6f));
            Assert.Contains("DanceNight open", MapTests.Look(mHost));
        }
    }
}
