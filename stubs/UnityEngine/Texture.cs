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
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        RGB565 = 7
    }

    public enum TextureWrapMode
    {
        Repeat = 0
    }
}
