// Stand-in for NGUI's UICamera (plug-in stand-in, written from the game's callers).
// Turns the host's touches (or the mouse when there are none) into NGUI events on the topmost UI collider under
// the finger: a ray from each UICamera's camera (highest camera depth first) against colliders on layers in its
// cullingMask and eventReceiverMask; topmost = highest widget raycastDepth, then nearest. The events go out with
// SendMessage (so UIEventListener hears them): OnPress(true) on touch down; OnDragStart, then OnDrag(delta) while
// the finger moves more than 10 px (the first OnDrag carries the whole move so far); on lift OnDragEnd,
// OnPress(false), then OnClick if it was no drag and the finger is still over the pressed object. The first
// enabled UICamera handles the input, in its Update.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 lastPos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public GameObject pressed;
        public GameObject current;
        public GameObject dragged;
        public Camera pressedCam;
        public bool dragStarted;
    }

    private const float DragThreshold = 10f;

    public static MouseOrTouch currentTouch;
    public static Camera currentCamera;
    public static RaycastHit lastHit;

    public LayerMask eventReceiverMask = -1;
    public bool allowMultiTouch = true;

    private readonly FingerTracker mTracker = new FingerTracker();
    private readonly Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();

    #region Lookup
    /// <summary>The enabled UICameras of the scene, highest camera depth first.</summary>
    public static List<UICamera> list
    {
        get
        {
            return FindObjectsOfType<UICamera>().Where(u => u.enabled && u.cachedCamera != null)
                .OrderByDescending(u => u.cachedCamera.depth).ToList();
        }
    }

    public static UICamera eventHandler
    {
        get { return list.FirstOrDefault(); }
    }

    public Camera cachedCamera
    {
        get { return GetComponent<Camera>() ?? GetComponentInChildren<Camera>(); }
    }

    public static UICamera FindCameraForLayer(int pLayer)
    {
        return list.FirstOrDefault(u => (u.cachedCamera.cullingMask & (1 << pLayer)) != 0);
    }

    /// <summary>True if a UI collider is under the screen point; lastHit is then that collider's hit.</summary>
    public static bool Raycast(Vector3 pPosition)
    {
        foreach (UICamera tUICamera in list)
        {
            Camera tCamera = tUICamera.cachedCamera;
            Vector3 tViewport = tCamera.ScreenToViewportPoint(pPosition);
            if (tViewport.x < 0f || tViewport.x > 1f || tViewport.y < 0f || tViewport.y > 1f)
            {
                continue;
            }
            RaycastHit[] tHits = Physics.RaycastAll(tCamera.ScreenPointToRay(pPosition), tCamera.farClipPlane - tCamera.nearClipPlane,
                tCamera.cullingMask & tUICamera.eventReceiverMask);
            bool tFound = false;
            int tBestDepth = int.MinValue;
            foreach (RaycastHit tHit in tHits)
            {
                GameObject tObject = tHit.collider.gameObject;
                UIWidget tWidget = tObject.GetComponent<UIWidget>();
                UIPanel tPanel = tWidget != null ? tWidget.panel : tObject.GetComponentInParent<UIPanel>();
                if (tPanel != null && !tPanel.IsVisible(tHit.point))
                {
                    continue;
                }
                int tDepth = RaycastDepth(tObject);
                if (!tFound || tDepth > tBestDepth)
                {
                    tFound = true;
                    tBestDepth = tDepth;
                    lastHit = tHit;
                }
            }
            if (tFound)
            {
                currentCamera = tCamera;
                return true;
            }
        }
        lastHit = new RaycastHit();
        return false;
    }

    private static int RaycastDepth(GameObject pObject)
    {
        UIWidget tWidget = pObject.GetComponent<UIWidget>();
        if (tWidget != null)
        {
            return tWidget.raycastDepth;
        }
        UIWidget[] tWidgets = pObject.GetComponentsInChildren<UIWidget>();
        return tWidgets.Length == 0 ? 0 : tWidgets.Max(w => w.raycastDepth);
    }

    private static GameObject ObjectUnder(Vector2 pPosition)
    {
        return Raycast(pPosition) ? lastHit.collider.gameObject : null;
    }
    #endregion

    #region Events
    private void Update()
    {
        if (eventHandler != this)
        {
            return;
        }
        mTracker.Update(OnFingerDown, OnFingerMove, OnFingerUp);
    }

    private static void Notify(GameObject pObject, string pMessage, object pValue)
    {
        if (pObject != null && pObject.activeInHierarchy)
        {
            pObject.SendMessage(pMessage, pValue, SendMessageOptions.DontRequireReceiver);
        }
    }

    private MouseOrTouch Begin(FingerTracker.Finger pFinger)
    {
        MouseOrTouch tTouch;
        if (!mTouches.TryGetValue(pFinger.Id, out tTouch))
        {
            return null;
        }
        currentTouch = tTouch;
        tTouch.lastPos = tTouch.pos;
        tTouch.pos = pFinger.Position;
        tTouch.delta = tTouch.pos - tTouch.lastPos;
        tTouch.current = ObjectUnder(tTouch.pos);
        return tTouch;
    }

    private void OnFingerDown(FingerTracker.Finger pFinger)
    {
        if (!allowMultiTouch && mTouches.Count > 0)
        {
            return;
        }
        mTouches[pFinger.Id] = new MouseOrTouch { pos = pFinger.Position, lastPos = pFinger.Position };
        MouseOrTouch tTouch = Begin(pFinger);
        tTouch.pressed = tTouch.current;
        tTouch.pressedCam = tTouch.current != null ? currentCamera : null;
        Notify(tTouch.pressed, "OnPress", true);
    }

    private void OnFingerMove(FingerTracker.Finger pFinger)
    {
        MouseOrTouch tTouch = Begin(pFinger);
        if (tTouch == null)
        {
            return;
        }
        tTouch.totalDelta += tTouch.delta;
        if (tTouch.pressed == null)
        {
            return;
        }
        if (!tTouch.dragStarted)
        {
            if (tTouch.totalDelta.magnitude <= DragThreshold)
            {
                return;
            }
            tTouch.dragStarted = true;
            tTouch.dragged = tTouch.pressed;
            Notify(tTouch.dragged, "OnDragStart", null);
            Notify(tTouch.dragged, "OnDrag", tTouch.totalDelta);
            return;
        }
        Notify(tTouch.dragged, "OnDrag", tTouch.delta);
    }

    private void OnFingerUp(FingerTracker.Finger pFinger)
    {
        MouseOrTouch tTouch = Begin(pFinger);
        if (tTouch == null)
        {
            return;
        }
        mTouches.Remove(pFinger.Id);
        if (tTouch.dragStarted)
        {
            Notify(tTouch.dragged, "OnDragEnd", null);
        }
        Notify(tTouch.pressed, "OnPress", false);
        if (!tTouch.dragStarted && tTouch.pressed != null && tTouch.current == tTouch.pressed)
        {
            Notify(tTouch.pressed, "OnClick", null);
        }
    }
    #endregion
}
