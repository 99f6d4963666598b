using UnityEngine;

namespace TallenorCommon.MakeupSalon
{
    /// <summary>
    /// The pixels of a brush, mask or pattern texture, read once and sampled by the paint kit.
    /// </summary>
    public abstract class TallenorMakeupTexture
    {
        private readonly Color[] mPixels;
        private readonly int mWidth;
        private readonly int mHeight;

        protected TallenorMakeupTexture(Texture2D pTexture)
        {
            if (pTexture != null)
            {
                mPixels = pTexture.GetPixels();
                mWidth = pTexture.width;
                mHeight = pTexture.height;
            }
        }

        protected int Width
        {
            get { return mWidth; }
        }

        // The nearest pixel at (u, v) in 0..1; clear outside it, pNone when there is no texture.
        protected Color Sample(float pU, float pV, Color pNone)
        {
            if (pU < 0f || pV < 0f || pU >= 1f || pV >= 1f)
            {
                return Color.clear;
            }
            if (mPixels == null || mWidth == 0 || mHeight == 0)
            {
                return pNone;
            }
            int tX = Mathf.Min((int)(pU * mWidth), mWidth - 1);
            int tY = Mathf.Min((int)(pV * mHeight), mHeight - 1);
            return mPixels[tY * mWidth + tX];
        }
    }
}
