// Stand-in for FingerGestures's Gesture (plug-in stand-in, written from the game's callers).
// What every recognised gesture carries: where, where it began, the object under the finger and its recognizer.
using UnityEngine;

public abstract class Gesture
{
    public Vector2 Position { get; set; }
    public Vector2 StartPosition { get; set; }
    public GameObject Selection { get; set; }
    public GestureRecognizer Recognizer { get; set; }
}
