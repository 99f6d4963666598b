// Stand-in for FingerGestures's ContinuousGesture (plug-in stand-in, written from the game's callers).
public abstract class ContinuousGesture : Gesture
{
    public ContinuousGesturePhase Phase { get; set; }
}
