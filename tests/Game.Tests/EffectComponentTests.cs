/*
 * Checks the small effect components one by one, each on a fresh TestHost scripted with text
 * commands. "new" makes an object, "material" sets up its material, "add" attaches a component and
 * "set" fills its fields; "wait", "frame", "key" and "timescale" advance or drive the host.
 * Results are read back from the object's shared material, transform, animation or particle
 * system, or from whether the object still exists. Expected numbers follow from the configured
 * rates and durations, with tolerances or ranges where frame steps make the exact value uncertain.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EffectComponentTests
    {
        /// <summary>
        /// Finds the object by name afresh on each call and returns its renderer's shared material.
        /// </summary>
        private static Material MaterialOf(string pName)
        {
            return TestHost.Find(pName).renderer.sharedMaterial;
        }

        [Fact]
        public void ChangeUvScrollsRightAtWrapsOverTimeAndWraps()
        {
            TestHost tHost = new TestHost().Run("new Water", "material Water Unlit _MainTex", "add Water ChangeUV",
                "set Water ChangeUV mUVNumber 3", "set Water ChangeUV mUVTime 1.5", "set Water ChangeUV mDirection Right", "wait 0.2");
            // The expected 0.4 matches three wraps per 1.5 s, which is 2 units a second, times the
            // 0.2 s waited.
            Assert.Equal(0.4f, MaterialOf("Water").mainTextureOffset.x, 3);
            tHost.Run("wait 0.4");
            Assert.Equal(0.133f, MaterialOf("Water").mainTextureOffset.x, 3);
        }

        [Fact]
        public void ChangeUvPausesAfterItsWrapCountThenGoesOn()
        {
            TestHost tHost = new TestHost().Run("new Water", "material Water Unlit _MainTex", "add Water ChangeUV",
                "set Water ChangeUV mUVNumber 1", "set Water ChangeUV mUVTime 0.5", "set Water ChangeUV mUVPauseTime 1",
                "set Water ChangeUV mDirection Down", "wait 0.6");
            // With one wrap taking 0.5 s and a 1 s pause after it, the y offset is still 0 at 0.6
            // s and again at 1.1 s.
            Assert.Equal(0f, MaterialOf("Water").mainTextureOffset.y);
            tHost.Run("wait 0.5");
            Assert.Equal(0f, MaterialOf("Water").mainTextureOffset.y);
            tHost.Run("wait 0.7");
            // At 1.8 s the scroll has run about 0.3 s of its next 0.5 s pass; the wide range
            // allows for frame steps.
            Assert.InRange(MaterialOf("Water").mainTextureOffset.y, 0.3f, 0.7f);
        }

        [Fact]
        public void ChangeTexturesPutsTheNextTextureEachPeriodStartingAtIndexOne()
        {
            TestHost tHost = new TestHost().Run("new Sign", "material Sign Unlit _MainTex _Glow", "add Sign ChangeTextures",
                "set Sign ChangeTextures mTextures t0 t1 t2", "set Sign ChangeTextures mPauseTime 0.2",
                "set Sign ChangeTextures mDelayTime 0.3", "set Sign ChangeTextures mTextureName _Glow", "wait 0.1");
            // After the first 0.1 s no texture has been put on _Glow yet.
            Assert.Null(MaterialOf("Sign").GetTexture("_Glow"));
            string[] tSeen = new string[4];
            // Samples are taken 0.5 s apart, which is the pause of 0.2 plus the delay of 0.3. The
            // textures cycle from index 1 to the end and then back to index 0.
            for (int i = 0; i < 4; i++)
            {
                tHost.Run("wait 0.5");
                tSeen[i] = MaterialOf("Sign").GetTexture("_Glow").name;
            }
            Assert.Equal(new[] { "t1", "t2", "t0", "t1" }, tSeen);
        }

        [Fact]
        public void ChangeAniSpeedSetsTheDefaultClipSpeedAtStart()
        {
            new TestHost().Run("new Dancer", "clips Dancer idle:1 wave:2", "add Dancer ChangeAniSpeed",
                "set Dancer ChangeAniSpeed mSpeed 2.5", "frame");
            Animation tAnimation = TestHost.Find("Dancer").animation;
            // Only the first clip listed, idle, takes the speed; wave keeps its 1.
            Assert.Equal(2.5f, tAnimation["idle"].speed);
            Assert.Equal(1f, tAnimation["wave"].speed);
        }

        [Fact]
        public void ClickButtonShowsOnePopupAPressOfAHeldOrNotAndHidesAllAfterASecond()
        {
            TestHost tHost = new TestHost().Run("new Button", "new Sparks Button", "particles Sparks 2");
            foreach (string tName in new[] { "Perfect", "Cool", "Good", "Miss" })
            {
                tHost.Run("new " + tName, "clips " + tName + " Dance_UI_Cool_Effect:0.5", "active " + tName + " false");
            }
            // One press of A, followed by one frame, must show exactly one of the four score
            // pop-ups.
            tHost.Run("add Button ClickButton", "set Button ClickButton mScorePerfect Perfect", "set Button ClickButton mScoreCool Cool",
                "set Button ClickButton mScoreGood Good", "set Button ClickButton mScoreMiss Miss", "frame", "key A", "frame");
            GameObject tShown = Assert.Single(new[] { "Perfect", "Cool", "Good", "Miss" }.Select(TestHost.Find), o => o.activeSelf);
            Assert.True(tShown.animation.IsPlaying("Dance_UI_Cool_Effect"));
            Assert.True(TestHost.Find("Sparks").particleSystem.isPlaying);
            // Held half a second, the key gives no other pop-up; all are hidden a second after the press.
            tHost.Run("wait 0.5", "keyup A", "wait 0.4");
            // At 0.9 s after the press the pop-up is still up; at 1.1 s every pop-up is hidden.
            Assert.True(tShown.activeSelf);
            tHost.Run("wait 0.2");
            Assert.All(new[] { "Perfect", "Cool", "Good", "Miss" }, n => Assert.False(TestHost.Find(n).activeSelf));
            // The next press keeps its pop-up for its own second.
            tHost.Run("key A", "frame", "keyup A", "wait 0.2");
            Assert.Single(new[] { "Perfect", "Cool", "Good", "Miss" }.Select(TestHost.Find), o => o.activeSelf);
        }

        [Fact]
        public void EffectsRemoveThemselvesAfterTheirLifetimeInScaledTime()
        {
            // Sparkle lives 0.5 s and Sign lives 0.8 s, so at 0.4 s both remain.
            TestHost tHost = new TestHost().Run("new Sparkle", "add Sparkle Face_Effect_Manager", "set Sparkle Face_Effect_Manager LifeTime 0.5",
                "new Sign", "add Sign PimpleUiSignAutoDestory", "set Sign PimpleUiSignAutoDestory continueTime 0.8", "wait 0.4");
            Assert.NotNull(TestHost.Find("Sparkle"));
            // Two real seconds at time scale 0 remove neither object, so both lifetimes count
            // scaled time.
            tHost.Run("timescale 0", "wait 2");
            Assert.NotNull(TestHost.Find("Sparkle"));
            Assert.NotNull(TestHost.Find("Sign"));
            // Back at scale 1, 0.6 s of scaled time has passed in all. That is past Sparkle's 0.5
            // s but short of Sign's 0.8 s, and 0.3 s more takes Sign past its 0.8 s.
            tHost.Run("timescale 1", "wait 0.2");
            Assert.Null(TestHost.Find("Sparkle"));
            Assert.NotNull(TestHost.Find("Sign"));
            tHost.Run("wait 0.3");
            Assert.Null(TestHost.Find("Sign"));
        }

        [Fact]
        public void WindScrollsLeftAndWrapsBelowZero()
        {
            TestHost tHost = new TestHost().Run("new Wind", "material Wind Unlit _MainTex", "add Wind GameRaceWindUvEffect",
                "set Wind GameRaceWindUvEffect mUvChangeSpeed 1.5", "frame");
            // The offset starts at 1 and falls by the speed each second: 1 − 1.5 × 0.2 = 0.7.
            Assert.Equal(1f, MaterialOf("Wind").mainTextureOffset.x);
            tHost.Run("wait 0.2");
            Assert.Equal(0.7f, MaterialOf("Wind").mainTextureOffset.x, 3);
        }

        [Fact]
        public void SpeedLineEasesToTheChosenColourWhileOnAndToTheHideColourWhileOff()
        {
            // Line uses _TintColor with two stored colours and a clear hide colour. Plain uses
            // _Color with one colour, so both colour property names are covered.
            TestHost tHost = new TestHost().Run("new Line", "material Line Additive _MainTex _TintColor", "add Line GameRaceSpeedLineController",
                "set Line GameRaceSpeedLineController mStoredColrs 1,0,0,1 0,0,1,1", "set Line GameRaceSpeedLineController mSpeedLineHideColor 0,0,0,0",
                "set Line GameRaceSpeedLineController mIsUvShouldChange true",
                "new Plain", "material Plain Diffuse _MainTex _Color", "add Plain GameRaceSpeedLineController",
                "set Plain GameRaceSpeedLineController mStoredColrs 1,0,0,1", "set Plain GameRaceSpeedLineController mIsUvShouldChange true", "wait 1");
            Color tShown = MaterialOf("Line").GetColor("_TintColor");
            // After 1 s with UV change on, the tint has eased close to the first colour, red.
            Assert.True(tShown.r > 0.95f && tShown.b < 0.05f);
            // A material with the engine's usual colour name takes the colour as well.
            Assert.True(MaterialOf("Plain").GetColor("_Color").r > 0.95f);
            // Switching to colour 1 restarts the tint at alpha 0 at once, before any frame runs.
            TestHost.Find("Line").GetComponent<GameRaceSpeedLineController>().SetCurUseColor(1);
            Assert.Equal(0f, MaterialOf("Line").GetColor("_TintColor").a);
            tHost.Run("wait 1");
            // Another second eases the tint to blue.
            Assert.True(MaterialOf("Line").GetColor("_TintColor").b > 0.95f);
            // With UV change off, 3 s bring the tint near the hide colour's zero alpha and leave
            // the x offset under 0.1.
            tHost.Run("set Line GameRaceSpeedLineController mIsUvShouldChange false", "wait 3");
            Assert.True(MaterialOf("Line").GetColor("_TintColor").a < 0.05f);
            Assert.True(MaterialOf("Line").mainTextureOffset.x < 0.1f);
        }

        [Fact]
        public void PropEffectFadesColourScaleAndRotationOverTheirDurations()
        {
            // Prop turns on colour, scale and rotation changes on _MainColor, while Gem turns on
            // only the colour change, on _Color.
            TestHost tHost = new TestHost().Run("new Prop", "material Prop Unlit _MainColor", "add Prop GameGetPropEffectController",
                "set Prop GameGetPropEffectController ColorChangeFunction true", "set Prop GameGetPropEffectController ScaleChangeFunction true",
                "set Prop GameGetPropEffectController EularChangeFunction true", "set Prop GameGetPropEffectController fromColor 0,0,0,1",
                "set Prop GameGetPropEffectController toColor 1,1,1,1", "set Prop GameGetPropEffectController toScale 2,2,2",
                "set Prop GameGetPropEffectController toEurlarAngle 0,90,0", "set Prop GameGetPropEffectController ScaleChangeDuration 0.5",
                "new Gem", "material Gem Diffuse _Color", "add Gem GameGetPropEffectController", "set Gem GameGetPropEffectController ColorChangeFunction true",
                "set Gem GameGetPropEffectController fromColor 0,0,0,1", "set Gem GameGetPropEffectController toColor 1,1,1,1",
                "frame", "call Prop PlayEffct", "call Gem PlayEffct", "wait 0.25");
            // At 0.25 s, half of the 0.5 s scale duration, the scale is near 1.5, midway from the
            // default 1 to 2. The rotation, given no duration here, is only checked to be under
            // way.
            Transform tProp = TestHost.Find("Prop").transform;
            Assert.InRange(tProp.localScale.x, 1.4f, 1.6f);
            Assert.InRange(tProp.localEulerAngles.y, 15f, 30f);
            tHost.Run("wait 1");
            // After 1.25 s every change has reached its target.
            Assert.Equal(2f, tProp.localScale.x, 3);
            Assert.Equal(90f, tProp.localEulerAngles.y, 1);
            Assert.Equal(1f, MaterialOf("Prop").GetColor("_MainColor").r, 3);
            Assert.Equal(1f, MaterialOf("Gem").GetColor("_Color").r, 3);
        }

        [Fact]
        public void PropEffectCyclesColoursInLoopAndReversesInPingPong()
        {
            // Loop steps through three colours, black, red and blue, with 1 s for each of the two
            // steps. Ping eases from black to white over 1 s and back again, and its
            // mColorDuration is set empty.
            TestHost tHost = new TestHost().Run("new Loop", "material Loop Unlit _TintColor", "add Loop GameGetPropEffectController",
                "set Loop GameGetPropEffectController ColorAutoChange true", "set Loop GameGetPropEffectController changeWrapMode Loop",
                "set Loop GameGetPropEffectController mColorDuration 1 1", "set Loop GameGetPropEffectController mColor 0,0,0,1 1,0,0,1 0,0,1,1",
                "new Ping", "material Ping Unlit _TintColor", "add Ping GameGetPropEffectController",
                "set Ping GameGetPropEffectController ColorAutoChange true", "set Ping GameGetPropEffectController changeWrapMode PingPong",
                "set Ping GameGetPropEffectController fromColor 0,0,0,1", "set Ping GameGetPropEffectController toColor 1,1,1,1",
                "set Ping GameGetPropEffectController ColorChangeDuration 1", "set Ping GameGetPropEffectController mColorDuration",
                "wait 0.5");
            // At 0.5 s both are halfway to red or to white, so r is about 0.5.
            Assert.InRange(MaterialOf("Loop").GetColor("_TintColor").r, 0.4f, 0.6f);
            Assert.InRange(MaterialOf("Ping").GetColor("_TintColor").r, 0.4f, 0.6f);
            tHost.Run("wait 1.25");
            // At 1.75 s Loop is three quarters of the way from red to blue, so r is about 0.25.
            // Ping turned back at 1 s and is now at 1 − 0.75 = 0.25.
            Color tSecond = MaterialOf("Loop").GetColor("_TintColor");
            Assert.True(tSecond.b > 0.6f && tSecond.r < 0.4f);
            Assert.InRange(MaterialOf("Ping").GetColor("_TintColor").r, 0.15f, 0.35f);
            tHost.Run("wait 0.75");
            // At 2.5 s Loop has restarted at black after its 2 s cycle and is halfway to red
            // again, with no blue left.
            Color tFirstAgain = MaterialOf("Loop").GetColor("_TintColor");
            Assert.True(tFirstAgain.r > 0.4f && tFirstAgain.r < 0.6f && tFirstAgain.b == 0f);
        }
    }
}
