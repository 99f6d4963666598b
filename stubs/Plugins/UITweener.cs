// Stand-in for NGUI's UITweener (plug-in stand-in, written from the game's callers).
// The base of the tweens: while enabled, the factor runs 0..1 over duration (in real time when ignoreTimeScale),
// in the direction last played; Once stops at the end and disables itself; PingPong turns round.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        PingPong
    }

    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float duration = 1f;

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
        mFactor += amountPerDelta * tDelta;
        if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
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
    #endregion

    #region Sampling
    public void Sample(float pFactor, bool pIsFinished)
    {
        OnUpdate(Mathf.Clamp01(pFactor), pIsFinished);
    }

    protected abstract void OnUpdate(float pFactor, bool pIsFinished);
    #endregion
}
