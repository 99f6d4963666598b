// Stand-in for Unity's UnityEngine.Animation, AnimationState and AnimationClip (engine stand-in, written
// from the game's callers). Clips have names and lengths only; playing states advance with game time.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public float length { get; private set; }
        public WrapMode wrapMode;

        public AnimationClip()
        {
        }

        /// <summary>Not Unity: the host makes a clip of a given length.</summary>
        public AnimationClip(string pName, float pLength)
        {
            name = pName;
            length = pLength;
        }
    }

    public sealed class AnimationState
    {
        internal bool mPlaying;
        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
        public float speed = 1f;
        public float time;
        public bool enabled;
        public int layer;
        public WrapMode wrapMode;

        public float length
        {
            get { return clip.length; }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
    }

    /// <summary>
    /// Unity's Animation also offers CrossFade, Blend and queued play; only Play and Stop exist
    /// here.
    /// </summary>
    public sealed class Animation : Behaviour, IEnumerable
    {
        private static readonly List<Animation> sAnimations = new List<Animation>();
        private List<AnimationState> mStates = new List<AnimationState>();
        private bool mAutoPlayed;
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;

        public Animation()
        {
            sAnimations.Add(this);
        }

        internal static void Reset()
        {
            sAnimations.Clear();
        }

        internal override void AfterClone()
        {
            mAutoPlayed = false;
            List<AnimationState> tStates = mStates;
            mStates = new List<AnimationState>();
            foreach (AnimationState tState in tStates)
            {
                AddClip(tState.clip, tState.name);
            }
        }

        public void AddClip(AnimationClip pClip, string pName)
        {
            mStates.RemoveAll(s => s.name == pName);
            mStates.Add(new AnimationState { clip = pClip, name = pName, wrapMode = pClip.wrapMode });
            if (clip == null)
            {
                clip = pClip;
            }
        }

        public AnimationClip GetClip(string pName)
        {
            AnimationState tState = this[pName];
            return tState == null ? null : tState.clip;
        }

        public AnimationState this[string pName]
        {
            get { return mStates.FirstOrDefault(s => s.name == pName); }
        }

        public bool isPlaying
        {
            get { return mStates.Any(s => s.mPlaying); }
        }

        public bool IsPlaying(string pName)
        {
            AnimationState tState = this[pName];
            return tState != null && tState.mPlaying;
        }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        public bool Play(string pName)
        {
            AnimationState tState = this[pName];
            if (tState == null)
            {
                Debug.LogWarning("The animation state " + pName + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState tOther in mStates)
            {
                if (tOther != tState && tOther.layer == tState.layer)
                {
                    Stop(tOther);
                }
            }
            // A stopped state is at time 0 (Stop rewinds it) unless its time was set before Play.
            if (!tState.mPlaying && tState.speed < 0f)
            {
                tState.time = tState.length;
            }
            tState.mPlaying = true;
            tState.enabled = true;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState tState in mStates)
            {
                Stop(tState);
            }
        }

        public void Stop(string pName)
        {
            AnimationState tState = this[pName];
            if (tState != null)
            {
                Stop(tState);
            }
        }

        private static void Stop(AnimationState pState)
        {
            pState.mPlaying = false;
            pState.enabled = false;
            pState.time = 0f;
        }

        public IEnumerator GetEnumerator()
        {
            return mStates.ToArray().GetEnumerator();
        }

        internal static void AdvanceAll(float pDeltaTime)
        {
            sAnimations.RemoveAll(a => a.mIsDestroyed);
            foreach (Animation tAnimation in sAnimations.ToArray())
            {
                if (tAnimation.mGameObject != null && !tAnimation.mGameObject.mIsAsset && tAnimation.isActiveAndEnabled)
                {
                    if (!tAnimation.mAutoPlayed)
                    {
                        tAnimation.mAutoPlayed = true;
                        if (tAnimation.playAutomatically && !tAnimation.isPlaying)
                        {
                            tAnimation.Play();
                        }
                        continue;
                    }
                    tAnimation.Advance(pDeltaTime);
                }
            }
        }

        private void Advance(float pDeltaTime)
        {
            foreach (AnimationState tState in mStates)
            {
                if (!tState.mPlaying)
                {
                    continue;
                }
                // Only the state's time moves; clips here hold no curves or events, so nothing on
                // the object is animated, unlike Unity.
                tState.time += pDeltaTime * tState.speed;
                WrapMode tMode = tState.wrapMode != WrapMode.Default ? tState.wrapMode : wrapMode;
                float tLength = tState.length;
                bool tEnded = tState.speed >= 0f ? tState.time >= tLength : tState.time <= 0f;
                if (!tEnded)
                {
                    continue;
                }
                if (tMode == WrapMode.Loop || tMode == WrapMode.PingPong)
                {
                    // PingPong wraps like Loop here; Unity runs a PingPong state backwards on
                    // every other pass.
                    tState.time = tLength > 0f ? Mathf.Repeat(tState.time, tLength) : 0f;
                }
                else if (tMode == WrapMode.ClampForever)
                {
                    tState.time = Mathf.Clamp(tState.time, 0f, tLength);
                }
                else
                {
                    Stop(tState);
                }
            }
        }
    }
}
