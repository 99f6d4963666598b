// Stand-in for Unity's UnityEngine.ParticleSystem (engine stand-in, written from the game's callers).
// Nothing is drawn: a system plays, keeps time and stops after its duration unless it loops.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private static readonly List<ParticleSystem> sSystems = new List<ParticleSystem>();
        private bool mPlaying;
        private bool mPaused;
        private bool mAutoPlayed;
        /// <summary>
        /// Unity's duration is read-only, but here callers can set it, and AdvanceAll reads it each
        /// frame as the length of one run or loop.
        /// </summary>
        public float duration = 5f;
        public bool loop;
        public bool playOnAwake;
        public float time;

        public ParticleSystem()
        {
            sSystems.Add(this);
        }

        internal override void AfterClone()
        {
            mPlaying = false;
            mPaused = false;
            mAutoPlayed = false;
        }

        public bool isPlaying { get { return mPlaying && !mPaused; } }
        public bool isStopped { get { return !mPlaying; } }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool pWithChildren)
        {
            foreach (ParticleSystem tSystem in Systems(pWithChildren))
            {
                if (!tSystem.mPlaying)
                {
                    tSystem.time = 0f;
                }
                tSystem.mPlaying = true;
                tSystem.mPaused = false;
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool pWithChildren)
        {
            foreach (ParticleSystem tSystem in Systems(pWithChildren))
            {
                tSystem.mPlaying = false;
                tSystem.mPaused = false;
            }
        }

        private IEnumerable<ParticleSystem> Systems(bool pWithChildren)
        {
            return pWithChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        internal static void Reset()
        {
            sSystems.Clear();
        }

        internal static void AdvanceAll(float pDeltaTime)
        {
            sSystems.RemoveAll(s => s.mIsDestroyed);
            foreach (ParticleSystem tSystem in sSystems.ToArray())
            {
                if (tSystem.mGameObject == null || tSystem.mGameObject.mIsAsset || !tSystem.mGameObject.activeInHierarchy)
                {
                    continue;
                }
                if (!tSystem.mAutoPlayed)
                {
                    tSystem.mAutoPlayed = true;
                    // playOnAwake takes effect here at the first frame step that finds the system
                    // active, after that frame's Update, not when the object awakes as in Unity.
                    if (tSystem.playOnAwake)
                    {
                        tSystem.Play(false);
                    }
                }
                if (!tSystem.isPlaying)
                {
                    continue;
                }
                tSystem.time += pDeltaTime;
                if (tSystem.time >= tSystem.duration)
                {
                    if (tSystem.loop)
                    {
                        tSystem.time = Mathf.Repeat(tSystem.time, tSystem.duration);
                    }
                    else
                    {
                        tSystem.mPlaying = false;
                    }
                }
            }
        }
    }
}
