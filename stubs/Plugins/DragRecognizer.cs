// Stand-in for FingerGestures's DragRecognizer (plug-in stand-in, written from the game's callers).
// A drag: one finger moving more than MoveTolerance pixels; Started, Updated on each move, Ended when it lifts
// (or when a second finger comes down).
using UnityEngine;

public class DragRecognizer : GestureRecognizer
{
    public float MoveTolerance = 10f;
    private DragGesture mGesture;
    private int mFingerId;

    public DragRecognizer()
    {
        EventMessageName = "OnDrag";
    }

    protected override void Recognize()
    {
        mTracker.Update(OnDown, OnMove, OnUp);
    }

    private void OnDown(FingerTracker.Finger pFinger)
    {
        if (mGesture != null && mTracker.Count > 1)
        {
            End(Vector2.zero);
        }
    }

    private void OnMove(FingerTracker.Finger pFinger)
    {
        if (mGesture == null)
        {
            if (mTracker.Count == 1 && (pFinger.Position - pFinger.StartPosition).magnitude > MoveTolerance)
            {
                mFingerId = pFinger.Id;
                mGesture = new DragGesture { StartPosition = pFinger.StartPosition, Selection = PickObject(pFinger.StartPosition), Recognizer = this };
                Report(ContinuousGesturePhase.Started, pFinger.Position, pFinger.Position - pFinger.StartPosition);
            }
        }
        else if (pFinger.Id == mFingerId)
        {
            Report(ContinuousGesturePhase.Updated, pFinger.Position, pFinger.Position - pFinger.PreviousPosition);
        }
    }

    private void OnUp(FingerTracker.Finger pFinger)
    {
        if (mGesture != null && pFinger.Id == mFingerId)
        {
            End(Vector2.zero);
        }
    }

    private void End(Vector2 pDelta)
    {
        Report(ContinuousGesturePhase.Ended, mGesture.Position, pDelta);
        mGesture = null;
    }

    private void Report(ContinuousGesturePhase pPhase, Vector2 pPosition, Vector2 pDelta)
    {
        DragGesture tGesture = mGesture;
        tGesture.Phase = pPhase;
        tGesture.Position = pPosition;
        tGesture.DeltaMove = pDelta;
        tGesture.TotalMove = pPosition - tGesture.StartPosition;
        Raise(tGesture);
    }
}
