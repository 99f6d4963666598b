// Stand-in for FingerGestures's FingerUpEvent (plug-in stand-in, written from the game's callers).
public class FingerUpEvent : FingerEvent
{
    public float TimeHeldDown { get; set; }
}
