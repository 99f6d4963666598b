namespace TallenorCommon.DressOrganization
{
    /// <summary>
    /// One role animation: the clip name, the sound played with it (null for none) and the
    /// animation that follows it (null: back to the idle clip; every caller passes null).
    /// </summary>
    public class TallenorRoleIdleAnimData
    {
        private string mAnimName;
        private TallenorRoleIdleAnimAudioData mAnimAudioData;
        private TallenorRoleIdleAnimData mNextAnimData;

        public TallenorRoleIdleAnimData(string pAnimName, TallenorRoleIdleAnimAudioData pAnimAudioData, TallenorRoleIdleAnimData pNextAnimData)
        {
            mAnimName = pAnimName;
            mAnimAudioData = pAnimAudioData;
            mNextAnimData = pNextAnimData;
        }

        public string AnimName
        {
            get { return mAnimName; }
        }

        public TallenorRoleIdleAnimAudioData AnimAudioData
        {
            get { return mAnimAudioData; }
        }

        public TallenorRoleIdleAnimData NextAnimData
        {
            get { return mNextAnimData; }
        }
    }
}
