// Stand-in for iTween (plug-in stand-in, written from the game's callers).
// Each tween is an iTween component added to its target that moves, scales or turns it (or runs a value) over
// "time" seconds after "delay", eased per "easetype" (default easeOutExpo), in local space with "islocal", in real
// time with "ignoretimescale"; "looptype" none / loop / pingPong. Callbacks: "onstart", "onupdate", "oncomplete"
// (a method name sent with SendMessage to "...target" or the tweened object, with "...params"; a ValueTo's
// onupdate gets the value). A new tween of the same kind on an object replaces the running one.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad,
        easeInCubic, easeOutCubic, easeInOutCubic,
        easeInQuart, easeOutQuart, easeInOutQuart,
        easeInQuint, easeOutQuint, easeInOutQuint,
        easeInSine, easeOutSine, easeInOutSine,
        easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc,
        linear, spring,
        easeInBounce, easeOutBounce, easeInOutBounce,
        easeInBack, easeOutBack, easeInOutBack,
        easeInElastic, easeOutElastic, easeInOutElastic
    }

    public enum LoopType
    {
        none,
        pingPong
    }

    private enum Kind
    {
        Move,
        Scale,
        Rotate,
        Value
    }

    private Hashtable mArgs;
    private Kind mKind;
    private bool mFromMode;
    private float[] mFrom;
    private float[] mTo;
    private Type mValueType;
    private bool mLocal;
    private float mTime;
    private float mDelay;
    private float mElapsed;
    private EaseType mEase;
    private LoopType mLoop;
    private bool mIgnoreTimeScale;
    private bool mStarted;
    private bool mReverse;
    private bool mStopped;

    #region Launching
    public static Hashtable Hash(params object[] pArgs)
    {
        Hashtable tTable = new Hashtable();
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
        if (pKind != Kind.Value)
        {
            foreach (iTween tOld in pTarget.GetComponents<iTween>().Where(t => t.mKind == pKind))
            {
                tOld.Halt();
            }
        }
        iTween tTween = pTarget.AddComponent<iTween>();
        tTween.mArgs = pArgs;
        tTween.mKind = pKind;
        tTween.mFromMode = pFromMode;
        tTween.mLocal = pArgs.Contains("islocal") && (bool)pArgs["islocal"];
        tTween.mTime = pArgs.Contains("time") ? Convert.ToSingle(pArgs["time"]) : 1f;
        tTween.mDelay = pArgs.Contains("delay") ? Convert.ToSingle(pArgs["delay"]) : 0f;
        tTween.mEase = ParseEnum(pArgs["easetype"], EaseType.easeOutExpo);
        tTween.mLoop = ParseEnum(pArgs["looptype"], LoopType.none);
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

    private static T ParseEnum<T>(object pValue, T pDefault)
    {
        if (pValue is T)
        {
            return (T)pValue;
        }
        return pValue is string ? (T)Enum.Parse(typeof(T), (string)pValue, true) : pDefault;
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
        if (mDelay > 0f)
        {
            mDelay -= tDelta;
            return;
        }
        if (!mStarted)
        {
            mStarted = true;
            if (!mFromMode)
            {
                Prepare();
            }
            Callback("onstart", null);
            if (mStopped)
            {
                return;
            }
        }
        mElapsed += tDelta;
        float tPercent = mTime > 0f ? Mathf.Clamp01(mElapsed / mTime) : 1f;
        float tEased = Ease(mEase, mReverse ? 1f - tPercent : tPercent);
        float[] tValues = new float[mFrom.Length];
        for (int i = 0; i < tValues.Length; i++)
        {
            tValues[i] = mFrom[i] + (mTo[i] - mFrom[i]) * tEased;
        }
        Apply(tValues);
        Callback("onupdate", mKind == Kind.Value ? ToValue(tValues) : null);
        if (tPercent < 1f || mStopped)
        {
            return;
        }
        mElapsed = 0f;
        if (mLoop == LoopType.pingPong)
        {
            mReverse = !mReverse;
        }
        else if (mLoop == LoopType.none)
        {
            Halt();
            Callback("oncomplete", null);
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
                mTo = Floats(Axes(VectorArg("position", tPosition, t => mLocal ? t.localPosition : t.position)));
                break;
            case Kind.Scale:
                mFrom = Floats(tTrans.localScale);
                mTo = Floats(Axes(VectorArg("scale", tTrans.localScale, t => t.localScale)));
                break;
            case Kind.Rotate:
                Vector3 tAngles = mLocal ? tTrans.localEulerAngles : tTrans.eulerAngles;
                Vector3 tEnd = mArgs.Contains("looktarget")
                    ? Quaternion.LookRotation(VectorArg("looktarget", tTrans.position, t => t.position) - tTrans.position).eulerAngles
                    : Axes(VectorArg("rotation", tAngles, t => mLocal ? t.localEulerAngles : t.eulerAngles));
                mFrom = Floats(tAngles);
                // The shorter way round, as a turn should go.
                mTo = new[] { tAngles.x + Mathf.DeltaAngle(tAngles.x, tEnd.x), tAngles.y + Mathf.DeltaAngle(tAngles.y, tEnd.y),
                    tAngles.z + Mathf.DeltaAngle(tAngles.z, tEnd.z) };
                break;
            case Kind.Value:
                mValueType = mArgs["from"].GetType();
                mFrom = Floats(mArgs["from"]);
                mTo = Floats(mArgs["to"]);
                break;
        }
    }

    private Vector3 VectorArg(string pKey, Vector3 pDefault, Func<Transform, Vector3> pOfTransform)
    {
        object tValue = mArgs[pKey];
        Transform tTransform = tValue as Transform;
        if (tTransform != null)
        {
            return pOfTransform(tTransform);
        }
        return tValue is Vector3 ? (Vector3)tValue : pDefault;
    }

    // The single axes "x", "y", "z" override the vector's.
    private Vector3 Axes(Vector3 pValue)
    {
        for (int i = 0; i < 3; i++)
        {
            string tKey = "xyz".Substring(i, 1);
            if (mArgs.Contains(tKey))
            {
                pValue[i] = Convert.ToSingle(mArgs[tKey]);
            }
        }
        return pValue;
    }

    private void Apply(float[] pValues)
    {
        Transform tTrans = transform;
        Vector3 tVector = pValues.Length >= 3 ? new Vector3(pValues[0], pValues[1], pValues[2]) : Vector3.zero;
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
            case Kind.Rotate:
                if (mLocal)
                {
                    tTrans.localRotation = Quaternion.Euler(tVector);
                }
                else
                {
                    tTrans.rotation = Quaternion.Euler(tVector);
                }
                break;
        }
    }

    private static float[] Floats(object pValue)
    {
        if (pValue is Vector3)
        {
            Vector3 tVector = (Vector3)pValue;
            return new[] { tVector.x, tVector.y, tVector.z };
        }
        if (pValue is Vector2)
        {
            Vector2 tVector = (Vector2)pValue;
            return new[] { tVector.x, tVector.y };
        }
        if (pValue is Color)
        {
            Color tColor = (Color)pValue;
            return new[] { tColor.r, tColor.g, tColor.b, tColor.a };
        }
        return new[] { Convert.ToSingle(pValue) };
    }

    private object ToValue(float[] pValues)
    {
        if (mValueType == typeof(Vector3))
        {
            return new Vector3(pValues[0], pValues[1], pValues[2]);
        }
        if (mValueType == typeof(Vector2))
        {
            return new Vector2(pValues[0], pValues[1]);
        }
        if (mValueType == typeof(Color))
        {
            return new Color(pValues[0], pValues[1], pValues[2], pValues[3]);
        }
        return pValues[0];
    }

    private void Callback(string pKey, object pValue)
    {
        object tCallback = mArgs[pKey];
        if (tCallback == null)
        {
            return;
        }
        object tParameter = mArgs.Contains(pKey + "params") ? mArgs[pKey + "params"] : pValue;
        string tMethod = tCallback as string;
        if (tMethod != null)
        {
            GameObject tTarget = mArgs[pKey + "target"] as GameObject ?? gameObject;
            tTarget.SendMessage(tMethod, tParameter, SendMessageOptions.DontRequireReceiver);
        }
        else if (tCallback is Action<object>)
        {
            ((Action<object>)tCallback)(tParameter);
        }
        else if (tCallback is Action)
        {
            ((Action)tCallback)();
        }
    }
    #endregion

    #region Easing
    private static float Ease(EaseType pEase, float pT)
    {
        switch (pEase)
        {
            case EaseType.linear: return pT;
            case EaseType.spring: return 1f - Mathf.Cos(pT * Mathf.PI * 4.5f) * Mathf.Exp(-6f * pT);
            case EaseType.easeInQuad: return Power(pT, 2f);
            case EaseType.easeOutQuad: return Out(pT, t => Power(t, 2f));
            case EaseType.easeInOutQuad: return InOut(pT, t => Power(t, 2f));
            case EaseType.easeInCubic: return Power(pT, 3f);
            case EaseType.easeOutCubic: return Out(pT, t => Power(t, 3f));
            case EaseType.easeInOutCubic: return InOut(pT, t => Power(t, 3f));
            case EaseType.easeInQuart: return Power(pT, 4f);
            case EaseType.easeOutQuart: return Out(pT, t => Power(t, 4f));
            case EaseType.easeInOutQuart: return InOut(pT, t => Power(t, 4f));
            case EaseType.easeInQuint: return Power(pT, 5f);
            case EaseType.easeOutQuint: return Out(pT, t => Power(t, 5f));
            case EaseType.easeInOutQuint: return InOut(pT, t => Power(t, 5f));
            case EaseType.easeInSine: return SineIn(pT);
            case EaseType.easeOutSine: return Out(pT, SineIn);
            case EaseType.easeInOutSine: return InOut(pT, SineIn);
            case EaseType.easeInExpo: return ExpoIn(pT);
            case EaseType.easeOutExpo: return Out(pT, ExpoIn);
            case EaseType.easeInOutExpo: return InOut(pT, ExpoIn);
            case EaseType.easeInCirc: return CircIn(pT);
            case EaseType.easeOutCirc: return Out(pT, CircIn);
            case EaseType.easeInOutCirc: return InOut(pT, CircIn);
            case EaseType.easeInBounce: return Out(pT, BounceOut);
            case EaseType.easeOutBounce: return BounceOut(pT);
            case EaseType.easeInOutBounce: return InOut(pT, t => Out(t, BounceOut));
            case EaseType.easeInBack: return BackIn(pT);
            case EaseType.easeOutBack: return Out(pT, BackIn);
            case EaseType.easeInOutBack: return InOut(pT, BackIn);
            case EaseType.easeInElastic: return ElasticIn(pT);
            case EaseType.easeOutElastic: return Out(pT, ElasticIn);
            case EaseType.easeInOutElastic: return InOut(pT, ElasticIn);
        }
        return pT;
    }

    private static float Power(float pT, float pPower) { return Mathf.Pow(pT, pPower); }
    private static float SineIn(float pT) { return 1f - Mathf.Cos(pT * Mathf.PI * 0.5f); }
    private static float ExpoIn(float pT) { return pT <= 0f ? 0f : Mathf.Pow(2f, 10f * (pT - 1f)); }
    private static float CircIn(float pT) { return 1f - Mathf.Sqrt(Mathf.Max(0f, 1f - pT * pT)); }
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
