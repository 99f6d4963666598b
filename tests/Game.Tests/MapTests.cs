/*
 * Drives the map level through the host and provides the helpers the other scene tests share.
 * StartGame creates a host, can mark the preferences as past the first run, starts the start level
 * and runs an optional callback before the one-second wait that plays the map's first frames, so
 * GameData and preference changes made there are in place when the map begins. Look clears the
 * host's output and returns only what a single "look" wrote. LevelAfter runs commands, then steps
 * single frames until the loaded level's name changes. Tests assert on that printed text, on mLog
 * lines and on objects found through TestHost.Find.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using GameHost;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The map: the host starts the game, the main controller enters the map, and the map is played
    // through the host's commands.
    public class MapTests : SceneTest
    {
        #region Helpers
        // The host on fresh preferences (the first run), or on those of a player past the first run, on a
        // fresh GameData as in a new process; pBeforeMap runs before the map's first frame.
        internal static TestHost StartGame(bool pFirstRun, Action pBeforeMap = null)
        {
            TestHost tHost = new TestHost();
            if (!pFirstRun)
            {
                // A zero under this key marks the player as past the first run. The first-run path
                // leaves the preferences untouched.
                PlayerPrefs.SetInt("isFristOpenGame", 0);
                PlayerPrefs.Save();
            }
            // The callback runs after Start, so it sees what Start created, and before any wait,
            // so the map's frames see its changes.
            tHost.Host.Start(Levels.StartLevel);
            if (pBeforeMap != null)
            {
                pBeforeMap();
            }
            tHost.Run("wait 1");
            return tHost;
        }

        internal static string Look(TestHost pHost, string pObject = null)
        {
            // Without clearing, the returned text would also hold the output of every earlier
            // command.
            pHost.Output.GetStringBuilder().Clear();
            pHost.Run(pObject == null ? "look" : "look \"" + pObject + "\"");
            return pHost.Output.ToString();
        }

        // Runs the commands, then frames until another level has loaded (at most ten seconds); its name.
        internal static string LevelAfter(TestHost pHost, params string[] pCommands)
        {
            // The level name before the commands lets the loop spot the switch.
            string tLevel = Application.loadedLevelName;
            pHost.Run(pCommands);
            // 300 single frames match the ten seconds above at 30 frames a second. If no level
            // loads, the unchanged name is returned, and the caller's Assert.Equal reports it.
            for (int i = 0; i < 300 && Application.loadedLevelName == tLevel; i++)
            {
                pHost.Host.Frames(1);
            }
            return Application.loadedLevelName;
        }

        private static Vector3 PanelPosition()
        {
            // Drags and pinches move and scale this panel, so its local position is what the
            // gesture tests read.
            return TestHost.Find("Map Panel").transform.localPosition;
        }
        #endregion

        [Fact]
        public void TheStartEntersTheMapWithMusicCharacterAndTheSelectRoleTutorial()
        {
            // First run: fresh preferences, so the select-role tutorial step is shown.
            mHost = StartGame(true);
            string tScreen = Look(mHost);
            Assert.Equal("Map", Application.loadedLevelName);
            Assert.Contains("GameMainController  audio music01 playing", tScreen);
            Assert.Contains("BackGround  texture princess_map_bg", tScreen);
            Assert.True(TestHost.Find("CharacterRoot/Character").activeInHierarchy);
            Assert.Contains("Button - Tutorial Select Role", tScreen);
            Assert.DoesNotContain("Button - Tutorial Phone News", tScreen);

            // The tutorial holds the map: its buttons do nothing until a step is chosen.
            mHost.Run("tap \"Button - Store\"", "wait 0.5");
            Assert.Equal("Map", Application.loadedLevelName);
            // The tutorial's own button does lead out of the map.
            Assert.Equal("Tallenor's Home Scene", LevelAfter(mHost, "tap \"Button - Tutorial Select Role\""));
            Assert.DoesNotContain(mLog, l => l.StartsWith("Exception"));
        }

        [Fact]
        public void WithAFaceChosenTheFirstRunTutorialShowsThePhoneAndItsInvitation()
        {
            // Choosing a face before the map's first frame makes the first-run tutorial skip role
            // selection and show the phone step.
            mHost = StartGame(true, () => GameData.SharedData.SelectedFaceType = GameSelectFaceType.Face2);
            string tScreen = Look(mHost);
            Assert.Contains("Button - Tutorial Phone News", tScreen);
            Assert.DoesNotContain("Button - Tutorial Select Role", tScreen);

            mHost.Run("tap \"Button - Tutorial Phone News\"", "wait 0.5");
            Assert.Contains("Label - Message  \"msg_FirstFromCover\"", Look(mHost));
            Assert.Equal("Dance Scene", LevelAfter(mHost, "tap \"Button - Accept\""));
        }

        [Theory]
        [InlineData("Button - Makeup", "MakeUp Scene")]
        [InlineData("Button - Dressup", "DressUp Scene")]
        [InlineData("Button - Spa", "Spa Scene")]
        [InlineData("Button - DanceDay", "Dance Scene")]
        [InlineData("Button - DanceNight", "Dance Scene 02")]
        [InlineData("Button - Photo", "Photo Scene")]
        [InlineData("Button - Role", "Tallenor's Home Scene")]
        [InlineData("Button - Store", "Store Scene")]
        public void EachBuildingZoomsInThenSwitchesToItsLevel(string pButton, string pLevel)
        {
            mHost = StartGame(false);
            string tTap = "tap \"" + pButton + "\"";
            // Role and Store switch straight away. The other buildings first zoom the panel past
            // 1.2 while the map stays loaded, and then a bare "frame" only serves to start
            // LevelAfter's loop.
            if (pButton != "Button - Role" && pButton != "Button - Store")
            {
                mHost.Run(tTap, "wait 0.5");
                Assert.Equal("Map", Application.loadedLevelName);
                Assert.True(TestHost.Find("Map Panel").transform.localScale.x > 1.2f);
                tTap = "frame";
            }
            Assert.Equal(pLevel, LevelAfter(mHost, tTap));
            Assert.DoesNotContain(mLog, l => l.StartsWith("Exception"));
        }

        [Fact]
        public void LockLabelsPhoneParentalGateAndBack()
        {
            mHost = StartGame(false);
            string tScreen = Look(mHost);
            // Spa, photo and night dance carry locked labels, while day dance and makeup do not.
            Assert.Contains("\"map_spa_locked\"", tScreen);
            Assert.Contains("\"map_photo_locked\"", tScreen);
            Assert.Contains("\"map_dancenight_locked\"", tScreen);
            Assert.Contains("\"map_danceday\"", tScreen);
            Assert.Contains("\"map_makeup\"", tScreen);

            mHost.Run("tap \"Button - Phone\"", "wait 0.5");
            Assert.Contains("Label - Message  \"msg_Empty\"", Look(mHost));
            mHost.Run("tap \"Button - Close\"", "wait 0.5");
            Assert.DoesNotContain("Popup - Message", Look(mHost));

            // For Parents asks the gate: a wrong answer keeps the page shut, the right one opens it.
            mHost.Run("tap \"Button - For Parents\"", "wait 0.2");
            Assert.Contains("parental gate asks: what is", Look(mHost));
            // 0 is taken as a wrong answer: no parents' page is logged, and the gate has to be
            // asked again.
            mHost.Run("gate 0", "wait 0.2");
            Assert.DoesNotContain(mLog, l => l.Contains("page for parents opened"));
            mHost.Run("tap \"Button - For Parents\"", "wait 0.2");
            // The question has the form "what is a + b?". For "what is 3 + 4?" the prefix and "?"
            // are removed, the split gives "3 " and " 4", and the answer sent is 7.
            string[] tSum = ParentalGateStandIn.Question.Replace("what is ", string.Empty).TrimEnd('?').Split('+');
            mHost.Run("gate " + (int.Parse(tSum[0].Trim()) + int.Parse(tSum[1].Trim())).ToString(CultureInfo.InvariantCulture), "wait 0.2");
            Assert.Contains(mLog, l => l.Contains("page for parents opened"));
            Assert.Contains(mLog, l => l == "analytics: Map Clicks=For_Parents");

            // Back from the map leads to the Main level.
            Assert.Equal("Main", LevelAfter(mHost, "back"));
        }

        [Fact]
        public void DragAndPinchMoveAndZoomTheMapWithinItsClamps()
        {
            mHost = StartGame(false);
            // The map follows the finger from where the drag is recognized (20 pixels on).
            mHost.Run("drag - 100 0");
            // A 100-pixel drag moves the panel 80 pixels, because the first 20 pixels only get the
            // drag recognized.
            Assert.Equal(80f, PanelPosition().x, 0);
            // The 1366-pixel map on the 1024-pixel screen moves at most 171 pixels either way, and not up or down.
            mHost.Run("drag - 300 200");
            // The clamp is (1366 - 1024) / 2 = 171. At scale 1 the y part of the drag is ignored.
            Assert.Equal(171f, PanelPosition().x, 0);
            Assert.Equal(0f, PanelPosition().y, 0);
            mHost.Run("drag - -1000 0");
            Assert.Equal(-171f, PanelPosition().x, 0);

            // A 200-pixel pinch zooms to a scale between 1.3 and 2.
            mHost.Run("pinch 200");
            float tScale = TestHost.Find("Map Panel").transform.localScale.x;
            Assert.InRange(tScale, 1.3f, 2f);
            mHost.Run("drag - 0 -500");
            // Zoomed, the panel can move vertically up to 384 * (scale - 1) pixels. At scale 1.5,
            // for example, the 500-pixel drag stops at -192.
            Assert.Equal(-384f * (tScale - 1f), PanelPosition().y, 0);
            // Two inward pinches bring the scale back to exactly 1, so zooming out stops at the
            // unzoomed size.
            mHost.Run("pinch -150", "pinch -150");
            Assert.Equal(1f, TestHost.Find("Map Panel").transform.localScale.x, 3);
            // Both gesture prompts are recorded as used once a drag and a pinch have happened.
            Assert.Contains("map gesture prompts used: drag True, pinch True", Look(mHost));
        }

        // Whether a drag began on a building is decided when it begins: one from open map runs on over a building.
        [Fact]
        public void ADragFromOpenMapRunsToItsEndWhenABuildingSlidesUnderItsStart()
        {
            mHost = StartGame(false);
            // Zooms in fully and moves the panel so that a building ends up under the start point
            // of the next drag.
            mHost.Run("pinch 1000", "drag - 0 -300", "drag - 0 -300");
            float tX = PanelPosition().x;
            mHost.Run("drag - 300 0");
            // The panel follows this drag (by 270 here) rather than the drag being taken as a
            // touch on that building.
            Assert.Equal(tX + 270f, PanelPosition().x, 0);
        }

        [Fact]
        public void IdleTimeRaisesTheNewsAndTheRatingPromptShowsOnceAfterADance()
        {
            // Setting the flag before the map starts makes the rating prompt appear. The map
            // clears the flag, so the prompt shows only once.
            mHost = StartGame(false, () => GameData.SharedData.canShowRateUsPopup = true);
            Assert.Contains("Phone - No News", Look(mHost));
            Assert.NotNull(TestHost.Find("common_retaus(Clone)"));
            Assert.False(GameData.SharedData.canShowRateUsPopup);

            // The prompt holds the map until it is answered.
            mHost.Run("drag - 100 0");
            // While the prompt is open, the map does not move under a drag.
            Assert.Equal(0f, PanelPosition().x, 0);
            mHost.Run("tap \"Button - Later\"", "frame");
            Assert.Null(TestHost.Find("common_retaus(Clone)"));

            // Eleven idle seconds turn the phone to Has News.
            mHost.Run("wait 11");
            string tScreen = Look(mHost);
            Assert.Contains("Phone - Has News", tScreen);
            Assert.Contains("news True", tScreen);
        }

        [Fact]
        public void TheDayDanceBuildingShowsTheCardOrTheTimeLeft()
        {
            mHost = StartGame(false);
            Assert.Contains("Invitation Card", Look(mHost));
            Assert.DoesNotContain("Label - Remaining Time", Look(mHost));

            // After a dance the day dance opens again in 8 hours.
            mHost = StartGame(false, () => GameData.SharedData.SetNextDailyPresentStartTime());
            string tScreen = Look(mHost);
            Assert.DoesNotContain("Invitation Card", tScreen);
            Assert.Contains("\"map_danceday_locked\"", tScreen);
            Assert.Matches("Label - Remaining Time  \"07:59:[0-5][0-9]\"", tScreen);
        }

        [Fact]
        public void TheDailyPresentAndAnAcceptedInvitation()
        {
            // The last visit was yesterday: this visit gives the daily present, one more invitation.
            mHost = StartGame(false, () =>
            {
                // The date is written under the hash of the key name. A second key, named by the
                // hash of the name plus "_verification", holds the hash of GameData's encryption
                // prefix plus the date, so the stored date matches its verification value.
                string tYesterday = DateTime.Today.AddDays(-1).ToShortDateString();
                string tKey = "daily_present_last_date".GetHashCode().ToString();
                PlayerPrefs.SetString(tKey, tYesterday);
                PlayerPrefs.SetString(("daily_present_last_date" + "_verification").GetHashCode().ToString(),
                    (GameData.SharedData.EncryptionPrefix + tYesterday).GetHashCode().ToString());
            });
            string tScreen = Look(mHost);
            Assert.Contains("Popup - Daily Present(Clone)", tScreen);
            // The daily present adds one invitation, giving two.
            Assert.Contains("invitations 2", tScreen);
            mHost.Run("tap \"Button - Close\"", "wait 0.5");
            Assert.DoesNotContain("Popup - Daily Present", Look(mHost));

            // Back from makeup, the phone invites to the photo; accepting enters it.
            GameData.SharedData.FromMakeup = true;
            mHost.Run("frame", "tap \"Button - Phone\"", "wait 0.5");
            Assert.Contains("Label - Message  \"msg_FromMakeup\"", Look(mHost));
            Assert.Equal("Photo Scene", LevelAfter(mHost, "tap \"Button - Accept\""));
        }

        [Fact]
        public void TheLockedScenesMiniStorePurchaseIsRefusedAndTheSceneLearnsOfIt()
        {
            mHost = StartGame(false);
            // Loads FrameworkTests' test level in place of the spa scene, so that level's calls to
            // the store are recorded in FrameworkTests.Calls.
            Application.RegisterLevel("Spa Scene", FrameworkTests.BuildTestLevel);
            Assert.Equal("Spa Scene", LevelAfter(mHost, "tap \"Button - Spa\""));
            mHost.Run("wait 0.5", "tap \"Button - Buy\"", "frame");
            // Billing refuses the unpaid purchase, and the scene receives BuyFailed with locking
            // still true.
            Assert.Contains(mLog, l => l == "billing: purchase of game.store.scenelimitation_spa refused (not paid)");
            Assert.Contains("Store BuyFailed locking True", FrameworkTests.Calls);
        }
    }
}
