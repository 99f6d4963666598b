// Stand-in for Unity's UnityEngine.Texture, Texture2D and their enums (engine stand-in,
// written from the game's callers). A Texture2D is a real pixel buffer; placeholder art is blank.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode;
        public FilterMode filterMode = FilterMode.Bilinear;
        public int anisoLevel = 1;
        public float mipMapBias;
    }

    public class Texture2D : Texture
    {
        private int mWidth;
        private int mHeight;
        private Color[] mPixels;
        public TextureFormat format { get; private set; }

        public Texture2D(int pWidth, int pHeight) : this(pWidth, pHeight, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int pWidth, int pHeight, TextureFormat pFormat, bool pMipmap)
        {
            mWidth = pWidth;
            mHeight = pHeight;
            format = pFormat;
            mPixels = new Color[pWidth * pHeight];
        }

        public override int width { get { return mWidth; } set { } }
        public override int height { get { return mHeight; } set { } }

        private int Index(int pX, int pY)
        {
            if (wrapMode == TextureWrapMode.Repeat)
            {
                pX = ((pX % mWidth) + mWidth) % mWidth;
                pY = ((pY % mHeight) + mHeight) % mHeight;
            }
            else
            {
                pX = Mathf.Clamp(pX, 0, mWidth - 1);
                pY = Mathf.Clamp(pY, 0, mHeight - 1);
            }
            return pY * mWidth + pX;
        }

        public Color GetPixel(int pX, int pY)
        {
            return mPixels[Index(pX, pY)];
        }

        public Color GetPixelBilinear(float pU, float pV)
        {
            float tX = pU * mWidth - 0.5f;
            float tY = pV * mHeight - 0.5f;
            int tX0 = Mathf.FloorToInt(tX);
            int tY0 = Mathf.FloorToInt(tY);
            float tFx = tX - tX0;
            float tFy = tY - tY0;
            Color tBottom = Color.Lerp(GetPixel(tX0, tY0), GetPixel(tX0 + 1, tY0), tFx);
            Color tTop = Color.Lerp(GetPixel(tX0, tY0 + 1), GetPixel(tX0 + 1, tY0 + 1), tFx);
            return Color.Lerp(tBottom, tTop, tFy);
        }

        public void SetPixel(int pX, int pY, Color pColor)
        {
            if (pX >= 0 && pY >= 0 && pX < mWidth && pY < mHeight)
            {
                mPixels[pY * mWidth + pX] = pColor;
            }
        }

        public Color[] GetPixels()
        {
            return (Color[])mPixels.Clone();
        }

        public Color[] GetPixels(int pX, int pY, int pBlockWidth, int pBlockHeight)
        {
            Color[] tBlock = new Color[pBlockWidth * pBlockHeight];
            for (int y = 0; y < pBlockHeight; y++)
            {
                for (int x = 0; x < pBlockWidth; x++)
                {
                    tBlock[y * pBlockWidth + x] = GetPixel(pX + x, pY + y);
                }
            }
            return tBlock;
        }

        public void SetPixels(Color[] pColors)
        {
            Array.Copy(pColors, mPixels, Math.Min(pColors.Length, mPixels.Length));
        }

        public void SetPixels(int pX, int pY, int pBlockWidth, int pBlockHeight, Color[] pColors)
        {
            for (int y = 0; y < pBlockHeight; y++)
            {
                for (int x = 0; x < pBlockWidth; x++)
                {
                    SetPixel(pX + x, pY + y, pColors[y * pBlockWidth + x]);
                }
            }
        }

        public void Apply()
        {
            Apply(true, false);
        }

        public void Apply(bool pUpdateMipmaps, bool pMakeNoLongerReadable = false)
        {
            AppliedCount++;
        }

        /// <summary>Not Unity: how many times the pixels were uploaded (Apply), for checks.</summary>
        public int AppliedCount { get; private set; }

        public bool Resize(int pWidth, int pHeight)
        {
            mWidth = pWidth;
            mHeight = pHeight;
            mPixels = new Color[pWidth * pHeight];
            return true;
        }
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }
}
