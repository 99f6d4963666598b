namespace TallenorCommon.DressOrganization
{
    /// <summary>
    /// How a dress model pack is configured: whether it starts locked (opened by a purchase).
    /// </summary>
    public class TallenorDressModelPackConfigurationData
    {
        private bool mIsLocked;

        public TallenorDressModelPackConfigurationData(bool pIsLocked)
        {
            mIsLocked = pIsLocked;
        }

        public bool IsLocked
        {
            get { return mIsLocked; }
        }
    }
}
