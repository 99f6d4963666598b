// Stand-in for iTween (plug-in stand-in, written from the game's callers).
// Each tween is an iTween component added to its target that moves or scales it over "time" seconds, eased per
// "easetype" (default easeOutExpo), in local space with "islocal", in real time with "ignoretimescale".
// A new tween of the same kind on an object replaces the running one.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only five of iTween's ease types are defined here; the library has many more, among them
    /// linear.
    /// </summary>
    public enum EaseType
    {
        easeOutCubic,
        easeOutExpo,
        easeOutBounce,
        easeOutBack,
        easeInOutElastic
    }

    private enum Kind
    {
        Move,
        Scale
    }

    private Hashtable mArgs;
    private Kind mKind;
    private bool mFromMode;
    private float[] mFrom;
    private float[] mTo;
    private bool mLocal;
    private float mTime;
    private float mElapsed;
    private EaseType mEase;
    private bool mIgnoreTimeScale;
    private bool mStarted;
    private bool mStopped;

    #region Launching
    public static Hashtable Hash(params object[] pArgs)
    {
        Hashtable tTable = new Hashtable();
        // A trailing odd argument is dropped here; real iTween logs an error and returns null for
        // an odd count.
        for (int i = 0; i + 1 < pArgs.Length; i += 2)
        {
            tTable[((string)pArgs[i]).ToLowerInvariant()] = pArgs[i + 1];
        }
        return tTable;
    }

    public static void MoveTo(GameObject pTarget, Hashtable pArgs) { Launch(pTarget, pArgs, Kind.Move, false); }
    public static void MoveFrom(GameObject pTarget, Hashtable pArgs) { Launch(pTarget, pArgs, Kind.Move, true); }
    public static void ScaleFrom(GameObject pTarget, Hashtable pArgs) { Launch(pTarget, pArgs, Kind.Scale, true); }

    private static void Launch(GameObject pTarget, Hashtable pArgs, Kind pKind, bool pFromMode)
    {
        // Running tweens of the same kind are always halted here; real iTween instead drops the
        // new tween when its arguments match the running one's.
        foreach (iTween tOld in pTarget.GetComponents<iTween>().Where(t => t.mKind == pKind))
        {
            tOld.Halt();
        }
        iTween tTween = pTarget.AddComponent<iTween>();
        // Of iTween's arguments only islocal, time, easetype, ignoretimescale, position and scale
        // are read; delay, speed and the callbacks have no effect.
        tTween.mArgs = pArgs;
        tTween.mKind = pKind;
        tTween.mFromMode = pFromMode;
        tTween.mLocal = pArgs.Contains("islocal") && (bool)pArgs["islocal"];
        tTween.mTime = pArgs.Contains("time") ? Convert.ToSingle(pArgs["time"]) : 1f;
        // A string ease name throws InvalidCastException here; real iTween parses it.
        tTween.mEase = pArgs.Contains("easetype") ? (EaseType)pArgs["easetype"] : EaseType.easeOutExpo;
        tTween.mIgnoreTimeScale = pArgs.Contains("ignoretimescale") && (bool)pArgs["ignoretimescale"];
        if (pFromMode)
        {
            // The object jumps to the given values now and tweens back to where it was.
            tTween.Prepare();
            float[] tOriginal = tTween.mFrom;
            tTween.mFrom = tTween.mTo;
            tTween.mTo = tOriginal;
            tTween.Apply(tTween.mFrom);
        }
    }

    private void Halt()
    {
        mStopped = true;
        Destroy(this);
    }
    #endregion

    #region Per-frame helpers
    /// <summary>Moves part of the way to the position this frame (all of it in pTime seconds' worth of frames).</summary>
    public static void MoveUpdate(GameObject pTarget, Vector3 pPosition, float pTime)
    {
        Transform tTrans = pTarget.transform;
        // Real iTween smooth-damps each axis toward the target instead of this lerp.
        tTrans.position = Vector3.Lerp(tTrans.position, pPosition, pTime > 0f ? Mathf.Clamp01(Time.deltaTime / pTime) : 1f);
    }

    public static void LookUpdate(GameObject pTarget, Vector3 pLookTarget, float pTime)
    {
        Transform tTrans = pTarget.transform;
        Vector3 tDirection = pLookTarget - tTrans.position;
        if (tDirection.sqrMagnitude > 0f)
        {
            tTrans.rotation = Quaternion.Slerp(tTrans.rotation, Quaternion.LookRotation(tDirection), pTime > 0f ? Mathf.Clamp01(Time.deltaTime / pTime) : 1f);
        }
    }
    #endregion

    #region Running
    private void Update()
    {
        if (mArgs == null || mStopped)
        {
            Halt();
            return;
        }
        float tDelta = mIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            if (!mFromMode)
            {
                Prepare();
            }
        }
        mElapsed += tDelta;
        float tPercent = mTime > 0f ? Mathf.Clamp01(mElapsed / mTime) : 1f;
        float tEased = Ease(mEase, tPercent);
        float[] tValues = new float[mFrom.Length];
        for (int i = 0; i < tValues.Length; i++)
        {
            tValues[i] = mFrom[i] + (mTo[i] - mFrom[i]) * tEased;
        }
        Apply(tValues);
        if (tPercent >= 1f)
        {
            Halt();
        }
    }

    // Reads the start (now) and the end (from the arguments) of the tween.
    private void Prepare()
    {
        Transform tTrans = transform;
        switch (mKind)
        {
            case Kind.Move:
                Vector3 tPosition = mLocal ? tTrans.localPosition : tTrans.position;
                mFrom = Floats(tPosition);
                mTo = Floats(VectorArg("position", tPosition));
                break;
            case Kind.Scale:
                mFrom = Floats(tTrans.localScale);
                mTo = Floats(VectorArg("scale", tTrans.localScale));
                break;
        }
    }

    private Vector3 VectorArg(string pKey, Vector3 pDefault)
    {
        object tValue = mArgs[pKey];
        // A Transform given here is ignored, unlike iTween, which reads the Transform's value.
        return tValue is Vector3 ? (Vector3)tValue : pDefault;
    }

    private void Apply(float[] pValues)
    {
        Transform tTrans = transform;
        Vector3 tVector = new Vector3(pValues[0], pValues[1], pValues[2]);
        switch (mKind)
        {
            case Kind.Move:
                if (mLocal)
                {
                    tTrans.localPosition = tVector;
                }
                else
                {
                    tTrans.position = tVector;
                }
                break;
            case Kind.Scale:
                tTrans.localScale = tVector;
                break;
        }
    }

    private static float[] Floats(Vector3 pVector)
    {
        return new[] { pVector.x, pVector.y, pVector.z };
    }
    #endregion

    #region Easing
    private static float Ease(EaseType pEase, float pT)
    {
        switch (pEase)
        {
            case EaseType.easeOutCubic: return Out(pT, t => Mathf.Pow(t, 3f));
            case EaseType.easeOutExpo: return Out(pT, ExpoIn);
            case EaseType.easeOutBounce: return BounceOut(pT);
            case EaseType.easeOutBack: return Out(pT, BackIn);
            case EaseType.easeInOutElastic: return InOut(pT, ElasticIn);
        }
        return pT;
    }

    private static float ExpoIn(float pT) { return pT <= 0f ? 0f : Mathf.Pow(2f, 10f * (pT - 1f)); }
    private static float BackIn(float pT) { return pT * pT * (2.70158f * pT - 1.70158f); }

    private static float ElasticIn(float pT)
    {
        if (pT <= 0f || pT >= 1f)
        {
            return pT;
        }
        return -Mathf.Pow(2f, 10f * (pT - 1f)) * Mathf.Sin((pT - 1.075f) * 2f * Mathf.PI / 0.3f);
    }

    private static float BounceOut(float pT)
    {
        if (pT < 1f / 2.75f)
        {
            return 7.5625f * pT * pT;
        }
        if (pT < 2f / 2.75f)
        {
            pT -= 1.5f / 2.75f;
            return 7.5625f * pT * pT + 0.75f;
        }
        if (pT < 2.5f / 2.75f)
        {
            pT -= 2.25f / 2.75f;
            return 7.5625f * pT * pT + 0.9375f;
        }
        pT -= 2.625f / 2.75f;
        return 7.5625f * pT * pT + 0.984375f;
    }

    // The ease-out and ease-in-out of an ease-in curve.
    private static float Out(float pT, Func<float, float> pIn) { return 1f - pIn(1f - pT); }

    private static float InOut(float pT, Func<float, float> pIn)
    {
        return pT < 0.5f ? pIn(pT * 2f) * 0.5f : 1f - pIn(2f - pT * 2f) * 0.5f;
    }
    #endregion
}
