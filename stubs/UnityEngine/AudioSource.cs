// Stand-in for Unity's UnityEngine.AudioSource and AudioClip (engine stand-in, written from the game's
// callers). Nothing is heard: a source plays, keeps time and stops at its clip's end.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>Not Unity: the host makes a blank clip of a given length.</summary>
        public AudioClip(string pName, float pLength)
        {
            name = pName;
            length = pLength;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        private static readonly List<AudioSource> sSources = new List<AudioSource>();
        private bool mPlaying;
        private bool mPaused;
        private bool mAutoPlayed;
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float volume = 1f;
        public float pitch = 1f;
        public float time;

        public AudioSource()
        {
            sSources.Add(this);
        }

        internal override void AfterClone()
        {
            mPlaying = false;
            mPaused = false;
            mAutoPlayed = false;
        }

        public bool isPlaying
        {
            get { return mPlaying && !mPaused; }
        }

        public void Play()
        {
            time = 0f;
            mPlaying = clip != null;
            mPaused = false;
        }

        public void Pause()
        {
            mPaused = mPlaying;
        }

        public void Stop()
        {
            mPlaying = false;
            mPaused = false;
            time = 0f;
        }

        internal static void Reset()
        {
            sSources.Clear();
        }

        internal static void AdvanceAll(float pDeltaTime)
        {
            sSources.RemoveAll(s => s.mIsDestroyed);
            foreach (AudioSource tSource in sSources.ToArray())
            {
                if (tSource.mGameObject == null || tSource.mGameObject.mIsAsset || !tSource.isActiveAndEnabled)
                {
                    continue;
                }
                // Play on awake is handled here, at the first advance that finds the source active
                // and enabled. It happens at most once per source until a clone resets the flag.
                // Unity starts the clip as the source awakes.
                if (!tSource.mAutoPlayed)
                {
                    tSource.mAutoPlayed = true;
                    if (tSource.playOnAwake && !tSource.mPlaying)
                    {
                        tSource.Play();
                    }
                }
                if (!tSource.isPlaying)
                {
                    continue;
                }
                tSource.time += pDeltaTime * tSource.pitch;
                if (tSource.time >= tSource.clip.length)
                {
                    if (tSource.loop && tSource.clip.length > 0f)
                    {
                        tSource.time = Mathf.Repeat(tSource.time, tSource.clip.length);
                    }
                    else
                    {
                        tSource.Stop();
                    }
                }
            }
        }
    }
}
