/*
 * Checks spa parts directly, without a scene. It covers item rows from SpaPropManager's category
 * table and how they set up a TallenorMakeupPaintKit, the MarksResult tally of worked marks, and
 * RingProgressBar in its time and count modes. The constructor and Dispose both reset PlayerLoop,
 * so objects and timers from one test do not run into the next. The ring tests advance time only
 * through Run, which steps PlayerLoop in 0.1 s frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TallenorCommon.MakeupSalon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The rules under the spa steps that the scene's parts hold: an item's paint settings, the marks
    /// a step must work, and the steam and perfume ring.
    /// </summary>
    public class SpaPartsTests : IDisposable
    {
        /// <summary>
        /// Pure colours used as dirt and as pattern, so the face's centre pixel shows which layer
        /// is on top.
        /// </summary>
        private static readonly Color sRed = new Color(1f, 0f, 0f, 1f);
        private static readonly Color sGreen = new Color(0f, 1f, 0f, 1f);
        private static readonly Color sBlue = new Color(0f, 0f, 1f, 1f);
        /// <summary>
        /// Category rows built fresh for each test; Category and Item use Single, so a missing or
        /// duplicated name throws.
        /// </summary>
        private readonly List<SpaCategoryPropModel> mTable;

        public SpaPartsTests()
        {
            PlayerLoop.Reset();
            mTable = new SpaPropManager().SpaCategoryPropModels();
        }

        public void Dispose()
        {
            PlayerLoop.Reset();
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

        /// <summary>
        /// Builds a ring on a new GameObject, sets its count mode and hooks the finish callback
        /// through RingProgressBarFinlshed.
        /// </summary>
        private static RingProgressBar Ring(RingProgressBar.CountType pType, Action pFinished)
        {
            RingProgressBar tRing = new GameObject("RingProgressBar").AddComponent<RingProgressBar>();
            tRing.mType = pType;
            tRing.RingProgressBarFinlshed += pFinished;
            return tRing;
        }

        /// <summary>
        /// The 0.001 slack keeps float drift from adding a frame, so Run(1f) takes ten steps and
        /// Run(0.1f) takes one.
        /// </summary>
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
        public void AnItemSetsTheKitToPaintOrEraseItsLayerWithItsBrushMaskAndPattern()
        {
            // Mid-grey skin on an 8x8 face texture. tCentre reads index 4*8+4 = 36, the pixel at
            // (4,4) where strokes at (0.5, 0.5) land.
            Color tSkin = new Color(0.5f, 0.5f, 0.5f, 1f);
            // Textures registered under the paths the items load, so InitPaintKit finds its brush
            // and pattern.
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
            // Paints one solid colour straight into a layer in paint mode, with a size-16 brush
            // and the pattern filling the canvas area, to act as dirt.
            Action<int, Color> tDirt = (pLayer, pColor) =>
            {
                tKit.IsEraseMode = false;
                tKit.SetCurrentCanvasLayer(pLayer);
                tKit.CurrentBrush = new TallenorMakeupBrush(null) { Size = 16f };
                tKit.CurrentPaintMask = null;
                tKit.CurrentPattern = new TallenorMakeupPattern(Solid(pColor), TallenorMakeupPattern.FillMode.CanvasArea);
                tKit.Paint(new Vector2(0.5f, 0.5f));
            };
            // Lets the named item configure the shared kit, checks that the item kept that same
            // kit, then dabs once at the centre with the same brush size.
            Action<string> tStroke = pName =>
            {
                SpaItemPropModel tItem = Item(pName);
                tItem.InitPaintKitDates();
                tItem.InitPaintKit(tKit);
                Assert.Same(tKit, tItem.PaintKit);
                tItem.PaintKit.CurrentBrush.Size = 16f;
                tItem.PaintKit.Paint(new Vector2(0.5f, 0.5f));
            };

            // Blue dirt on the pouch category's layer; the pouch item erases it back to the skin.
            tDirt(Category("pouch").layer, sBlue);
            tStroke("spa_01_pouch_01");
            Assert.Equal(tSkin, tCentre());

            // Green goes on the pimple layer and blue on layer 103. After pimple_01 the blue still
            // shows; only after pimple_02 does the centre return to skin, so together the two
            // items clear both layers.
            tDirt(Category("pimple").layer, sGreen);
            tDirt(103, sBlue);
            tStroke("spa_01_pimple_01");
            Assert.Equal(sBlue, tCentre());
            tStroke("spa_01_pimple_02");
            Assert.Equal(tSkin, tCentre());

            // The cleanser item turns the kit back to paint mode and lays its red pattern at the
            // centre.
            tStroke("spa_01_cleanser_01");
            Assert.False(tKit.IsEraseMode);
            Assert.Equal(sRed, tCentre());

            // DestoryPaintKit clears the item's kit and its brush reference.
            Item("spa_01_cleanser_01").DestoryPaintKit();
            Assert.Null(Item("spa_01_cleanser_01").PaintKit);
            Assert.Null(Item("spa_01_cleanser_01").mTallenorMakeupBrush);
        }
        #endregion

        #region Marks
        [Fact]
        public void MarksCompleteOnlyWhenAllAreWorkedAndAResettingCheckStartsTheRoundAgain()
        {
            // Two marks with one worked: AllFinished(true) returns false and leaves the marks as
            // they were.
            MarksResult tMarks = new MarksResult(2);
            tMarks.SomeFinished(0);
            Assert.False(tMarks.AllFinished(true));
            Assert.Equal(new[] { true, false }, tMarks.marksResults);

            // With every mark worked, AllFinished(false) only reports. AllFinished(true) reports
            // and also clears all marks, so the next check starts a new round and returns false.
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
            // A ring whose status was never set to Work does not advance, even past its total
            // time.
            int tFinished = 0;
            RingProgressBar tRing = Ring(RingProgressBar.CountType.TimeCount, () => tFinished++);
            Assert.Equal(RingProgressBar.RingStatus.Stop, tRing.Status);
            Run(tRing.mTotalTime + 1f);
            Assert.Equal(0, tFinished);

            // Work for total minus one second, then stop for two: not finished. The 1.2 s of work
            // after the stop finishes it, and the further 2 s add no second call.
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
            // Count mode starts one spray short of mTotalNum and stays unfinished for a second.
            // Reaching and then passing mTotalNum gives exactly one call, though the status was
            // never set to Work and it ends at Stop.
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
