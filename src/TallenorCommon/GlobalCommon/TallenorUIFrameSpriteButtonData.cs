namespace TallenorCommon.GlobalCommon
{
    /// <summary>
    /// The sprites of a UI button drawn as an icon on a frame: the icon, the frame and the frame
    /// while selected.
    /// </summary>
    public class TallenorUIFrameSpriteButtonData
    {
        private string mSpriteName;
        private string mFrameSpriteName;
        private string mFrameSelectedSpriteName;

        public TallenorUIFrameSpriteButtonData(string pSpriteName, string pFrameSpriteName, string pFrameSelectedSpriteName)
        {
            mSpriteName = pSpriteName;
            mFrameSpriteName = pFrameSpriteName;
            mFrameSelectedSpriteName = pFrameSelectedSpriteName;
        }

        public string SpriteName
        {
            get { return mSpriteName; }
        }

        public string FrameSpriteName
        {
            get { return mFrameSpriteName; }
        }

        public string FrameSelectedSpriteName
        {
            get { return mFrameSelectedSpriteName; }
        }
    }
}
