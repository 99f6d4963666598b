/*
 * Plays the makeup scene end to end through the host's text commands, checking the text that
 * "look" prints, the lines in mLog and objects found by name. Enter reuses mHost when a test has
 * already started the game, so a test that must change something first (the camera test) starts
 * the game, makes its change and then calls Enter. Line returns the first trimmed output line with
 * a given prefix, or an empty string when none matches, so a DoesNotContain on a line that is not
 * there still passes. DragIconToFace turns a point on the face collider's bounds into screen
 * pixels and drags the icon by the offset.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The makeup scene entered from the map's Makeup button and played through the host's commands.
    public class MakeupTests : SceneTest
    {
        #region Helpers
        // From the map (past the first run) into the makeup scene, its panels shown.
        private void Enter()
        {
            // Without a host from the test, start past the first run, because on the first run the
            // tutorial holds the map and the Makeup tap would do nothing.
            mHost = mHost ?? MapTests.StartGame(false);
            Assert.Equal("MakeUp Scene", MapTests.LevelAfter(mHost, "tap \"Button - Makeup\""));
            // Gives the scene time to settle so that the test's first tap or look meets the shown
            // panels.
            mHost.Run("wait 1.5");
        }

        private string Look()
        {
            return MapTests.Look(mHost);
        }

        private string Line(string pStart)
        {
            // Look indents nested objects (the "\n            Sprite - Selected" checks depend on
            // that), so each line is trimmed before the prefix is compared.
            return Look().Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(pStart)) ?? string.Empty;
        }

        // Taps the icon (the character turns to its category's framing), then drags it to (u, v) of the face's front.
        private void DragIconToFace(string pIcon, float pU, float pV)
        {
            // The wait lets the character finish turning before any position is measured, because
            // the face's screen point depends on that framing.
            mHost.Run("tap " + pIcon, "wait 2");
            Vector2 tIcon = Touches.ScreenPositionOf(TestHost.Find(pIcon));
            Bounds tFace = TestHost.Find("character_face").collider.bounds;
            // u and v are fractions of the bounds' width and height from the minimum corner, on
            // the plane of the bounds' minimum z; for example (0.5, 0.25) is the horizontal
            // middle, a quarter of the way up.
            Vector3 tTarget = Camera.main.WorldToScreenPoint(new Vector3(tFace.min.x + tFace.size.x * pU, tFace.min.y + tFace.size.y * pV, tFace.min.z));
            // The drag command takes an offset from the icon, not an absolute point. The invariant
            // culture keeps the decimal point a dot, so the command parses under any locale.
            mHost.Run(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2}", pIcon, tTarget.x - tIcon.x, tTarget.y - tIcon.y), "wait 0.5");
        }

        private void AssertNoException()
        {
            // Any log line beginning with "Exception" fails the test.
            Assert.DoesNotContain(mLog, l => l.StartsWith("Exception"));
        }
        #endregion

        [Fact]
        public void EnteringShowsTheCategoriesTheFirstCategorysIconsAndAPaintableCategorysHint()
        {
            Enter();
            string tScreen = Look();
            // Nine category buttons, eyebrow selected first. Eyebrow is not paintable, so no
            // "spa@" hint object is present until a paintable category such as lipstick is chosen.
            Assert.Equal(9, tScreen.Split('\n').Count(l => l.Trim().StartsWith("Category - ")));
            Assert.Contains("Category - eyebrow  sprite category_bg_selected", tScreen);
            Assert.Contains("_eyebrow_001  sprite eyebrow_001", tScreen);
            Assert.DoesNotContain("spa@", tScreen);

            mHost.Run("tap \"Category - lipstick\"", "wait 1");
            tScreen = Look();
            Assert.Contains("Category - lipstick  sprite category_bg_selected", tScreen);
            Assert.Contains("_lipstick_001  sprite lipstick_001", tScreen);
            Assert.DoesNotContain("_eyebrow_001", tScreen);
            Assert.Contains("spa@zuichun(Clone)", tScreen);
            AssertNoException();
        }

        [Fact]
        public void TappingAnEyebrowIconDressesItWithTheFacesMorphAndTappingAgainTakesItOff()
        {
            Enter();
            // Sets the face morph's first channel to 40 before dressing, so "morph 40/0/0" shows
            // that the eyebrow and the eyelash copied the face's values.
            TestHost.Find("character_face").GetComponent<MegaMorph>().SetPercent(0, 40f);
            mHost.Run("tap _eyebrow_002", "wait 0.5");
            Assert.Contains("eyebrow eyebrow_002 morph 40/0/0", Line("character dress:"));
            Assert.Contains("eyelash eyelash_001 morph 40/0/0", Line("character dress:"));
            // Removing "\r" lets the check match the Selected sprite nested right under the icon,
            // whatever line endings the output uses.
            Assert.Contains("_eyebrow_002  sprite eyebrow_002\n            Sprite - Selected", Look().Replace("\r", ""));

            // Taken off, the eyebrow gives way to the basic one, which takes the face's morph too; a painting comes off.
            mHost.Run("tap _eyebrow_002", "wait 0.5");
            Assert.Contains("eyebrow eyebrow_001 morph 40/0/0", Line("character dress:"));
            // Painting items are dressed by a tap like eyebrows, not painted by dragging.
            mHost.Run("tap \"Category - painting\"", "wait 1", "tap _painting_001", "wait 0.5");
            Assert.Contains("painting painting_001", Line("character dress:"));
            mHost.Run("tap _painting_001", "wait 0.5");
            Assert.DoesNotContain("painting", Line("character dress:"));
            // The painting taken off stays off on the next visit.
            Assert.Equal("Map", MapTests.LevelAfter(mHost, "back"));
            // The same host is reused, so this checks state carried over from the first visit.
            Enter();
            Assert.DoesNotContain("painting", Line("character dress:"));
            AssertNoException();
        }

        [Fact]
        public void DraggingALipstickOverTheFacePaintsInsideTheLipMaskOnly()
        {
            Enter();
            // Before any drag, every count is zero.
            Assert.Equal("face paint: 0 pixels changed; inside masks: lipstick 0, cheek 0, eyeshadow 0, eyeline 0", Line("face paint:"));
            mHost.Run("tap \"Category - lipstick\"", "wait 1");
            DragIconToFace("_lipstick_001", 0.5f, 0.25f);
            string tPaint = Line("face paint:");
            // The total is the third space-separated word: "face paint: N pixels ..." splits so
            // that index 2 is N.
            int tCount = int.Parse(tPaint.Split(' ')[2]);
            Assert.True(tCount > 0, tPaint);
            // The lipstick count equals the total, so every changed pixel lies inside the lipstick
            // mask.
            Assert.Equal("face paint: " + tCount + " pixels changed; inside masks: lipstick " + tCount + ", cheek 0, eyeshadow 0, eyeline 0", tPaint);

            // Over the cheek the lipstick's mask lets nothing on.
            DragIconToFace("_lipstick_001", 0.22f, 0.41f);
            // The line is unchanged after the second drag, so not one pixel changed.
            Assert.Equal(tPaint, Line("face paint:"));
            AssertNoException();
        }

        [Fact]
        public void DraggingTheCharacterTurnsItAndNoCategoryShowsTheClearButton()
        {
            Enter();
            mHost.Run("tap \"Category - painting\"", "wait 1");
            // This is checked after choosing the painting category.
            Assert.DoesNotContain("__Clear", Look());

            Transform tCharacter = TestHost.Find("CharacterRoot/Character").transform;
            // "drag -" drags from no named object. A 100-pixel drag along x must leave the y angle
            // between 300 and 350 degrees, so the character has turned 10 to 60 degrees the
            // negative way and plays the head-up animation.
            mHost.Run("wait 2", "drag - 100 0", "wait 0.5");
            Assert.InRange(tCharacter.localEulerAngles.y, 300f, 350f);
            Assert.Contains("Character  playing face_headup0", Look());
            // A drag along negative y plays the head-down animation instead.
            mHost.Run("wait 2", "drag - 0 -100", "wait 0.5");
            Assert.Contains("Character  playing face_headdown0", Look());
            AssertNoException();
        }

        [Fact]
        public void ALockedIconOffersTheMiniStoreOrTheRewardVideoBothRefused()
        {
            // With no video ready, the locked icon offers the Mini Store. Buy there fails and is
            // logged as "store: BuyFailed".
            RewardVideoStandIn.IsReady = false;
            Enter();
            Assert.Contains("_eyebrow_012  sprite eyebrow_012\n            Sprite - Lock", Look().Replace("\r", ""));
            mHost.Run("tap _eyebrow_012", "wait 0.5");
            Assert.Contains("Mini Store", Look());
            mHost.Run("tap \"Button - Buy\"", "wait 0.5", "tap \"Button - Close\"", "wait 0.5");
            Assert.Contains("store: BuyFailed", mLog);

            // With a video ready the icon offers it instead.
            RewardVideoStandIn.IsReady = true;
            // Leaving the eyebrow category and coming back shows its icons again, now marked Get
            // Free because a video is ready.
            mHost.Run("tap \"Category - lipstick\"", "wait 1", "tap \"Category - eyebrow\"", "wait 1");
            Assert.Contains("_eyebrow_012  sprite eyebrow_012\n            Sprite - Get Free", Look().Replace("\r", ""));
            mHost.Run("tap _eyebrow_012", "wait 0.5");
            // The video comes back not watched, so the icon stays Get Free and the eyebrow is not
            // dressed.
            Assert.Contains("reward video: not watched", mLog);
            Assert.Contains("Sprite - Get Free", Look());
            Assert.DoesNotContain("eyebrow_012", Line("character dress:"));
            AssertNoException();
        }

        [Theory]
        [InlineData("tap \"Button - Next\"", "Photo Scene")]
        [InlineData("tap \"Button - Back\"", "DressUp Scene")]
        public void LeavingStoresTenAUsedCategoryAndRaisesTheMakeupMessage(string pLeave, string pLevel)
        {
            Enter();
            // No news before leaving; after leaving it must be raised.
            Assert.Contains("news False", Look());
            // Two categories are used here, eyebrow and lipstick, so at ten each the score is 20.
            mHost.Run("tap _eyebrow_002", "wait 0.5", "tap \"Category - lipstick\"", "wait 1", "tap _lipstick_001", "wait 0.5");
            // Both exits, Next to the photo scene and Back to the dress-up scene, must store the
            // score. It is read from the next scene's look.
            Assert.Equal(pLevel, MapTests.LevelAfter(mHost, pLeave));
            Assert.Contains("scene scores: spa 0, makeup 20, dressup 0", Look());
            Assert.Contains("news True", Look());
        }

        #region Rules
        // The main camera lives on across scenes: a scene begins with it where the start level placed it, wherever
        // the last scene (the dance) left it.
        [Fact]
        public void TheSceneBeginsWithTheMainCameraWhereTheStartLevelPlacedIt()
        {
            // Starts the game here so the camera can be moved before Enter, which then reuses this
            // host.
            mHost = MapTests.StartGame(false);
            Transform tCamera = Camera.main.transform;
            Vector3 tStart = tCamera.position;
            // Moves the camera and tilts it 4.9 degrees about x. Entering must restore both the
            // start position and the identity rotation.
            tCamera.position = new Vector3(0f, 1.3f, -3.5f);
            tCamera.Rotate(4.9f, 0f, 0f);
            Enter();
            Assert.Equal(tStart, tCamera.position);
            Assert.Equal(Quaternion.identity, tCamera.rotation);
        }

        // Painting counts for this visit only; a dress-style category, once used, counts on every visit.
        [Fact]
        public void TheScoreCountsThisVisitsPaintingAndEveryDressCategoryUsed()
        {
            Enter();
            // The first visit uses one dress-style category (eyelash) and paints with the cheek:
            // 10 + 10 = 20.
            mHost.Run("tap \"Category - eyelash\"", "wait 1", "tap _eyelash_002", "wait 0.5", "tap \"Category - cheek\"", "wait 1");
            DragIconToFace("_cheek_001", 0.22f, 0.41f);
            Assert.Equal("Map", MapTests.LevelAfter(mHost, "back"));
            Assert.Contains("makeup 20", Look());

            // The second visit does nothing, yet the eyelash still counts, giving 10. The cheek
            // painting from the first visit no longer counts.
            Enter();
            Assert.Equal("Map", MapTests.LevelAfter(mHost, "back"));
            Assert.Contains("makeup 10", Look());
        }

        // Each paintable category paints its own mask, with a brush half its brush texture's width (rounded up),
        // the cheek's the whole width.
        [Fact]
        public void EachPaintableCategoryPaintsItsOwnMaskWithItsBrushSize()
        {
            Enter();
            mHost.Run("tap \"Category - lip_gloss\"", "wait 1");
            DragIconToFace("_lip_gloss_001", 0.5f, 0.25f);
            // These sizes pin the rule stated above: lip gloss 4, cheek 8, eyeshadow 5.
            Assert.Equal(4f, GameMakeupController.SharedController.MakeupKit.CurrentBrush.Size);
            mHost.Run("tap \"Category - cheek\"", "wait 1");
            DragIconToFace("_cheek_001", 0.22f, 0.41f);
            Assert.Equal(8f, GameMakeupController.SharedController.MakeupKit.CurrentBrush.Size);
            mHost.Run("tap \"Category - eyeshadow\"", "wait 1");
            DragIconToFace("_eyeshadow_001", 0.31f, 0.63f);
            Assert.Equal(5f, GameMakeupController.SharedController.MakeupKit.CurrentBrush.Size);

            // After splitting on spaces, index 2 is the total and indexes 8, 10 and 12 are the
            // lipstick, cheek and eyeshadow counts, each with a trailing comma to trim.
            string[] tCounts = Line("face paint:").Split(' ');
            int tLips = int.Parse(tCounts[8].TrimEnd(','));
            int tCheek = int.Parse(tCounts[10].TrimEnd(','));
            int tEyeshadow = int.Parse(tCounts[12].TrimEnd(','));
            Assert.True(tLips > 0 && tCheek > 0 && tEyeshadow > 0, Line("face paint:"));
            // The three mask counts add up to the total, so the changed pixels are accounted for
            // by these three masks alone.
            Assert.Equal(tLips + tCheek + tEyeshadow, int.Parse(tCounts[2]));
            AssertNoException();
        }
        #endregion
    }
}
