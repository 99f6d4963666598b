// Stand-in for NGUI's TweenPosition (plug-in stand-in, written from the game's callers).
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.zero;

    public Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void OnUpdate(float pFactor, bool pIsFinished)
    {
        value = from * (1f - pFactor) + to * pFactor;
    }
}
