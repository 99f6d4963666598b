/*
 * Exercises the paint kit and the makeup controller directly, without the host, on a 32x32 grey
 * face texture seen by a main camera. Kit assembles a brush, mask and pattern. Paint takes a point
 * in 0..1 canvas coordinates, and Count and Pixel read the painted texture back from the face's
 * renderer material. xUnit builds a fresh instance for each test, so every test starts from the
 * constructor's scene.
 */
using System;
using System.Linq;
using TallenorCommon.MakeupSalon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PaintTests
    {
        private static readonly Color sGrey = new Color(0.5f, 0.5f, 0.5f, 1f);
        private static readonly Color sRed = new Color(1f, 0f, 0f, 1f);
        private static readonly Color sBlue = new Color(0f, 0f, 1f, 1f);
        private readonly GameObject mFace;

        // A 32x32 grey face with a unit-box mesh collider, in front of a main camera at z = -10.
        public PaintTests()
        {
            // Resets the player loop before building this test's camera and face.
            PlayerLoop.Reset();
            GameObject tCamera = new GameObject("Camera");
            tCamera.tag = "MainCamera";
            tCamera.AddComponent<Camera>();
            tCamera.transform.position = new Vector3(0f, 0f, -10f);
            mFace = new GameObject("character_face");
            // The shader names "_MainTex", the property that the mainTexture assignment below
            // fills.
            Material tMaterial = new Material(new Shader("Face", "_MainTex"));
            tMaterial.mainTexture = Texture(32, 32, (x, y) => sGrey);
            mFace.AddComponent<SkinnedMeshRenderer>().sharedMaterial = tMaterial;
        }

        #region Helpers
        private static Texture2D Texture(int pWidth, int pHeight, Func<int, int, Color> pColor)
        {
            Texture2D tTexture = new Texture2D(pWidth, pHeight);
            for (int y = 0; y < pHeight; y++)
            {
                for (int x = 0; x < pWidth; x++)
                {
                    tTexture.SetPixel(x, y, pColor(x, y));
                }
            }
            return tTexture;
        }

        private Texture2D Canvas
        {
            // The renderer's material texture is the canvas that painting changes.
            get { return (Texture2D)mFace.renderer.material.mainTexture; }
        }

        private Color Pixel(int pX, int pY)
        {
            // Pixels are row-major from the bottom row: (x, y) is at y * width + x, so on the
            // 32-pixel canvas (12, 12) is index 396.
            return Canvas.GetPixels()[pY * Canvas.width + pX];
        }

        private int Count(Color pColor)
        {
            // Uses exact color equality, so a blended pixel counts as neither color. The tests
            // paint only fully opaque colors.
            return Canvas.GetPixels().Count(c => c == pColor);
        }

        private TallenorMakeupPaintKit Kit(Texture2D pBrush, Texture2D pMask, Texture2D pPattern, TallenorMakeupPattern.FillMode pMode)
        {
            TallenorMakeupPaintKit tKit = new TallenorMakeupPaintKit(mFace, null);
            tKit.CurrentBrush = new TallenorMakeupBrush(pBrush);
            tKit.CurrentPaintMask = new TallenorMakeupMask(pMask);
            tKit.CurrentPattern = new TallenorMakeupPattern(pPattern, pMode);
            return tKit;
        }

        private static Texture2D Solid(Color pColor)
        {
            // A 4x4 single-color texture, used as a uniform pattern or brush.
            return Texture(4, 4, (x, y) => pColor);
        }
        #endregion

        #region Mask and brush
        [Fact]
        public void TheBrushShapeIsItsAlphaScaledToTheSizeInCanvasPixels()
        {
            // Only texel (0, 0) is opaque. At size 8 each brush texel covers 4x4 canvas pixels, so
            // a stamp centred on (16, 16) spans 12..19, but only its 12..15 quarter paints: 16 red
            // pixels, with (12, 12) red and (16, 16) still grey.
            Texture2D tCorner = Texture(2, 2, (x, y) => new Color(1f, 1f, 1f, x == 0 && y == 0 ? 1f : 0f));
            // The mask is null, so the brush alone limits the paint.
            TallenorMakeupPaintKit tKit = Kit(tCorner, null, Solid(sRed), TallenorMakeupPattern.FillMode.CanvasArea);
            Assert.Equal(2, tKit.CurrentBrush.MaskWidth);
            tKit.CurrentBrush.Size = 8f;
            tKit.Paint(new Vector2(0.5f, 0.5f));
            Assert.Equal(16, Count(sRed));
            Assert.Equal(sRed, Pixel(12, 12));
            Assert.Equal(sGrey, Pixel(16, 16));
        }
        #endregion

        #region Pattern fill modes
        [Fact]
        public void CanvasAreaSamplesThePatternAtTheCanvasPositionBrushAreaAcrossTheStamp()
        {
            Texture2D tRedBlue = Texture(2, 1, (x, y) => x == 0 ? sRed : sBlue);
            // With a null brush texture, the brush still paints a full square: size 8 gives 8 * 8
            // = 64 pixels.
            TallenorMakeupPaintKit tKit = Kit(null, null, tRedBlue, TallenorMakeupPattern.FillMode.CanvasArea);
            tKit.CurrentBrush.Size = 8f;
            tKit.Paint(new Vector2(0.25f, 0.5f));
            // CanvasArea samples the pattern at the canvas position. A stamp centred at u = 0.25
            // lies in the left half, where the 2x1 pattern is red, so all 64 pixels are red.
            Assert.Equal(64, Count(sRed));
            Assert.Equal(0, Count(sBlue));

            tKit.CurrentPattern = new TallenorMakeupPattern(tRedBlue, TallenorMakeupPattern.FillMode.BrushArea);
            // BrushArea stretches the pattern across the stamp. Centred at x = 24, the stamp spans
            // 20..27: columns 20..23 are red and 24..27 blue, 32 pixels each.
            tKit.Paint(new Vector2(0.75f, 0.5f));
            Assert.Equal(64 + 32, Count(sRed));
            Assert.Equal(32, Count(sBlue));
            Assert.Equal(sRed, Pixel(23, 16));
            Assert.Equal(sBlue, Pixel(24, 16));
        }
        #endregion

        #region Layers and erase
        [Fact]
        public void LayersStackInIdOrderAndEraseRemovesOnlyTheCurrentLayersPaint()
        {
            TallenorMakeupPaintKit tKit = Kit(Solid(Color.white), null, Solid(sBlue), TallenorMakeupPattern.FillMode.CanvasArea);
            tKit.CurrentBrush.Size = 8f;
            tKit.SetCurrentCanvasLayer(2);
            // Layer 2 is painted blue first and layer 1 red in the same place. Blue stays visible,
            // so the higher id lies on top.
            tKit.Paint(new Vector2(0.5f, 0.5f));
            tKit.SetCurrentCanvasLayer(1);
            tKit.CurrentPattern = new TallenorMakeupPattern(Solid(sRed), TallenorMakeupPattern.FillMode.CanvasArea);
            tKit.Paint(new Vector2(0.5f, 0.5f));
            Assert.Equal(64, Count(sBlue));

            tKit.IsEraseMode = true;
            tKit.SetCurrentCanvasLayer(2);
            tKit.CurrentBrush.Size = 64f;
            // Erasing layer 2 with a 64-pixel brush uncovers layer 1's 64 red pixels. Erasing
            // layer 1 then restores the whole grey canvas.
            tKit.Paint(new Vector2(0.5f, 0.5f));
            Assert.Equal(64, Count(sRed));
            tKit.SetCurrentCanvasLayer(1);
            tKit.Paint(new Vector2(0.5f, 0.5f));
            Assert.Equal(32 * 32, Count(sGrey));
        }
        #endregion

        #region Controller
        [Fact]
        public void TheControllerPaintsTheStepWhereTheCameraRayMeetsTheFace()
        {
            GameMakeupController tController = new GameObject("Makeup").AddComponent<GameMakeupController>();
            tController.SetMakeupTarget(mFace.transform);
            // SetMakeupTarget gives the face a mesh collider for the camera ray to hit.
            Assert.NotNull(mFace.GetComponent<MeshCollider>());
            Vector3 tCentre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);

            // With no step data set yet, a stroke changes nothing.
            tController.ProcessMakeupUpdate(tCentre);
            Assert.Equal(32 * 32, Count(sGrey));

            tController.SetMakeupData(new MakeupStepData { layerId = 1, brushMask = Texture(9, 9, (x, y) => Color.white), patternMask = Solid(sRed) });
            Assert.Equal(9, tController.MakeupKit.CurrentBrush.MaskWidth);
            tController.UpdateBrushSize(4f);
            // A size-4 stamp at the screen centre paints 16 pixels spanning 14..17. The stroke at
            // (5, 5) changes nothing, so its ray misses the face.
            tController.ProcessMakeupUpdate(tCentre);
            tController.ProcessMakeupUpdate(new Vector3(5f, 5f, 0f));
            Assert.Equal(16, Count(sRed));
            Assert.Equal(32 * 32 - 16, Count(sGrey));
            Assert.Equal(sRed, Pixel(14, 14));
            tController.UpdateBrushSize(10f);
            // Size 10 at the centre covers the earlier 16 pixels as well, giving 100.
            tController.ProcessMakeupUpdate(tCentre);
            Assert.Equal(100, Count(sRed));

            // After the data is cleared, even a 32-pixel stroke leaves the canvas as it was.
            tController.ClearMakeupData();
            tController.UpdateBrushSize(32f);
            tController.ProcessMakeupUpdate(tCentre);
            Assert.Equal(100, Count(sRed));
            Assert.Equal(32 * 32 - 100, Count(sGrey));
        }
        #endregion
    }
}
