namespace TallenorCommon.DressOrganization
{
    /// <summary>
    /// The sound played with a role animation clip: its resource name and whether it loops.
    /// </summary>
    public class TallenorRoleIdleAnimAudioData
    {
        private string mAudioResName;
        private bool mIsLooped;

        public TallenorRoleIdleAnimAudioData(string pAudioResName, bool pIsLooped)
        {
            mAudioResName = pAudioResName;
            mIsLooped = pIsLooped;
        }

        public string AudioResName
        {
            get { return mAudioResName; }
        }

        public bool IsLooped
        {
            get { return mIsLooped; }
        }
    }
}
