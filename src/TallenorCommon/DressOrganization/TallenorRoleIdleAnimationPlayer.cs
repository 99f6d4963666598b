using System.Collections.Generic;
using TallenorCommon.GlobalCommon;
using UnityEngine;

namespace TallenorCommon.DressOrganization
{
    // Plays a role's idle clip on the object's Animation and switches to the data's special (pose) clips
    // by its AnimSwitchMode: when an idle play ends after SwitchInterval seconds of idle (a negative
    // interval: only on SwitchAnimation(true)); a special clip ends back in the idle clip. Each clip's
    // sound plays on the object's AudioSource while the music is on. A clip another plays on the Animation is
    // let finish first. Does nothing while disabled.
    public class TallenorRoleIdleAnimationPlayer : MonoBehaviour
    {
        #region Animation Datas
        private TallenorRoleIdleAnimPlayerData mAnimDatas;
        private TallenorRoleIdleAnimData mCurrAnimData;
        private int mSpecialIndex = -1;
        private float mIdleTime;
        private bool mStopped;

        public TallenorRoleIdleAnimPlayerData AnimationDatas
        {
            get { return mAnimDatas; }
        }

        // pPlayIdleNow: the idle clip starts at once (false: the clip playing now ends first).
        // pRestartSwitching: the idle wait and the one-by-one order start over (false: they carry on).
        public void UpdateAnimationDatas(TallenorRoleIdleAnimPlayerData pAnimDatas, bool pPlayIdleNow = true, bool pRestartSwitching = true)
        {
            mAnimDatas = pAnimDatas;
            mStopped = false;
            if (pRestartSwitching)
            {
                mSpecialIndex = -1;
                mIdleTime = 0f;
            }
            if (pPlayIdleNow && enabled)
            {
                PlayAnim(mAnimDatas.IdleAnimData);
            }
        }
        #endregion

        #region Play
        // true: the next special clip now, by the switch mode; false: back to the idle clip.
        public void SwitchAnimation(bool pSpecial)
        {
            if (!enabled || mAnimDatas == null)
            {
                return;
            }
            mStopped = false;
            if (pSpecial)
            {
                PlayNextSpecial();
            }
            else
            {
                PlayAnim(mAnimDatas.IdleAnimData);
            }
        }

        // Holds the player (and its sound) until it is enabled again, switched or given new data.
        public void StopAnimation()
        {
            mStopped = true;
            if (mCurrAnimData != null && animation != null)
            {
                animation.Stop(mCurrAnimData.AnimName);
            }
            if (audio != null)
            {
                audio.Stop();
            }
            mCurrAnimData = null;
        }

        private void OnEnable()
        {
            mStopped = false;
        }

        private void Update()
        {
            if (mStopped || mAnimDatas == null || animation == null)
            {
                return;
            }
            TallenorRoleIdleAnimData tIdle = mAnimDatas.IdleAnimData;
            if (mCurrAnimData != null && animation.IsPlaying(mCurrAnimData.AnimName))
            {
                mIdleTime += mCurrAnimData == tIdle ? Time.deltaTime : 0f;
                return;
            }
            if (animation.isPlaying)
            {
                return;
            }
            bool tSwitch = mCurrAnimData == tIdle && mAnimDatas.SwitchInterval >= 0f && mIdleTime >= mAnimDatas.SwitchInterval;
            if (!(tSwitch && PlayNextSpecial()))
            {
                PlayAnim(tIdle);
            }
        }

        private bool PlayNextSpecial()
        {
            List<TallenorRoleIdleAnimData> tSpecials = mAnimDatas.SpecialAnimDatas;
            int tCount = tSpecials == null ? 0 : tSpecials.Count;
            int tIndex = mSpecialIndex + 1;
            switch (mAnimDatas.SwitchMode)
            {
                case TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently:
                    do
                    {
                        tIndex = Random.Range(0, tCount);
                    }
                    while (tCount > 1 && tIndex == mSpecialIndex);
                    break;
                case TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOne:
                    tIndex = tCount == 0 ? 0 : tIndex % tCount;
                    break;
            }
            if (tIndex >= tCount)
            {
                return false;
            }
            mSpecialIndex = tIndex;
            mIdleTime = 0f;
            return PlayAnim(tSpecials[tIndex]);
        }

        private bool PlayAnim(TallenorRoleIdleAnimData pAnimData)
        {
            if (animation == null || animation.GetClip(pAnimData.AnimName) == null)
            {
                return false;
            }
            animation.Stop();
            animation.Play(pAnimData.AnimName);
            mCurrAnimData = pAnimData;
            TallenorRoleIdleAnimAudioData tAudioData = pAnimData.AnimAudioData;
            if (tAudioData != null && TallenorGlobalDefs.Settings_MusicIsOn)
            {
                AudioSource tSource = audio ?? gameObject.AddComponent<AudioSource>();
                tSource.clip = Resources.Load(tAudioData.AudioResName, typeof(AudioClip)) as AudioClip;
                tSource.loop = tAudioData.IsLooped;
                tSource.Play();
            }
            return true;
        }
        #endregion
    }
}
