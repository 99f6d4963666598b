// Stand-in for FingerGestures's DragGesture (plug-in stand-in, written from the game's callers).
using UnityEngine;

public class DragGesture : ContinuousGesture
{
    /// <summary>The move since the last report; at Started, the whole move that started the drag.</summary>
    public Vector2 DeltaMove { get; set; }
    public Vector2 TotalMove { get; set; }
}
