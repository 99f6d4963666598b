using UnityEngine;

namespace TallenorCommon.MakeupSalon
{
    /// <summary>
    /// Where a layer may be painted, stretched over the whole canvas: the mask texture's alpha, or
    /// its red for a texture without alpha (RGB24, RGB565). Without a texture everything is allowed.
    /// </summary>
    public class TallenorMakeupMask : TallenorMakeupTexture
    {
        private readonly bool mUseRed;

        public TallenorMakeupMask(Texture2D pMaskTexture) : base(pMaskTexture)
        {
            mUseRed = pMaskTexture != null && (pMaskTexture.format == TextureFormat.RGB24 || pMaskTexture.format == TextureFormat.RGB565);
        }

        internal float Value(float pU, float pV)
        {
            Color tColor = Sample(pU, pV, Color.white);
            return mUseRed ? tColor.r : tColor.a;
        }
    }
}
