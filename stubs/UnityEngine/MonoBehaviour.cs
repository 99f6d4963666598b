// Stand-in for Unity's UnityEngine.MonoBehaviour, coroutines and yield instructions (engine stand-in,
// written from the game's callers). The player loop (PlayerLoop) calls the messages and resumes coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken;
        internal bool mStarted;
        internal readonly List<Coroutine> mCoroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator pRoutine)
        {
            // Unity refuses to start a coroutine on an inactive GameObject, logging an error and
            // returning null; this stub starts it anyway and runs it at once to its first yield.
            Coroutine tCoroutine = new Coroutine(this, pRoutine);
            mCoroutines.Add(tCoroutine);
            tCoroutine.MoveNext();
            return tCoroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine tCoroutine in mCoroutines.ToArray())
            {
                tCoroutine.Stop();
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float pSeconds)
        {
            Seconds = pSeconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal bool Done;
        internal object Waiting;
        internal float ResumeTime;
        internal int StepFrame;

        internal Coroutine(MonoBehaviour pOwner, IEnumerator pRoutine)
        {
            Owner = pOwner;
            Routine = pRoutine;
        }

        internal void Stop()
        {
            Done = true;
            Owner.mCoroutines.Remove(this);
        }

        /// <summary>Runs the routine to its next yield and notes what it waits for.</summary>
        internal void MoveNext()
        {
            if (Done)
            {
                return;
            }
            bool tHasMore;
            try
            {
                tHasMore = Routine.MoveNext();
            }
            catch (Exception tException)
            {
                Debug.LogException(tException);
                tHasMore = false;
            }
            if (!tHasMore)
            {
                Stop();
                return;
            }
            Waiting = Routine.Current;
            StepFrame = Time.frameCount;
            WaitForSeconds tSeconds = Waiting as WaitForSeconds;
            if (tSeconds != null)
            {
                ResumeTime = Time.time + tSeconds.Seconds;
            }
            IEnumerator tNested = Waiting as IEnumerator;
            if (tNested != null)
            {
                Waiting = Owner.StartCoroutine(tNested);
            }
        }

        /// <summary>True when what the routine waits for is over at this point of the frame.</summary>
        internal bool IsReady(bool pEndOfFrame)
        {
            if (Waiting is WaitForEndOfFrame)
            {
                return pEndOfFrame;
            }
            if (pEndOfFrame || StepFrame >= Time.frameCount)
            {
                return false;
            }
            if (Waiting is WaitForSeconds)
            {
                return Time.time >= ResumeTime;
            }
            Coroutine tNested = Waiting as Coroutine;
            if (tNested != null)
            {
                return tNested.Done;
            }
            AsyncOperation tOperation = Waiting as AsyncOperation;
            if (tOperation != null)
            {
                return tOperation.isDone;
            }
            return true;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
