/*
 * Drives a TestHost started at the start level and checks the main character's dress through the
 * shared dress and face controllers. It reads what is worn either from the host's "look" output or
 * from the dress data behind each skinned renderer. Each test gets a fresh host from the
 * constructor, advances it by frames or "wait" commands, and asserts on controller flags, worn
 * item names, animation and audio. The face tests set GameData's selected face, raise the face
 * controller's UpDate status, and then expect that status back at None.
 */
using System.Linq;
using System.Reflection;
using GameHost;
using TallenorCommon.DressOrganization;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The main character's dress: as the host starts the game, in its basic dress,
    // and in a face preset by the face controller's cycle through the dress controller.
    public class DressTests
    {
        /// <summary>
        /// One host per test, because xUnit builds a new class instance for each test, so no host
        /// is shared between tests.
        /// </summary>
        private readonly TestHost mHost;

        // The start level on a fresh GameData (as in a new process), one frame in.
        public DressTests()
        {
            mHost = new TestHost(Levels.StartLevel);
        }

        #region Helpers
        private static TallenorDressController Dress
        {
            get { return TallenorDressController.SharedController; }
        }

        private static GameFaceController Face
        {
            get { return GameFaceController.SharedController; }
        }

        // The "character dress" line of the host's look.
        private string LookDress()
        {
            // Emptying the output buffer first leaves only this look's screen in it, not the
            // output of earlier commands.
            mHost.Output.GetStringBuilder().Clear();
            mHost.Run("look");
            string tScreen = mHost.Output.ToString();
            // Falls back to the whole screen when no dress line is found, so a failing assertion
            // shows what look printed.
            return tScreen.Split('\n').FirstOrDefault(l => l.StartsWith("character dress: ")) ?? tScreen;
        }

        private static string Worn(Transform pCharacter, string pCategory)
        {
            // Maps each skinned renderer under the character to its dress item data, keeps the
            // item of the given category and returns its name. The result is null when no item of
            // that category is worn, and SingleOrDefault throws if two worn items share the
            // category.
            return pCharacter.GetComponentsInChildren<SkinnedMeshRenderer>().Select(r => Dress.GetDressStyleCategoryItemData(r.gameObject))
                .Where(d => d != null && d.StyleItemInfo.category == pCategory).Select(d => d.StyleItemInfo.name).SingleOrDefault();
        }

        private void Choose(GameSelectFaceType pFace)
        {
            GameData.SharedData.SelectedFaceType = pFace;
            // Setting UpDate is what makes the face controller act on the newly selected face on a
            // later frame.
            Face.ChangeFaceStatus = GameFaceController.PlayStatus.UpDate;
        }
        #endregion

        [Fact]
        public void TheStartDressesTheMainCharacterInItsBasicDressOnceItIsLoaded()
        {
            Transform tCharacter = TestHost.Find("CharacterRoot/Character").transform;
            mHost.Host.Frames(1);
            // One frame after the start, no face change is pending and neither the basic dress nor
            // the items to add are ready, so no body is worn yet.
            Assert.Equal(GameFaceController.PlayStatus.None, Face.ChangeFaceStatus);
            Assert.False(Dress.AllBasicDressPrepareIsReady);
            Assert.False(Dress.AllWillAddedStyleItemsIsReady);
            Assert.Null(Worn(tCharacter, "body"));

            // By 0.3 s both readiness flags are set, and look reports the basic items with a white
            // skin and zero morphs.
            mHost.Run("wait 0.3");
            Assert.True(Dress.AllBasicDressPrepareIsReady);
            Assert.True(Dress.AllWillAddedStyleItemsIsReady);
            Assert.Equal("character dress: body body_001 skin RGBA(1, 1, 1, 1), face face_001 morph 0/0/0, eyelash eyelash_001 morph 0/0/0, "
                + "eyecolor eyecolor_001 morph 0/0/0, eyebrow eyebrow_001 morph 0/0/0", LookDress().TrimEnd());
            Assert.True(tCharacter.animation.IsPlaying("breathe"));
        }

        [Fact]
        public void TheMainCharacterBreathesThenPosesWithItsVoice()
        {
            Transform tCharacter = TestHost.Find("CharacterRoot/Character").transform;
            mHost.Run("wait 2.4");
            // After 2.4 s the idle breathing has given way to one of these poses, with its voice
            // playing.
            Assert.Contains(new[] { "shang", "xia", "feiwen", "dazhaohu2", "dazhaohu", "bumanyi" }, p => tCharacter.animation.IsPlaying(p));
            Assert.True(tCharacter.audio.isPlaying);

            // Stopping the idle animation leaves neither animation nor audio running three seconds
            // later.
            Dress.StopCharacterIdleAnimation(true);
            mHost.Run("wait 3");
            Assert.False(tCharacter.animation.isPlaying);
            Assert.False(tCharacter.audio.isPlaying);
        }

        [Fact]
        public void TheFaceControllerAppliesAPresetOnce()
        {
            mHost.Run("wait 0.3");
            // Kept before the change so the test can see the old eyebrow replaced; Unity's == null
            // is true for a destroyed object.
            GameObject tOldEyebrow = Dress.mDressedSytleItemLinkedRenderers["eyebrow_001"].gameObject;
            Choose(GameSelectFaceType.Face2);
            mHost.Run("wait 0.3");
            string tDress = LookDress();
            Assert.Contains("body body_001 skin RGBA(0.635, 0.424, 0.259, 0)", tDress);
            Assert.Contains("face face_001 morph 100/0/0", tDress);
            Assert.Contains("eyecolor eyecolor_007 morph 100/0/0", tDress);
            Assert.Contains("eyebrow eyebrow_002 morph 100/0/0", tDress);
            Assert.Contains("hair hair_002", tDress);
            Assert.True(tOldEyebrow == null);

            // Tinting the body red and then choosing the same preset again checks that the preset
            // isn't applied twice: one frame later the status is None and the red is kept.
            SkinnedMeshRenderer tBody = Dress.mDressedSytleItemLinkedRenderers["body_001"];
            Color tRed = new Color(1f, 0f, 0f, 1f);
            tBody.material.color = tRed;
            Choose(GameSelectFaceType.Face2);
            mHost.Host.Frames(1);
            Assert.Equal(GameFaceController.PlayStatus.None, Face.ChangeFaceStatus);
            Assert.Equal(tRed, tBody.material.color);
        }

        [Fact]
        public void ARivalIsDressedAtRandomFromFreePacks()
        {
            mHost.Run("wait 0.3");
            GameObject tRival = Host.NewObject("stooge 1", null);
            Host.NewObject("doll", "stooge 1");

            Dress.SetDressCharacter(tRival.transform, GameData.SharedData.CharacterRootBoneName);
            Dress.PrepareRandomStyleItems(false);
            // Waits at most 30 frames for the random items to be ready, then asserts that they
            // are.
            for (int i = 0; i < 30 && !Dress.AllWillAddedStyleItemsIsReady; i++)
            {
                mHost.Host.Frames(1);
            }
            Assert.True(Dress.AllWillAddedStyleItemsIsReady);
            Dress.UpdateStyleItems(false, true, true);

            // Every listed category must be worn, and the model pack of its item must be unlocked.
            foreach (string tCategory in new[] { "body", "face", "eyelash", "eyecolor", "eyebrow", "hair", "swimwear", "shoes", "earrings" })
            {
                TallenorDressStyleItemInfo tItem = TallenorDressAssetManager.SharedManager.GetStyleCategoryItemData(Worn(tRival.transform, tCategory)).StyleItemInfo;
                Assert.False(TallenorDressAssetManager.SharedManager.DressModelPackIsLocked(tItem.modelPack));
            }
        }
    }
}
