namespace TallenorCommon.DressOrganization
{
    /// <summary>
    /// How a dress model pack is configured: whether it starts locked (opened by a purchase)
    /// and whether its items are kept out of the dress panels.
    /// </summary>
    public class TallenorDressModelPackConfigurationData
    {
        private bool mIsLocked;
        private bool mIsHidden;

        public TallenorDressModelPackConfigurationData(bool pIsLocked, bool pIsHidden = false)
        {
            mIsLocked = pIsLocked;
            mIsHidden = pIsHidden;
        }

        public bool IsHidden
        {
            get { return mIsHidden; }
        }

        public bool IsLocked
        {
            get { return mIsLocked; }
        }
    }
}
