// Stand-in for Unity's UnityEngine.Input (engine stand-in, written from the game's callers).
// The host feeds keys, the mouse and touches; "down" and "up" last for the frame that follows the change.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> sHeld = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> sDownNext = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> sUpNext = new HashSet<KeyCode>();
        private static HashSet<KeyCode> sDown = new HashSet<KeyCode>();
        private static HashSet<KeyCode> sUp = new HashSet<KeyCode>();
        private static Touch[] sTouches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }

        /// <summary>Not Unity: the host presses (true) or releases (false) a key.</summary>
        public static void SetKey(KeyCode pKey, bool pDown)
        {
            if (pDown && sHeld.Add(pKey))
            {
                sDownNext.Add(pKey);
            }
            else if (!pDown && sHeld.Remove(pKey))
            {
                sUpNext.Add(pKey);
            }
        }

        /// <summary>Not Unity: the host moves the mouse or finger (button 0 held or not).</summary>
        public static void SetMouse(Vector3 pPosition, bool pButtonDown)
        {
            mousePosition = pPosition;
            SetKey(KeyCode.Mouse0, pButtonDown);
        }

        /// <summary>Not Unity: the touches of the coming frame.</summary>
        public static void SetTouches(Touch[] pTouches)
        {
            sTouches = pTouches ?? new Touch[0];
        }

        internal static void BeginFrame()
        {
            sDown = new HashSet<KeyCode>(sDownNext);
            sUp = new HashSet<KeyCode>(sUpNext);
            sDownNext.Clear();
            sUpNext.Clear();
        }

        internal static void Reset()
        {
            sHeld.Clear();
            sDownNext.Clear();
            sUpNext.Clear();
            sDown.Clear();
            sUp.Clear();
            sTouches = new Touch[0];
            mousePosition = Vector3.zero;
        }

        public static bool GetKey(KeyCode pKey) { return sHeld.Contains(pKey); }
        public static bool GetKeyDown(KeyCode pKey) { return sDown.Contains(pKey); }
        public static bool GetKeyUp(KeyCode pKey) { return sUp.Contains(pKey); }
        public static bool GetMouseButton(int pButton) { return GetKey(KeyCode.Mouse0 + pButton); }
        public static bool GetMouseButtonDown(int pButton) { return GetKeyDown(KeyCode.Mouse0 + pButton); }
        public static bool GetMouseButtonUp(int pButton) { return GetKeyUp(KeyCode.Mouse0 + pButton); }
        public static Touch[] touches { get { return sTouches.ToArray(); } }
    }
}
