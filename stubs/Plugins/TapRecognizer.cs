// Stand-in for FingerGestures's TapRecognizer (plug-in stand-in, written from the game's callers).
// A tap: one finger down and up within MaxDuration seconds, moving less than MoveTolerance pixels.
using UnityEngine;

public class TapRecognizer : GestureRecognizer
{
    public float MaxDuration = 0.5f;
    public float MoveTolerance = 10f;

    public TapRecognizer()
    {
        EventMessageName = "OnTap";
    }

    protected override void Recognize()
    {
        mTracker.Update(OnDown, OnMove, OnUp);
    }

    private void OnDown(FingerTracker.Finger pFinger)
    {
        if (mTracker.Count > 1)
        {
            foreach (FingerTracker.Finger tFinger in mTracker.Fingers)
            {
                tFinger.Cancelled = true;
            }
        }
    }

    private void OnMove(FingerTracker.Finger pFinger)
    {
        if ((pFinger.Position - pFinger.StartPosition).magnitude >= MoveTolerance)
        {
            pFinger.Cancelled = true;
        }
    }

    private void OnUp(FingerTracker.Finger pFinger)
    {
        if (pFinger.Cancelled || Time.realtimeSinceStartup - pFinger.StartTime > MaxDuration)
        {
            return;
        }
        Raise(new TapGesture { Position = pFinger.Position, StartPosition = pFinger.StartPosition,
            Selection = PickObject(pFinger.Position), Recognizer = this });
    }
}
