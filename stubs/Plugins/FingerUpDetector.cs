// Stand-in for FingerGestures's FingerUpDetector (plug-in stand-in, written from the game's callers).
using UnityEngine;

public class FingerUpDetector : GestureRecognizer
{
    public FingerUpDetector()
    {
        EventMessageName = "OnFingerUp";
    }

    protected override void Recognize()
    {
        mTracker.Update(null, null, f => Raise(new FingerUpEvent { Position = f.Position, FingerIndex = f.Id,
            Selection = PickObject(f.Position), TimeHeldDown = Time.realtimeSinceStartup - f.StartTime }));
    }
}
