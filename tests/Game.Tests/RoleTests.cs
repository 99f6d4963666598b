/*
 * Drives the game through the host into the role scene from the map. It checks which of the four
 * roles shows as selected, how each is dressed, and what face the Confirm, Map and back exits
 * leave in GameData. EnterRole stores a face, taps the map's Role button and waits for the roles
 * to be built. Selected reads two markers per role, and RoleOnScreen cuts the dumped screen text
 * into one role's slice. The face stored in GameData.SharedData is the state the tests set before
 * entering and read after leaving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The role scene entered from the map's Role button, and the select-face button.
    public class RoleTests : SceneTest
    {
        /// <summary>
        /// Level name that LevelAfter must report after the Role button is tapped; EnterRole and
        /// the test that enters without it compare against it.
        /// </summary>
        private const string RoleLevel = "Tallenor's Home Scene";

        #region Helpers
        // Past the first run, with this face stored: the map's Role button, then the roles built.
        private void EnterRole(GameSelectFaceType pStoredFace)
        {
            // The callback passed to StartGame stores the face in GameData before the Role button
            // is tapped, so the role scene opens with that face already stored.
            mHost = MapTests.StartGame(false, () => GameData.SharedData.SelectedFaceType = pStoredFace);
            Assert.Equal(RoleLevel, MapTests.LevelAfter(mHost, "tap \"Button - Role\""));
            // Lets the roles finish being built before a test reads them;
            // AConfirmWhileTheRolesAreDressedStillDressesTheMainCharacter enters without this
            // wait.
            mHost.Run("wait 0.3");
        }

        // The roles shown selected, by their stand's texture and by their name's sprite, e.g. "2/2".
        private static string Selected()
        {
            // Indices 0 to 3 are the four roles. The left half lists roles whose stand texture is
            // role_stand_selected, the right half roles whose name sprite carries the _selected
            // suffix, so both markers must switch. With role 2 alone selected the result is "2/2";
            // with none it is "/".
            IEnumerable<int> tRoles = Enumerable.Range(0, 4);
            return string.Join(",", tRoles.Where(i => TestHost.Find("Role Content " + i + "/Stand").GetComponent<UITexture>().mainTexture.name == "role_stand_selected"))
                + "/" + string.Join(",", tRoles.Where(i => TestHost.Find("RoleName" + i).GetComponent<UISprite>().spriteName == "role_name" + i + "_selected"));
        }

        // The part of the screen that shows one role.
        private static string RoleOnScreen(string pScreen, int pRole)
        {
            // Starts at the role's "Role Content n" text and ends at the next role's header, or at
            // "game:" for role 3. Role 1's slice runs from "Role Content 1" up to "Role Content
            // 2". A missing marker gives IndexOf -1 and Substring throws.
            string tPart = pScreen.Substring(pScreen.IndexOf("Role Content " + pRole, StringComparison.Ordinal));
            return tPart.Substring(0, tPart.IndexOf(pRole < 3 ? "Role Content " + (pRole + 1) : "game:", StringComparison.Ordinal));
        }
        #endregion

        [Fact]
        public void FourDressedRolesTheTappedOneIsSelectedAndConfirmDressesTheMainCharacter()
        {
            // Default stores no face, so role 0 is the one shown selected on entry.
            EnterRole(GameSelectFaceType.Default);
            string tScreen = MapTests.Look(mHost);
            // Three expected fragments per role in role order: hair, skin colour, and eyebrow with
            // its three morph weights. Entry i belongs to role i / 3, so entries 6 to 8 are role
            // 2's set.
            string[] tPresets =
            {
                "hair hair_001", "skin RGBA(1, 0.867, 0.812, 0)", "eyebrow eyebrow_010 morph 0/0/0",
                "hair hair_002", "skin RGBA(0.635, 0.424, 0.259, 0)", "eyebrow eyebrow_002 morph 100/0/0",
                "hair hair_015", "skin RGBA(0.961, 0.78, 0.804, 0)", "eyebrow eyebrow_004 morph 0/100/0",
                "hair hair_004", "skin RGBA(0.984, 0.835, 0.812, 0)", "eyebrow eyebrow_003 morph 0/0/100"
            };
            for (int i = 0; i < 12; i++)
            {
                Assert.Contains(tPresets[i], RoleOnScreen(tScreen, i / 3));
            }
            Assert.Equal("0/0", Selected());

            // Tapping role 2 moves both markers to it and starts a pose on that role's character
            // clone.
            mHost.Run("tap \"Role Content 2\"", "wait 0.2");
            Assert.Equal("2/2", Selected());
            Assert.Contains("Role Character(Clone)  playing pose", RoleOnScreen(MapTests.Look(mHost), 2));

            // Confirm stores the tapped role as Face3 (index 2 plus one) and returns to the map.
            // There the main character wears role 2's hair, skin and eyebrow, plus the listed face
            // and swimwear.
            Assert.Equal("Map", MapTests.LevelAfter(mHost, "tap \"Button - Confirm\""));
            Assert.Equal(GameSelectFaceType.Face3, GameData.SharedData.SelectedFaceType);
            tScreen = MapTests.Look(mHost);
            foreach (string tWorn in new[] { "body body_001 skin RGBA(0.961, 0.78, 0.804, 0)", "face face_001 morph 0/100/0", "eyebrow eyebrow_004 morph 0/100/0", "swimwear swimwear_024", "hair hair_015" })
            {
                Assert.Contains(tWorn, tScreen);
            }
            // Any logged line starting with Exception fails the test even when every screen check
            // passed.
            Assert.DoesNotContain(mLog, l => l.StartsWith("Exception"));
        }

        [Fact]
        public void SelectFaceButtonSwapsItsBackgroundTexture()
        {
            // A bare object built by commands: a UITexture as background and a SelectFaceButton
            // pointing at it, with one texture per state. Selected true must show face_bg_selected
            // after one frame.
            TestHost tHost = new TestHost().Run("new Face", "add Face UITexture", "add Face SelectFaceButton",
                "set Face SelectFaceButton bgUiTexture Face", "set Face SelectFaceButton unSelectBgTexture face_bg",
                "set Face SelectFaceButton selectBgTexture face_bg_selected", "set Face SelectFaceButton Selected true", "frame");
            Assert.Contains("Face  texture face_bg_selected", MapTests.Look(tHost));
            tHost.Run("set Face SelectFaceButton Selected false", "frame");
            // Carriage returns are dropped and a newline is required after face_bg, so
            // face_bg_selected cannot also match.
            Assert.Contains("Face  texture face_bg\n", MapTests.Look(tHost).Replace("\r", ""));
        }

        [Fact]
        public void TheSelectionIsExclusiveAndATapBesideTheRolesKeepsIt()
        {
            // Face4 stored means role 3 is shown selected on entry.
            EnterRole(GameSelectFaceType.Face4);
            Assert.Equal("3/3", Selected());
            foreach (int tRole in new[] { 0, 1, 2 })
            {
                mHost.Run("tap \"Role Content " + tRole + "\"");
                Assert.Equal(tRole + "/" + tRole, Selected());
            }
            // After role 2 was the last tapped, a tap on the background leaves role 2 selected.
            mHost.Run("tap Background", "wait 0.1");
            Assert.Equal("2/2", Selected());
            Assert.DoesNotContain(mLog, l => l.StartsWith("Exception"));
        }

        // Default means no face yet: Face1 is shown and the map button stores it; a stored face is kept by
        // the map button, and the back key never stores.
        [Theory]
        [InlineData(GameSelectFaceType.Default, "tap \"Button - Map\"", "0/0", GameSelectFaceType.Face1)]
        [InlineData(GameSelectFaceType.Face2, "tap \"Button - Map\"", "1/1", GameSelectFaceType.Face2)]
        [InlineData(GameSelectFaceType.Default, "back", "0/0", GameSelectFaceType.Default)]
        public void TheMapButtonStoresFace1OnlyWhenNoFaceIsStoredAndBackNeverStores(GameSelectFaceType pStored, string pLeave, string pShown, GameSelectFaceType pAfter)
        {
            EnterRole(pStored);
            Assert.Equal(pShown, Selected());
            // Role 3 is tapped but never confirmed, so the stored value shows what each exit
            // writes: the Map button keeps a stored face or stores Face1, and back stores nothing.
            mHost.Run("tap \"Role Content 3\"");
            Assert.Equal("Map", MapTests.LevelAfter(mHost, pLeave));
            Assert.Equal(pAfter, GameData.SharedData.SelectedFaceType);
        }

        // Confirm tapped as the scene opens, while the roles are still being dressed, dresses the main character.
        [Fact]
        public void AConfirmWhileTheRolesAreDressedStillDressesTheMainCharacter()
        {
            // No face is set and no wait follows the Role tap, so Confirm lands while the roles
            // are still being dressed.
            mHost = MapTests.StartGame(false);
            Assert.Equal(RoleLevel, MapTests.LevelAfter(mHost, "tap \"Button - Role\""));
            Assert.Equal("Map", MapTests.LevelAfter(mHost, "tap \"Button - Confirm\""));
            Assert.Equal(GameSelectFaceType.Face1, GameData.SharedData.SelectedFaceType);
            Assert.Contains("hair hair_001", MapTests.Look(mHost));
        }

        [Fact]
        public void OneLeaveSequenceAtATimeConfirmWaitsForTheFaceAndTheMapButtonWaitsWithIt()
        {
            EnterRole(GameSelectFaceType.Face2);
            // With the shared face controller disabled, the Confirm exit is held. The later Map
            // tap must not start a second exit, so the level stays the role scene though Face3 is
            // already stored.
            GameFaceController.SharedController.enabled = false;
            mHost.Run("tap \"Role Content 2\"", "tap \"Button - Confirm\"", "wait 0.3",
                "tap \"Button - Map\"", "wait 0.3");
            Assert.Equal(RoleLevel, Application.loadedLevelName);
            Assert.Equal(GameSelectFaceType.Face3, GameData.SharedData.SelectedFaceType);

            // Re-enabling the controller lets the held exit finish; LevelAfter with no command
            // waits for the map, which then shows role 2's hair.
            GameFaceController.SharedController.enabled = true;
            Assert.Equal("Map", MapTests.LevelAfter(mHost));
            Assert.Contains("hair hair_015", MapTests.Look(mHost));
        }
    }
}
