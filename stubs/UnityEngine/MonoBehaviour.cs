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

        public bool useGUILayout { get; set; }

        public Coroutine StartCoroutine(IEnumerator pRoutine)
        {
            Coroutine tCoroutine = new Coroutine(this, pRoutine);
            mCoroutines.Add(tCoroutine);
            tCoroutine.MoveNext();
            return tCoroutine;
        }

        public Coroutine StartCoroutine(string pMethodName)
        {
            return StartCoroutine(pMethodName, null);
        }

        public Coroutine StartCoroutine(string pMethodName, object pValue)
        {
            IEnumerator tRoutine = PlayerLoop.InvokeForResult(this, pMethodName, pValue) as IEnumerator;
            if (tRoutine == null)
            {
                Debug.LogError("Coroutine '" + pMethodName + "' couldn't be started!");
                return null;
            }
            Coroutine tCoroutine = StartCoroutine(tRoutine);
            tCoroutine.MethodName = pMethodName;
            return tCoroutine;
        }

        public void StopCoroutine(string pMethodName)
        {
            foreach (Coroutine tCoroutine in mCoroutines.ToArray())
            {
                if (tCoroutine.MethodName == pMethodName)
                {
                    tCoroutine.Stop();
                }
            }
        }

        public void StopCoroutine(IEnumerator pRoutine)
        {
            foreach (Coroutine tCoroutine in mCoroutines.ToArray())
            {
                if (tCoroutine.Routine == pRoutine)
                {
                    tCoroutine.Stop();
                }
            }
        }

        public void StopCoroutine(Coroutine pCoroutine)
        {
            if (pCoroutine != null)
            {
                pCoroutine.Stop();
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine tCoroutine in mCoroutines.ToArray())
            {
                tCoroutine.Stop();
            }
        }

        public void Invoke(string pMethodName, float pTime)
        {
            PlayerLoop.AddInvoke(this, pMethodName, pTime, -1f);
        }

        public void InvokeRepeating(string pMethodName, float pTime, float pRepeatRate)
        {
            PlayerLoop.AddInvoke(this, pMethodName, pTime, pRepeatRate);
        }

        public void CancelInvoke()
        {
            PlayerLoop.CancelInvoke(this, null);
        }

        public void CancelInvoke(string pMethodName)
        {
            PlayerLoop.CancelInvoke(this, pMethodName);
        }

        public bool IsInvoking(string pMethodName)
        {
            return PlayerLoop.IsInvoking(this, pMethodName);
        }

        public static void print(object pMessage)
        {
            Debug.Log(pMessage);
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

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal string MethodName;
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
        public float progress { get { return isDone ? 1f : 0f; } }
        public bool allowSceneActivation { get; set; }
    }
}
