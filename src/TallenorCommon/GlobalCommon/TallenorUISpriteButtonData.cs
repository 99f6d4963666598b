namespace TallenorCommon.GlobalCommon
{
    /// <summary>
    /// The sprite of a UI sprite button at rest (the pressed sprite it is built with is not kept).
    /// </summary>
    public class TallenorUISpriteButtonData
    {
        private string mSpriteName;

        public TallenorUISpriteButtonData(string pSpriteName, string pPressedSpriteName)
        {
            mSpriteName = pSpriteName;
        }

        public string SpriteName
        {
            get { return mSpriteName; }
        }
    }
}
