namespace TallenorCommon.GlobalCommon
{
    /// <summary>
    /// The sprites of a UI sprite button: at rest and while pressed.
    /// </summary>
    public class TallenorUISpriteButtonData
    {
        private string mSpriteName;
        private string mPressedSpriteName;

        public TallenorUISpriteButtonData(string pSpriteName, string pPressedSpriteName)
        {
            mSpriteName = pSpriteName;
            mPressedSpriteName = pPressedSpriteName;
        }

        public string SpriteName
        {
            get { return mSpriteName; }
        }

        public string PressedSpriteName
        {
            get { return mPressedSpriteName; }
        }
    }
}
