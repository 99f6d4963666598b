// Stand-in for FingerGestures's ContinuousGesturePhase (plug-in stand-in, written from the game's callers).
public enum ContinuousGesturePhase
{
    Started = 1,
    Updated = 2,
    Ended = 3
}
