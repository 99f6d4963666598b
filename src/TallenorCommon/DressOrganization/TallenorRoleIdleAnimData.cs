namespace TallenorCommon.DressOrganization
{
    /// <summary>
    /// One role animation: the clip name and the sound played with it (null for none). The
    /// animation to follow it is not kept: every caller passes null (back to the idle clip).
    /// </summary>
    public class TallenorRoleIdleAnimData
    {
        private string mAnimName;
        private TallenorRoleIdleAnimAudioData mAnimAudioData;

        public TallenorRoleIdleAnimData(string pAnimName, TallenorRoleIdleAnimAudioData pAnimAudioData, TallenorRoleIdleAnimData pNextAnimData)
        {
            mAnimName = pAnimName;
            mAnimAudioData = pAnimAudioData;
        }

        public string AnimName
        {
            get { return mAnimName; }
        }

        public TallenorRoleIdleAnimAudioData AnimAudioData
        {
            get { return mAnimAudioData; }
        }
    }
}
