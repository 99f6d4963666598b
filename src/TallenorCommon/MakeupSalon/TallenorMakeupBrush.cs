using UnityEngine;

namespace TallenorCommon.MakeupSalon
{
    /// <summary>
    /// The brush shape: its texture's alpha, stretched over Size canvas pixels (the texture's own
    /// width until set). Without a texture the brush is a solid square of Size.
    /// </summary>
    public class TallenorMakeupBrush : TallenorMakeupTexture
    {
        public TallenorMakeupBrush(Texture2D pBrushTexture) : base(pBrushTexture)
        {
            Size = MaskWidth;
        }

        public float Size { get; set; }

        public int MaskWidth
        {
            get { return Width; }
        }

        internal float Alpha(float pU, float pV)
        {
            return Sample(pU, pV, Color.white).a;
        }
    }
}
