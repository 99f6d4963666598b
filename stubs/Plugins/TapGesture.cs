// Stand-in for FingerGestures's TapGesture (plug-in stand-in, written from the game's callers).
public class TapGesture : Gesture
{
}
