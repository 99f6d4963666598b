using UnityEngine;

namespace TallenorCommon.MakeupSalon
{
    /// <summary>
    /// The paint's colour: the pattern texture stretched over the whole canvas (CanvasArea) or over
    /// each brush stamp (BrushArea). Without a texture the paint is white.
    /// </summary>
    public class TallenorMakeupPattern : TallenorMakeupTexture
    {
        public enum FillMode
        {
            CanvasArea,
            BrushArea
        }

        private readonly FillMode mFillMode;

        public TallenorMakeupPattern(Texture2D pPatternTexture, FillMode pFillMode) : base(pPatternTexture)
        {
            mFillMode = pFillMode;
        }

        internal Color ColorAt(float pCanvasU, float pCanvasV, float pBrushU, float pBrushV)
        {
            return mFillMode == FillMode.CanvasArea ? Sample(pCanvasU, pCanvasV, Color.white) : Sample(pBrushU, pBrushV, Color.white);
        }
    }
}
