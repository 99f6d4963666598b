// Stand-in for FingerGestures's PinchGesture (plug-in stand-in, written from the game's callers).
public class PinchGesture : ContinuousGesture
{
    /// <summary>The change of the gap between the two fingers since the last report, in pixels.</summary>
    public float Delta { get; set; }
    public float Gap { get; set; }
}
