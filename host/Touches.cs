using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace GameHost
{
    /// <summary>
    /// The finger on the screen: the host's touch commands feed touches (and the mouse, as a device does) to
    /// Input and run the frames, so the UI camera and the gesture recognizers see them as on a device.
    /// </summary>
    public static class Touches
    {
        private const int MoveFrames = 10;
        private const float PinchGap = 200f;
        private static Vector2? sHeld;

        #region Commands
        /// <summary>Finger down on the object for one frame, up on the next.</summary>
        public static void Tap(Host pHost, string pName)
        {
            Vector2 tPosition = ScreenPositionOf(Need(pName));
            Fingers(pHost, TouchPhase.Began, tPosition);
            Fingers(pHost, TouchPhase.Ended, tPosition);
            Lift();
        }

        public static void Press(Host pHost, string pName)
        {
            Vector2 tPosition = ScreenPositionOf(Need(pName));
            Fingers(pHost, TouchPhase.Began, tPosition);
            sHeld = tPosition;
            Input.SetTouches(new[] { new Touch(0, tPosition, Vector2.zero, Host.FrameTime, 1, TouchPhase.Stationary) });
        }

        public static void Release(Host pHost)
        {
            if (sHeld == null)
            {
                throw new InvalidOperationException("no finger is pressed");
            }
            Fingers(pHost, TouchPhase.Ended, sHeld.Value);
            Lift();
        }

        /// <summary>The pressed finger moves DX, DY pixels over ten frames and stays down.</summary>
        public static void Move(Host pHost, float pDx, float pDy)
        {
            if (sHeld == null)
            {
                throw new InvalidOperationException("no finger is pressed");
            }
            Vector2 tStart = sHeld.Value;
            Vector2 tMove = new Vector2(pDx, pDy);
            for (int i = 1; i <= MoveFrames; i++)
            {
                Fingers(pHost, TouchPhase.Moved, tStart + tMove * ((float)i / MoveFrames));
            }
            sHeld = tStart + tMove;
            Input.SetTouches(new[] { new Touch(0, sHeld.Value, Vector2.zero, Host.FrameTime, 1, TouchPhase.Stationary) });
        }

        /// <summary>From the object (or the screen centre for "-"), DX, DY pixels over ten frames, then up.</summary>
        public static void Drag(Host pHost, string pName, float pDx, float pDy)
        {
            Vector2 tStart = pName == "-" ? Centre() : ScreenPositionOf(Need(pName));
            Vector2 tMove = new Vector2(pDx, pDy);
            Fingers(pHost, TouchPhase.Began, tStart);
            for (int i = 1; i <= MoveFrames; i++)
            {
                Fingers(pHost, TouchPhase.Moved, tStart + tMove * ((float)i / MoveFrames));
            }
            Fingers(pHost, TouchPhase.Ended, tStart + tMove);
            Lift();
        }

        /// <summary>Two fingers either side of the screen centre whose gap changes by DELTA pixels over ten frames.</summary>
        public static void Pinch(Host pHost, float pDelta)
        {
            // Two fingers do not pass through each other: they come at most to 10 pixels apart.
            pDelta = Mathf.Max(pDelta, 10f - PinchGap);
            Vector2 tCentre = Centre();
            Fingers(pHost, TouchPhase.Began, Pair(tCentre, PinchGap));
            for (int i = 1; i <= MoveFrames; i++)
            {
                Fingers(pHost, TouchPhase.Moved, Pair(tCentre, PinchGap + pDelta * i / MoveFrames));
            }
            Fingers(pHost, TouchPhase.Ended, Pair(tCentre, PinchGap + pDelta));
            Lift();
        }

        /// <summary>The back key (Escape) down for a frame, then up.</summary>
        public static void Back(Host pHost)
        {
            Input.SetKey(KeyCode.Escape, true);
            pHost.Frames(1);
            Input.SetKey(KeyCode.Escape, false);
            pHost.Frames(1);
        }
        #endregion

        #region Screen
        /// <summary>Where the object is on the screen: its collider's centre (or its position) through the UI
        /// camera that draws its layer, else through the main camera.</summary>
        public static Vector2 ScreenPositionOf(GameObject pObject)
        {
            Collider tCollider = pObject.collider;
            Vector3 tWorld = tCollider != null ? tCollider.bounds.center : pObject.transform.position;
            Camera tCamera = UICamera.list.Select(u => u.cachedCamera).FirstOrDefault(c => (c.cullingMask & (1 << pObject.layer)) != 0)
                ?? Camera.main;
            if (tCamera == null)
            {
                throw new InvalidOperationException("no camera sees " + pObject.name);
            }
            Vector3 tScreen = tCamera.WorldToScreenPoint(tWorld);
            return new Vector2(tScreen.x, tScreen.y);
        }

        private static Vector2 Centre()
        {
            return new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
        }

        private static Vector2[] Pair(Vector2 pCentre, float pGap)
        {
            return new[] { pCentre - new Vector2(pGap * 0.5f, 0f), pCentre + new Vector2(pGap * 0.5f, 0f) };
        }

        private static GameObject Need(string pName)
        {
            GameObject tObject = Host.FindObject(pName);
            if (tObject == null)
            {
                throw new ArgumentException("no object " + pName);
            }
            return tObject;
        }
        #endregion

        #region Fingers
        // One frame with the fingers in this phase at these places; the mouse follows the first finger.
        private static void Fingers(Host pHost, TouchPhase pPhase, params Vector2[] pPositions)
        {
            Touch[] tTouches = new Touch[pPositions.Length];
            for (int i = 0; i < pPositions.Length; i++)
            {
                tTouches[i] = new Touch(i, pPositions[i], Vector2.zero, Host.FrameTime, 1, pPhase);
            }
            Input.SetTouches(tTouches);
            Input.SetMouse(pPositions[0], pPhase != TouchPhase.Ended);
            pHost.Frames(1);
        }

        private static void Lift()
        {
            sHeld = null;
            Input.SetTouches(null);
        }
        #endregion
    }
}
