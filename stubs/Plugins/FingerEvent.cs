// Stand-in for FingerGestures's FingerEvent (plug-in stand-in, written from the game's callers).
using UnityEngine;

public abstract class FingerEvent
{
    public Vector2 Position { get; set; }
    /// <summary>The touch's finger id (0 for the mouse).</summary>
    public int FingerIndex { get; set; }
    public GameObject Selection { get; set; }
}
