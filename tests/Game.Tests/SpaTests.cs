using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using GameHost;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The spa from the map's Spa button. It is locked until bought; the tests reach its steps through a
    // purchase of their own (the billing stand-in pays only then) and work them with the tray items and the nozzle.
    public class SpaTests : SceneTest
    {
        // The skin of the face's texture (the host's), under the dirt.
        private static readonly Color sSkin = new Color(1f, 0.85f, 0.75f, 1f);
        private Vector2 mFinger;

        #region Helpers
        // The game past its first run, in the spa from the map, bought through the lock's mini store.
        private void EnterBoughtSpa()
        {
            mHost = MapTests.StartGame(false);
            Assert.Equal("Spa Scene", MapTests.LevelAfter(mHost, "tap \"Button - Spa\""));
            mHost.Run("wait 0.5");
            BillingStandIn.NextPurchasePaid = true;
            mHost.Run("tap \"Button - Buy\"", "wait 1");
        }

        private static GameSpaSceneManager Spa
        {
            get { return UnityEngine.Object.FindObjectOfType<GameSpaSceneManager>(); }
        }

        private static string N(float pValue)
        {
            return pValue.ToString("0.###", CultureInfo.InvariantCulture);
        }

        private string Screen()
        {
            return MapTests.Look(mHost);
        }

        private int Count(string pText)
        {
            return Regex.Matches(Screen(), Regex.Escape(pText)).Count;
        }

        private void AssertSelected(string pStep)
        {
            Assert.Contains("Category - " + pStep + "  sprite selected", Screen());
        }

        // The doll's face: its collider's box, whose front the face's texture is mapped over.
        private static Vector3 FacePoint(float pU, float pV)
        {
            MeshCollider tFace = TestHost.Find("stooge/character_face").GetComponent<MeshCollider>();
            Bounds tBox = tFace.sharedMesh.bounds;
            return tFace.transform.TransformPoint(new Vector3(tBox.min.x + pU * tBox.size.x, tBox.min.y + pV * tBox.size.y, tBox.min.z));
        }

        private static Vector2 FaceScreen(float pU, float pV)
        {
            return Camera.main.WorldToScreenPoint(FacePoint(pU, pV));
        }

        private static Color FacePixel(string pTexture, float pU, float pV)
        {
            Texture2D tTexture = (Texture2D)TestHost.Find("stooge/character_face").renderer.material.GetTexture(pTexture);
            return tTexture.GetPixels()[(int)(pV * tTexture.height) * tTexture.width + (int)(pU * tTexture.width)];
        }

        private void Press(string pName)
        {
            mFinger = Touches.ScreenPositionOf(TestHost.Find(pName));
            mHost.Run("press \"" + pName + "\"", "wait 0.4");
        }

        private void MoveBy(Vector2 pMove)
        {
            mFinger += pMove;
            mHost.Run("move " + N(pMove.x) + " " + N(pMove.y));
        }

        private void MoveTo(Vector2 pPosition)
        {
            MoveBy(pPosition - mFinger);
        }

        // A held tray item over the face: where its prop works lies off the finger (the prop is drawn above it).
        private Vector2 PropOffset(string pItem)
        {
            MoveTo(FaceScreen(0.5f, 0.1f));
            return Touches.ScreenPositionOf(TestHost.Find(pItem + "/Prop/Point")) - mFinger;
        }

        // The tray item takes its prop over each of the marks, then is let go.
        private void Stroke(string pItem, float[,] pMarks, float pOffsetU = 0f)
        {
            Press(pItem);
            Vector2 tOffset = PropOffset(pItem);
            for (int i = 0; i < pMarks.GetLength(0); i++)
            {
                MoveTo(FaceScreen(pMarks[i, 0] + pOffsetU, pMarks[i, 1]) - tOffset);
            }
            mHost.Run("release", "wait 1");
        }

        // The nozzle sprays toward the doll's look-at point, so it is held on the line from that point through
        // each of the marks (from, to) on the face's front; it follows the finger on the screen.
        private void Rinse(float[,] pMarks, int pFrom = 0, int pTo = 5)
        {
            Press("nozzle_001(Clone)");
            MoveBy(new Vector2(0f, 15f));
            Transform tNozzle = TestHost.Find("nozzle_001(Clone)").transform;
            Vector3 tTarget = TestHost.Find("nozzleLookAt").transform.position;
            for (int i = pFrom; i <= pTo; i++)
            {
                Vector3 tMark = FacePoint(pMarks[i, 0], pMarks[i, 1]);
                Vector3 tAim = tTarget + (tMark - tTarget) * ((tNozzle.position.z - tTarget.z) / (tMark.z - tTarget.z));
                MoveBy(Camera.main.WorldToScreenPoint(tAim) - Camera.main.WorldToScreenPoint(tNozzle.position));
                mHost.Run("frame");
            }
            mHost.Run("release", "wait 1");
        }
        #endregion

        [Fact]
        public void FromTheMapTheSpaLoadsLockedWithItsMiniStoreAndTheRefusedPurchaseKeepsItLocked()
        {
            mHost = MapTests.StartGame(false);
            Assert.Equal("Spa Scene", MapTests.LevelAfter(mHost, "tap \"Button - Spa\""));
            mHost.Run("wait 1");
            string tScreen = Screen();
            Assert.Contains("Mini Store(Clone)", tScreen);
            Assert.Contains("Label - Title  \"txt_store_product_title_03\"", tScreen);
            Assert.Contains("Spa locked", tScreen);
            AssertSelected("cleanser");

            // The lock holds the scene: the nozzle does not move.
            Vector3 tNozzle = TestHost.Find("nozzle_001(Clone)").transform.position;
            mHost.Run("drag nozzle_001(Clone) 100 0");
            Assert.Equal(tNozzle, TestHost.Find("nozzle_001(Clone)").transform.position);

            mHost.Run("tap \"Button - Buy\"", "wait 0.5");
            Assert.Contains(mLog, l => l == "billing: purchase of game.store.scenelimitation_spa refused (not paid)");
            Assert.Contains("Spa locked", Screen());
            Assert.NotNull(TestHost.Find("Mini Store(Clone)"));

            Assert.Equal("Map", MapTests.LevelAfter(mHost, "tap \"Button - Close\""));
            mHost.Run("wait 1");
            Assert.Contains("\"map_spa_locked\"", Screen());
            Assert.DoesNotContain(mLog, l => l.StartsWith("Exception"));
        }

        [Fact]
        public void BehindItsPurchaseTheEightStepsRunInOrderAndLeavingScoresThem()
        {
            EnterBoughtSpa();
            GameData tData = GameData.SharedData;
            Assert.Contains("Spa open", Screen());
            Assert.Null(TestHost.Find("Mini Store(Clone)"));
            // The doll is built with its dirt painted over the skin.
            Color tDirt = FacePixel("_MainTex", 0.02f, 0.02f);
            Assert.NotEqual(sSkin, tDirt);
            AssertSelected("cleanser");
            Assert.Equal(3, Count("Spa Item Cleanser(Clone)"));

            // Cleanser: smeared over its marks, it is done only once the nozzle has rinsed them.
            Stroke("Spa Item Cleanser(Clone)", tData.mRandMaskMarkPos);
            Assert.Equal(1f, FacePixel("_DetailTex1", tData.mRandMaskMarkPos[0, 0], tData.mRandMaskMarkPos[0, 1]).a);
            Assert.False(Spa.mOperationsResults["cleanser"]);
            Rinse(tData.mRandMaskMarkPos);
            Assert.True(Spa.mOperationsResults["cleanser"]);
            Assert.NotEqual(tDirt, FacePixel("_MainTex", 0.02f, 0.02f));
            AssertSelected("mask");
            Assert.Equal(3, Count("Spa Item Mask(Clone)"));

            // Mask: smeared, then a cucumber slice on each eye, then rinsed (the slices go with the water).
            Stroke("Spa Item Mask(Clone)", tData.mRandMaskMarkPos);
            foreach (float tEye in new[] { 0.65f, 0.35f })
            {
                Press("Spa Item Cuke(Clone)");
                MoveTo(FaceScreen(tEye, 0.6f));
                mHost.Run("release", "wait 0.5");
            }
            Assert.Equal(2, Count("summer_spa_dj_huagua_slice(Clone)"));
            Assert.Matches(@"Spa Item Cuke\(Clone\) .*sprite summer_spa_gj_huagua_panzi", Screen());
            Rinse(tData.mRandMaskMarkPos);
            Assert.Equal(0, Count("summer_spa_dj_huagua_slice(Clone)"));
            Assert.True(Spa.mOperationsResults["mask"]);
            AssertSelected("pimple");

            // Pimple: the needle pops each one and the cotton dabs each one.
            Stroke("Spa Item Pimple(Clone)", tData.mRandPimplePos);
            Assert.False(Spa.mOperationsResults["pimple"]);
            Stroke("Spa Item Cotton(Clone)", tData.mRandPimplePos);
            Assert.True(Spa.mOperationsResults["pimple"]);
            AssertSelected("nosestrip");

            // Nose strip: dropped on the face it sits on the nose until it is pulled off.
            Press("Spa Item NoseStrip(Clone)");
            MoveTo(FaceScreen(0.5f, 0.45f));
            mHost.Run("release", "wait 0.5");
            Assert.Contains("summer_spa_dj_corneum_01(Clone)", Screen());
            Assert.False(Spa.mOperationsResults["nosestrip"]);
            mHost.Run("drag summer_spa_dj_corneum_01(Clone) -100 0", "wait 1");
            Assert.True(Spa.mOperationsResults["nosestrip"]);
            AssertSelected("steam");

            // Steam: held over the face until its ring is full.
            Press("Spa Item Steam(Clone)");
            MoveTo(FaceScreen(0.5f, 0.5f));
            Assert.Contains("Ring Progress", Screen());
            mHost.Run("wait 3.2", "release", "wait 1");
            Assert.True(Spa.mOperationsResults["steam"]);
            AssertSelected("pouch");
            Assert.Contains("sign_yandai(Clone)", Screen());

            // Pouch and concealer: rubbed over their two marks.
            Stroke("Spa Item Pouch(Clone)", tData.mRandPouchMarkPos);
            Assert.True(Spa.mOperationsResults["pouch"]);
            AssertSelected("concealer");
            Assert.Contains("sign_queban(Clone)", Screen());
            Stroke("Spa Item Concealer(Clone)", tData.mRandconcealerMarkPos);
            Assert.True(Spa.mOperationsResults["concealer"]);
            AssertSelected("perfume");

            // Perfume: three sprays, each once the last has died away; the doll smells it.
            Press("Spa Item Perfume(Clone)");
            MoveTo(FaceScreen(0.5f, 1.3f));
            MoveBy(new Vector2(30f, 0f));
            mHost.Run("wait 0.6");
            MoveBy(new Vector2(30f, 0f));
            mHost.Run("wait 0.6");
            MoveBy(new Vector2(30f, 0f));
            Assert.Contains("stooge  playing face_perfume", Screen());
            mHost.Run("release", "wait 1");
            Assert.True(Spa.mOperationsResults["perfume"]);
            AssertSelected("perfume");
            Assert.Equal(sSkin, FacePixel("_MainTex", 0.02f, 0.02f));

            // Leaving stores 10 a finished step as the spa score and raises the spa message.
            Assert.Equal("Map", MapTests.LevelAfter(mHost, "tap \"Button - Map\""));
            Assert.Equal(80, GameScoreManager.SharedScore.SceneScore(GameSceneNames.SPA));
            mHost.Run("wait 1", "tap \"Button - Phone\"", "wait 0.5");
            Assert.Contains("Label - Message  \"msg_FromSpa\"", Screen());
            Assert.DoesNotContain(mLog, l => l.StartsWith("Exception"));
        }

        [Fact]
        public void AMarkIsWorkedOnlyWithinItsReachAndARinseCountsOnlyAfterTheSmear()
        {
            EnterBoughtSpa();
            GameData tData = GameData.SharedData;
            // The pimples, chosen out of turn: the needle pops one only within 6/512 of it.
            mHost.Run("tap \"Category - pimple\"", "wait 1");
            Press("Spa Item Pimple(Clone)");
            Vector2 tOffset = PropOffset("Spa Item Pimple(Clone)");
            MoveTo(FaceScreen(tData.mRandPimplePos[0, 0] + 9f / 512f, tData.mRandPimplePos[0, 1]) - tOffset);
            Assert.DoesNotContain("face_pain", Screen());
            MoveTo(FaceScreen(tData.mRandPimplePos[0, 0] + 3f / 512f, tData.mRandPimplePos[0, 1]) - tOffset);
            Assert.Contains("stooge  playing face_pain", Screen());
            mHost.Run("release", "wait 1");

            // The cleanser: a rinse before the smear does not count; after it, the rinsed marks add up over strokes.
            mHost.Run("tap \"Category - cleanser\"", "wait 1");
            Rinse(tData.mRandMaskMarkPos);
            Stroke("Spa Item Cleanser(Clone)", tData.mRandMaskMarkPos);
            Rinse(tData.mRandMaskMarkPos, 0, 2);
            Assert.False(Spa.mOperationsResults["cleanser"]);
            Rinse(tData.mRandMaskMarkPos, 3, 5);
            Assert.True(Spa.mOperationsResults["cleanser"]);
            Assert.DoesNotContain(mLog, l => l.StartsWith("Exception"));
        }

        [Fact]
        public void TheSteamRingFillsOnlyOverTheFaceAndAFinishedStepSelectsTheNextUnfinishedOneAndScoresTen()
        {
            EnterBoughtSpa();
            mHost.Run("tap \"Category - steam\"", "wait 1");
            // Three seconds beside the face and two over it: not full; let go, the ring starts over.
            Press("Spa Item Steam(Clone)");
            MoveTo(FaceScreen(-0.5f, 0.5f));
            mHost.Run("wait 3.2");
            MoveTo(FaceScreen(0.5f, 0.5f));
            mHost.Run("wait 2", "release", "wait 0.5");
            Assert.False(Spa.mOperationsResults["steam"]);
            Assert.DoesNotContain("Ring Progress", Screen());
            Press("Spa Item Steam(Clone)");
            MoveTo(FaceScreen(0.5f, 0.5f));
            mHost.Run("wait 2", "release", "wait 0.5");
            Assert.False(Spa.mOperationsResults["steam"]);

            Press("Spa Item Steam(Clone)");
            MoveTo(FaceScreen(0.5f, 0.5f));
            mHost.Run("wait 3.2", "release", "wait 1");
            Assert.True(Spa.mOperationsResults["steam"]);
            // The steps before it stay undone; the step after it comes next.
            Assert.Equal(new[] { "steam" }, Spa.mOperationsResults.Where(r => r.Value).Select(r => r.Key));
            AssertSelected("pouch");
            Assert.Contains("Spa Item Pouch(Clone)", Screen());

            // The nose strip, finished with the steam after it done already, passes over the steam to the pouch.
            mHost.Run("tap \"Category - nosestrip\"", "wait 1");
            Press("Spa Item NoseStrip(Clone)");
            MoveTo(FaceScreen(0.5f, 0.45f));
            mHost.Run("release", "wait 0.5", "drag summer_spa_dj_corneum_01(Clone) -100 0", "wait 1");
            Assert.True(Spa.mOperationsResults["nosestrip"]);
            AssertSelected("pouch");
            Assert.Contains("Spa Item Pouch(Clone)", Screen());

            // The back key leaves for the map with the two finished steps scored.
            Assert.Equal("Map", MapTests.LevelAfter(mHost, "back"));
            Assert.Equal(20, GameScoreManager.SharedScore.SceneScore(GameSceneNames.SPA));
            Assert.DoesNotContain(mLog, l => l.StartsWith("Exception"));
        }
    }
}
