// Stand-in for NGUI's TweenRotation (plug-in stand-in, written from the game's callers).
// Turns by Euler angles, so a tween from 0 to 360 makes a whole turn.
using UnityEngine;

public class TweenRotation : UITweener
{
    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.zero;

    public Quaternion value
    {
        get { return transform.localRotation; }
        set { transform.localRotation = value; }
    }

    protected override void OnUpdate(float pFactor, bool pIsFinished)
    {
        value = Quaternion.Euler(from * (1f - pFactor) + to * pFactor);
    }
}
