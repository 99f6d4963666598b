// Stand-in for Unity's UnityEngine.Texture, Texture2D and their enums (engine stand-in,
// written from the game's callers). A Texture2D is a real pixel buffer; placeholder art is blank.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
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

        /// <summary>
        /// In this stub an array of the wrong length copies as much as fits, unlike Unity, which
        /// reports an error when the length does not match the texture.
        /// </summary>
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

        /// <summary>Nothing to upload: there is no graphics card.</summary>
        public void Apply()
        {
        }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        RGB565 = 7
    }
}
