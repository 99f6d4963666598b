// Stand-in helper, not a plug-in type (plug-in stand-in, written from the game's callers): reads the host's
// touches (or the mouse when there are none) into fingers that go down, move and go up. UICamera and the
// FingerGestures recognizers each keep one.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

internal sealed class FingerTracker
{
    internal sealed class Finger
    {
        public int Id;
        public Vector2 StartPosition;
        public Vector2 Position;
        public Vector2 PreviousPosition;
        public float StartTime;
        public bool Cancelled;
    }

    private readonly Dictionary<int, Finger> mFingers = new Dictionary<int, Finger>();

    internal int Count
    {
        get { return mFingers.Count; }
    }

    internal IEnumerable<Finger> Fingers
    {
        get { return mFingers.Values; }
    }

    /// <summary>Reads this frame's touches and calls the handlers in the order things happened.</summary>
    internal void Update(Action<Finger> pDown, Action<Finger> pMove, Action<Finger> pUp)
    {
        HashSet<int> tSeen = new HashSet<int>();
        foreach (Touch tTouch in Read())
        {
            tSeen.Add(tTouch.fingerId);
            Finger tFinger;
            bool tKnown = mFingers.TryGetValue(tTouch.fingerId, out tFinger);
            if (tTouch.phase == TouchPhase.Began)
            {
                if (tKnown)
                {
                    Lift(tFinger, pUp);
                }
                tFinger = new Finger { Id = tTouch.fingerId, StartPosition = tTouch.position, Position = tTouch.position,
                    PreviousPosition = tTouch.position, StartTime = Time.realtimeSinceStartup };
                mFingers[tFinger.Id] = tFinger;
                Call(pDown, tFinger);
                continue;
            }
            if (!tKnown)
            {
                continue;
            }
            tFinger.PreviousPosition = tFinger.Position;
            tFinger.Position = tTouch.position;
            if (tFinger.Position != tFinger.PreviousPosition)
            {
                Call(pMove, tFinger);
            }
            if (tTouch.phase == TouchPhase.Ended || tTouch.phase == TouchPhase.Canceled)
            {
                Lift(tFinger, pUp);
            }
        }
        // A finger the host no longer reports has gone up where it was last seen.
        foreach (Finger tFinger in mFingers.Values.Where(f => !tSeen.Contains(f.Id)).ToArray())
        {
            tFinger.PreviousPosition = tFinger.Position;
            Lift(tFinger, pUp);
        }
    }

    private void Lift(Finger pFinger, Action<Finger> pUp)
    {
        mFingers.Remove(pFinger.Id);
        Call(pUp, pFinger);
    }

    private static void Call(Action<Finger> pHandler, Finger pFinger)
    {
        if (pHandler != null)
        {
            pHandler(pFinger);
        }
    }

    // The touches of this frame; without touches the mouse's left button is finger 0.
    private static List<Touch> Read()
    {
        List<Touch> tTouches = new List<Touch>(Input.touches);
        if (tTouches.Count > 0)
        {
            return tTouches;
        }
        Vector2 tMouse = Input.mousePosition;
        bool tDown = Input.GetMouseButtonDown(0);
        if (tDown)
        {
            tTouches.Add(new Touch(0, tMouse, Vector2.zero, Time.deltaTime, 1, TouchPhase.Began));
        }
        if (Input.GetMouseButton(0) && !tDown)
        {
            tTouches.Add(new Touch(0, tMouse, Vector2.zero, Time.deltaTime, 1, TouchPhase.Moved));
        }
        if (Input.GetMouseButtonUp(0))
        {
            tTouches.Add(new Touch(0, tMouse, Vector2.zero, Time.deltaTime, 1, TouchPhase.Ended));
        }
        return tTouches;
    }
}
