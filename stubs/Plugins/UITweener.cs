// Stand-in for NGUI's UITweener (plug-in stand-in, written from the game's callers).
// The base of the tweens: while enabled, after delay, the factor runs 0..1 over duration (in real time when
// ignoreTimeScale), shaped by method, in the direction last played; Once stops at the end and disables itself;
// Loop starts over; PingPong turns round.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
        BounceOut
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong
    }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    public int tweenGroup;

    private bool mStarted;
    private float mStartTime;
    private float mFactor;
    private float mAmountPerDelta = 1f;

    #region State
    public float amountPerDelta
    {
        get
        {
            float tAmount = duration > 0f ? 1f / duration : 1000f;
            return mAmountPerDelta < 0f ? -tAmount : tAmount;
        }
    }
    #endregion

    #region Playing
    private void Update()
    {
        float tDelta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float tTime = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = tTime + delay;
        }
        if (tTime < mStartTime)
        {
            return;
        }
        mFactor += amountPerDelta * tDelta;
        if (style == Style.Loop && mFactor > 1f)
        {
            mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
            mAmountPerDelta = -mAmountPerDelta;
        }
        if (style == Style.Once && (duration <= 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            return;
        }
        Sample(mFactor, false);
    }

    public void Play(bool pForward)
    {
        mAmountPerDelta = pForward ? 1f : -1f;
        enabled = true;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    public void Toggle()
    {
        Play(mFactor <= 0f);
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mAmountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }
    #endregion

    #region Sampling
    public void Sample(float pFactor, bool pIsFinished)
    {
        float tValue = Mathf.Clamp01(pFactor);
        switch (method)
        {
            case Method.EaseIn:
                tValue = 1f - Mathf.Cos(tValue * Mathf.PI * 0.5f);
                break;
            case Method.EaseOut:
                tValue = Mathf.Sin(tValue * Mathf.PI * 0.5f);
                break;
            case Method.EaseInOut:
                tValue = (1f - Mathf.Cos(tValue * Mathf.PI)) * 0.5f;
                break;
            case Method.BounceIn:
                tValue = 1f - BounceOut(1f - tValue);
                break;
            case Method.BounceOut:
                tValue = BounceOut(tValue);
                break;
        }
        OnUpdate(tValue, pIsFinished);
    }

    private static float BounceOut(float pValue)
    {
        if (pValue < 1f / 2.75f)
        {
            return 7.5625f * pValue * pValue;
        }
        if (pValue < 2f / 2.75f)
        {
            pValue -= 1.5f / 2.75f;
            return 7.5625f * pValue * pValue + 0.75f;
        }
        if (pValue < 2.5f / 2.75f)
        {
            pValue -= 2.25f / 2.75f;
            return 7.5625f * pValue * pValue + 0.9375f;
        }
        pValue -= 2.625f / 2.75f;
        return 7.5625f * pValue * pValue + 0.984375f;
    }

    protected abstract void OnUpdate(float pFactor, bool pIsFinished);
    #endregion
}
