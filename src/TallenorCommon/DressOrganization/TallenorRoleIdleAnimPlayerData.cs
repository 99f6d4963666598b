using System.Collections.Generic;

namespace TallenorCommon.DressOrganization
{
    /// <summary>
    /// What a role's idle animation player plays: the idle clip, the special clips it switches to,
    /// how it picks them and the interval between switches (negative: no timed switching).
    /// The special list is kept as given, not copied, and may be null.
    /// </summary>
    public class TallenorRoleIdleAnimPlayerData
    {
        public enum AnimSwitchMode
        {
            /// <summary>A special clip picked at random, not the one played last.</summary>
            SpecialRandomDifferently,
            /// <summary>The special clips in order, starting over after the last.</summary>
            SpecialOneByOne,
            /// <summary>The special clips in order, once.</summary>
            SpecialOneByOneOnce
        }

        private AnimSwitchMode mSwitchMode;
        private float mSwitchInterval;
        private TallenorRoleIdleAnimData mIdleAnimData;
        private List<TallenorRoleIdleAnimData> mSpecialAnimDatas;

        public TallenorRoleIdleAnimPlayerData(AnimSwitchMode pSwitchMode, float pSwitchInterval, TallenorRoleIdleAnimData pIdleAnimData, List<TallenorRoleIdleAnimData> pSpecialAnimDatas = null)
        {
            mSwitchMode = pSwitchMode;
            mSwitchInterval = pSwitchInterval;
            mIdleAnimData = pIdleAnimData;
            mSpecialAnimDatas = pSpecialAnimDatas;
        }

        public AnimSwitchMode SwitchMode
        {
            get { return mSwitchMode; }
        }

        public float SwitchInterval
        {
            get { return mSwitchInterval; }
        }

        public TallenorRoleIdleAnimData IdleAnimData
        {
            get { return mIdleAnimData; }
        }

        public List<TallenorRoleIdleAnimData> SpecialAnimDatas
        {
            get { return mSpecialAnimDatas; }
        }
    }
}
