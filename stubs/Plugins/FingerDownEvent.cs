// Stand-in for FingerGestures's FingerDownEvent (plug-in stand-in, written from the game's callers).
public class FingerDownEvent : FingerEvent
{
}
