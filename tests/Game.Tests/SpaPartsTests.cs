using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TallenorCommon.MakeupSalon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The rules under the spa steps (job F27) that the scene's parts hold: the item table, the marks
    /// a step must work, and the steam and perfume ring.
    /// </summary>
    public class SpaPartsTests : IDisposable
    {
        private static readonly Color sRed = new Color(1f, 0f, 0f, 1f);
        private static readonly Color sGreen = new Color(0f, 1f, 0f, 1f);
        private static readonly Color sBlue = new Color(0f, 0f, 1f, 1f);
        private static readonly FieldInfo sGameDataInstance = typeof(GameData).GetField("mSharedInstance", BindingFlags.NonPublic | BindingFlags.Static);
        private readonly string mPrefsFolder = Path.Combine(Path.GetTempPath(), "SpaPartsTests_" + Guid.NewGuid().ToString("N"));
        private readonly List<SpaCategoryPropModel> mTable;

        public SpaPartsTests()
        {
            PlayerLoop.Reset();
            mTable = new SpaPropManager().SpaCategoryPropModels();
        }

        public void Dispose()
        {
            PlayerLoop.Reset();
            sGameDataInstance.SetValue(null, null);
            if (Directory.Exists(mPrefsFolder))
            {
                Directory.Delete(mPrefsFolder, true);
            }
        }

        #region Helpers
        private SpaCategoryPropModel Category(string pCategory)
        {
            return mTable.Single(c => c.category == pCategory);
        }

        private SpaItemPropModel Item(string pName)
        {
            return mTable.SelectMany(c => c.Items).Single(i => i.name == pName);
        }

        private static Texture2D Solid(Color pColor, int pSize = 4)
        {
            Texture2D tTexture = new Texture2D(pSize, pSize);
            tTexture.SetPixels(Enumerable.Repeat(pColor, pSize * pSize).ToArray());
            return tTexture;
        }

        private GameData BootGameData()
        {
            Environment.SetEnvironmentVariable("GAME_PREFS_DIR", mPrefsFolder);
            sGameDataInstance.SetValue(null, null);
            PlayerPrefs.Reload();
            GameData.SharedData.Init();
            return GameData.SharedData;
        }

        private static RingProgressBar Ring(RingProgressBar.CountType pType, Action pFinished)
        {
            RingProgressBar tRing = new GameObject("RingProgressBar").AddComponent<RingProgressBar>();
            tRing.mType = pType;
            tRing.RingProgressBarFinlshed += pFinished;
            return tRing;
        }

        private static void Run(float pSeconds)
        {
            for (float t = 0f; t < pSeconds - 0.001f; t += 0.1f)
            {
                PlayerLoop.Step(0.1f);
            }
        }
        #endregion

        #region Item table
        [Fact]
        public void TheTableHoldsEveryGameDataSpaStepInOrderEachOnItsOwnLayerWithItsItems()
        {
            string[] tSteps = BootGameData().DressUISubCategoryInfos(GameDressMainCategory.Spa).Values.ToArray();
            Assert.Equal(tSteps, mTable.Select(c => c.category));
            Assert.Equal(mTable.Count, mTable.Select(c => c.layer).Distinct().Count());
            Assert.All(mTable, c => Assert.NotEmpty(c.Items));
            Assert.All(mTable, c => Assert.All(c.Items, i => Assert.Same(c, i.mSpaCategoryPropModel)));
            Assert.All(mTable.SelectMany(c => c.Items), i => Assert.False(string.IsNullOrEmpty(i.textureUI) || string.IsNullOrEmpty(i.textureProp)));
            Assert.Equal(mTable.SelectMany(c => c.Items).Count(), mTable.SelectMany(c => c.Items).Select(i => i.name).Distinct().Count());
        }

        [Fact]
        public void TheDirtTheSceneErasesLiesOnItsLayersAndTheItemsAreTheOnesTheStepsTest()
        {
            // The scene's fixed clean-ups: dust 7, scar 3, nose strip 2, wrinkle 4; pimple marks go on 103 above the pimples.
            Assert.Equal(new[] { "Spa/cleanser_002", "Spa/mask_004", "Spa/nosestrip_001", "Spa/steam_001" },
                new[] { "cleanser", "mask", "nosestrip", "steam" }.Select(c => Category(c).initPaint));
            Assert.Equal(new[] { 7, 3, 2, 4 }, new[] { "cleanser", "mask", "nosestrip", "steam" }.Select(c => Category(c).layer));
            Assert.Equal("Spa/pimple_001", Category("pimple").initPaint);
            Assert.True(Category("pimple").layer < 103);

            Assert.Equal(new[] { "spa_01_pimple_01", "spa_01_pimple_02" }, Category("pimple").Items.Select(i => i.name));
            Assert.Equal(new[] { "spa_01_corneum_01", "spa_01_corneum_02", "spa_01_corneum_03" }, Category("nosestrip").Items.Select(i => i.name));
            Assert.Same(Category("mask"), Item("spa_01_mask_04").mSpaCategoryPropModel);
            Assert.Equal("summer_spa_gj_huagua", Item("spa_01_mask_04").textureUI);

            // Only add and delete items paint while dragged; select items drive the cucumber and the ring.
            Assert.Equal(new[] { "spa_01_mask_04", "spa_01_steam_01", "spa_01_perfume_01" },
                mTable.SelectMany(c => c.Items).Where(i => i.operateMode == OperateMode.select).Select(i => i.name));
            Assert.All(new[] { "cleanser", "mask", "pimple", "pouch", "concealer" }.SelectMany(c => Category(c).Items).Where(i => i.name != "spa_01_mask_04"),
                i => Assert.True(i.operateMode == OperateMode.add || i.operateMode == OperateMode.delete, i.name));
            Assert.All(Category("nosestrip").Items, i => Assert.Equal(OperateMode.update, i.operateMode));
        }

        [Fact]
        public void AnItemSetsTheKitToPaintOrEraseItsLayerWithItsBrushMaskAndPattern()
        {
            Color tSkin = new Color(0.5f, 0.5f, 0.5f, 1f);
            Resources.Register("brush/brush_a10", Solid(Color.white));
            Resources.Register("brush/brush", Solid(Color.white));
            Resources.Register("Spa/cleanser_001", Solid(Color.white));
            Resources.Register("Spa/spa_01_cleanser_01", Solid(sRed));
            GameObject tFace = new GameObject("character_face");
            Material tMaterial = new Material(new Shader("Face", "_MainTex"));
            tMaterial.mainTexture = Solid(tSkin, 8);
            tFace.AddComponent<SkinnedMeshRenderer>().sharedMaterial = tMaterial;
            TallenorMakeupPaintKit tKit = new TallenorMakeupPaintKit(tFace, null);
            Func<Color> tCentre = () => ((Texture2D)tFace.renderer.material.mainTexture).GetPixels()[4 * 8 + 4];
            Action<int, Color> tDirt = (pLayer, pColor) =>
            {
                tKit.IsEraseMode = false;
                tKit.SetCurrentCanvasLayer(pLayer);
                tKit.CurrentBrush = new TallenorMakeupBrush(null) { Size = 16f };
                tKit.CurrentPaintMask = null;
                tKit.CurrentPattern = new TallenorMakeupPattern(Solid(pColor), TallenorMakeupPattern.FillMode.CanvasArea);
                tKit.Paint(new Vector2(0.5f, 0.5f));
            };
            Action<string> tStroke = pName =>
            {
                SpaItemPropModel tItem = Item(pName);
                tItem.InitPaintKitDates();
                tItem.InitPaintKit(tKit);
                Assert.Same(tKit, tItem.PaintKit);
                tItem.PaintKit.CurrentBrush.Size = 16f;
                tItem.PaintKit.Paint(new Vector2(0.5f, 0.5f));
            };

            tDirt(Category("pouch").layer, sBlue);
            tStroke("spa_01_pouch_01");
            Assert.Equal(tSkin, tCentre());

            tDirt(Category("pimple").layer, sGreen);
            tDirt(103, sBlue);
            tStroke("spa_01_pimple_01");
            Assert.Equal(sBlue, tCentre());
            tStroke("spa_01_pimple_02");
            Assert.Equal(tSkin, tCentre());

            tStroke("spa_01_cleanser_01");
            Assert.False(tKit.IsEraseMode);
            Assert.Equal(sRed, tCentre());

            Item("spa_01_cleanser_01").DestoryPaintKit();
            Assert.Null(Item("spa_01_cleanser_01").PaintKit);
            Assert.Null(Item("spa_01_cleanser_01").mTallenorMakeupBrush);
        }
        #endregion

        #region Marks
        [Fact]
        public void MarksCompleteOnlyWhenAllAreWorkedAndAResettingCheckStartsTheRoundAgain()
        {
            MarksResult tMarks = new MarksResult(2);
            tMarks.SomeFinished(0);
            Assert.False(tMarks.AllFinished(true));
            Assert.Equal(new[] { true, false }, tMarks.marksResults);

            tMarks.SomeFinished(1);
            Assert.True(tMarks.AllFinished(false));
            Assert.True(tMarks.AllFinished(true));
            Assert.Equal(new[] { false, false }, tMarks.marksResults);
            Assert.False(tMarks.AllFinished(false));
        }
        #endregion

        #region Ring
        [Fact]
        public void InTimeModeTheRingFillsOnlyWhileWorkingAndFinishesOnce()
        {
            int tFinished = 0;
            RingProgressBar tRing = Ring(RingProgressBar.CountType.TimeCount, () => tFinished++);
            Assert.Equal(RingProgressBar.RingStatus.Stop, tRing.Status);
            Run(tRing.mTotalTime + 1f);
            Assert.Equal(0, tFinished);

            tRing.Status = RingProgressBar.RingStatus.Work;
            Run(tRing.mTotalTime - 1f);
            tRing.Status = RingProgressBar.RingStatus.Stop;
            Run(2f);
            Assert.Equal(0, tFinished);

            tRing.Status = RingProgressBar.RingStatus.Work;
            Run(1.2f);
            Run(2f);
            Assert.Equal(1, tFinished);
        }

        [Fact]
        public void InCountModeTheRingFinishesOnceAtItsSprayCountWhateverItsStatus()
        {
            int tFinished = 0;
            RingProgressBar tRing = Ring(RingProgressBar.CountType.NumCount, () => tFinished++);
            tRing.mStartNum = tRing.mTotalNum - 1;
            Run(1f);
            Assert.Equal(0, tFinished);

            tRing.mStartNum++;
            Run(0.1f);
            tRing.mStartNum++;
            Run(1f);
            Assert.Equal(1, tFinished);
            Assert.Equal(RingProgressBar.RingStatus.Stop, tRing.Status);
        }
        #endregion
    }
}
