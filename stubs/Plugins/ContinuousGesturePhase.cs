// Stand-in for FingerGestures's ContinuousGesturePhase (plug-in stand-in, written from the game's callers).
public enum ContinuousGesturePhase
{
    None,
    Started,
    Updated,
    Ended
}
