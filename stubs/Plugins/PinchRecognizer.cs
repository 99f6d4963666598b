// Stand-in for FingerGestures's PinchRecognizer (plug-in stand-in, written from the game's callers).
// A pinch: exactly two fingers whose gap changes by more than MinDelta pixels; Started, Updated on each change
// of the gap, Ended when the two fingers are no longer both down. Position is the point between them.
using System.Linq;
using UnityEngine;

public class PinchRecognizer : GestureRecognizer
{
    public float MinDelta = 5f;
    private PinchGesture mGesture;
    private bool mHasStartGap;
    private float mStartGap;

    public PinchRecognizer()
    {
        EventMessageName = "OnPinch";
    }

    protected override void Recognize()
    {
        mTracker.Update(null, null, null);
        if (mTracker.Count != 2)
        {
            mHasStartGap = false;
            if (mGesture != null)
            {
                Report(ContinuousGesturePhase.Ended, mGesture.Position, mGesture.Gap, 0f);
                mGesture = null;
            }
            return;
        }
        FingerTracker.Finger[] tFingers = mTracker.Fingers.ToArray();
        Vector2 tCentre = (tFingers[0].Position + tFingers[1].Position) * 0.5f;
        float tGap = (tFingers[0].Position - tFingers[1].Position).magnitude;
        if (!mHasStartGap)
        {
            mHasStartGap = true;
            mStartGap = tGap;
        }
        if (mGesture == null)
        {
            if (Mathf.Abs(tGap - mStartGap) > MinDelta)
            {
                mGesture = new PinchGesture { StartPosition = tCentre, Selection = PickObject(tCentre), Recognizer = this };
                Report(ContinuousGesturePhase.Started, tCentre, tGap, tGap - mStartGap);
            }
        }
        else if (tGap != mGesture.Gap || tCentre != mGesture.Position)
        {
            Report(ContinuousGesturePhase.Updated, tCentre, tGap, tGap - mGesture.Gap);
        }
    }

    private void Report(ContinuousGesturePhase pPhase, Vector2 pPosition, float pGap, float pDelta)
    {
        mGesture.Phase = pPhase;
        mGesture.Position = pPosition;
        mGesture.Gap = pGap;
        mGesture.Delta = pDelta;
        Raise(mGesture);
    }
}
