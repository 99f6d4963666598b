using System;

namespace TallenorCommon.SceneManagement
{
    /// <summary>
    /// The touch gestures a scene accepts; a scene combines the ones it handles into one value.
    /// </summary>
    [Flags]
    public enum TallenorGestureType
    {
        Tap = 1 << 0,
        Down = 1 << 1,
        Up = 1 << 2,
        Drag = 1 << 3,
        TwoFingerDrag = 1 << 4,
        Swipe = 1 << 5,
        Pinch = 1 << 6
    }
}
