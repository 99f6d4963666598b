// Stand-in for NGUI's TweenScale (plug-in stand-in, written from the game's callers).
using UnityEngine;

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float pFactor, bool pIsFinished)
    {
        value = from * (1f - pFactor) + to * pFactor;
    }
}
