// Stand-in for FingerGestures's FingerDownDetector (plug-in stand-in, written from the game's callers).
public class FingerDownDetector : GestureRecognizer
{
    public FingerDownDetector()
    {
        EventMessageName = "OnFingerDown";
    }

    protected override void Recognize()
    {
        mTracker.Update(f => Raise(new FingerDownEvent { Position = f.Position, FingerIndex = f.Id, Selection = PickObject(f.Position) }), null, null);
    }
}
