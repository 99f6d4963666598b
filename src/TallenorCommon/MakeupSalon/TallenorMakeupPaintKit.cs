using System.Collections.Generic;
using UnityEngine;

namespace TallenorCommon.MakeupSalon
{
    /// <summary>
    /// A layered paint canvas on one texture of a target's material (the main texture when no name is
    /// given). The kit puts a copy of that texture in the material, so the shared asset is never
    /// changed; each layer keeps its own paint, and the layers are laid over the original pixels in
    /// layer id order. An empty or non-2D slot gets a clear canvas the size of the main texture.
    /// </summary>
    public class TallenorMakeupPaintKit
    {
        #region Fields
        private const int DefaultCanvasSize = 256;
        private readonly Texture2D mCanvas;
        private readonly Color[] mBase;
        private readonly SortedDictionary<int, Color[]> mLayers = new SortedDictionary<int, Color[]>();
        private Color[] mLayer;
        #endregion

        #region Construction
        public TallenorMakeupPaintKit(GameObject pTarget, string pTextureName)
        {
            Material tMaterial = pTarget.GetComponent<Renderer>().material;
            string tName = string.IsNullOrEmpty(pTextureName) ? "_MainTex" : pTextureName;
            Texture2D tSource = tMaterial.GetTexture(tName) as Texture2D;
            Texture2D tSizeTexture = tSource ?? tMaterial.mainTexture as Texture2D;
            mCanvas = tSizeTexture != null ? new Texture2D(tSizeTexture.width, tSizeTexture.height) : new Texture2D(DefaultCanvasSize, DefaultCanvasSize);
            mCanvas.name = tSource != null ? tSource.name : tName;
            mBase = tSource != null ? tSource.GetPixels() : new Color[mCanvas.width * mCanvas.height];
            mCanvas.SetPixels(mBase);
            mCanvas.Apply();
            tMaterial.SetTexture(tName, mCanvas);
            SetCurrentCanvasLayer(0);
        }
        #endregion

        #region Settings
        public TallenorMakeupBrush CurrentBrush { get; set; }

        public TallenorMakeupMask CurrentPaintMask { get; set; }

        public TallenorMakeupPattern CurrentPattern { get; set; }

        /// <summary>Paint then takes the current layer's paint away (through brush and mask) instead.</summary>
        public bool IsEraseMode { get; set; }

        public void SetCurrentCanvasLayer(int pLayerId)
        {
            if (!mLayers.TryGetValue(pLayerId, out mLayer))
            {
                mLayer = new Color[mBase.Length];
                mLayers.Add(pLayerId, mLayer);
            }
        }
        #endregion

        #region Painting
        /// <summary>One brush stamp centred on pUV (0..1 over the canvas), written into the canvas pixels.</summary>
        public void Paint(Vector2 pUV)
        {
            if (CurrentBrush == null || CurrentBrush.Size <= 0f)
            {
                return;
            }
            int tWidth = mCanvas.width;
            int tHeight = mCanvas.height;
            float tSize = CurrentBrush.Size;
            float tLeft = pUV.x * tWidth - tSize / 2f;
            float tBottom = pUV.y * tHeight - tSize / 2f;
            int tX0 = Mathf.Max(0, Mathf.FloorToInt(tLeft));
            int tY0 = Mathf.Max(0, Mathf.FloorToInt(tBottom));
            int tX1 = Mathf.Min(tWidth, Mathf.CeilToInt(tLeft + tSize));
            int tY1 = Mathf.Min(tHeight, Mathf.CeilToInt(tBottom + tSize));
            if (tX0 >= tX1 || tY0 >= tY1)
            {
                return;
            }
            Color[] tBlock = new Color[(tX1 - tX0) * (tY1 - tY0)];
            for (int y = tY0; y < tY1; y++)
            {
                for (int x = tX0; x < tX1; x++)
                {
                    int tIndex = y * tWidth + x;
                    float tU = (x + 0.5f) / tWidth;
                    float tV = (y + 0.5f) / tHeight;
                    float tBrushU = (x + 0.5f - tLeft) / tSize;
                    float tBrushV = (y + 0.5f - tBottom) / tSize;
                    float tCover = CurrentBrush.Alpha(tBrushU, tBrushV) * (CurrentPaintMask == null ? 1f : CurrentPaintMask.Value(tU, tV));
                    if (tCover > 0f)
                    {
                        if (IsEraseMode)
                        {
                            mLayer[tIndex].a *= 1f - tCover;
                        }
                        else
                        {
                            Color tPaint = CurrentPattern == null ? Color.white : CurrentPattern.ColorAt(tU, tV, tBrushU, tBrushV);
                            tPaint.a *= tCover;
                            mLayer[tIndex] = Over(mLayer[tIndex], tPaint);
                        }
                    }
                    Color tPixel = mBase[tIndex];
                    foreach (Color[] tLayer in mLayers.Values)
                    {
                        tPixel = Over(tPixel, tLayer[tIndex]);
                    }
                    tBlock[(y - tY0) * (tX1 - tX0) + (x - tX0)] = tPixel;
                }
            }
            mCanvas.SetPixels(tX0, tY0, tX1 - tX0, tY1 - tY0, tBlock);
        }

        /// <summary>Ends the stroke: the painted pixels are uploaded.</summary>
        public void PaintEnd()
        {
            mCanvas.Apply();
        }

        private static Color Over(Color pUnder, Color pOver)
        {
            float tAlpha = pOver.a + pUnder.a * (1f - pOver.a);
            if (tAlpha <= 0f)
            {
                return pUnder;
            }
            float tOver = pOver.a / tAlpha;
            float tUnder = 1f - tOver;
            return new Color(pOver.r * tOver + pUnder.r * tUnder, pOver.g * tOver + pUnder.g * tUnder, pOver.b * tOver + pUnder.b * tUnder, tAlpha);
        }
        #endregion
    }
}
