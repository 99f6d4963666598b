// Stand-in for NGUI's UIDragDropItem (plug-in stand-in, written from the game's callers).
// The object follows the finger while the UI camera drags it.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    private void OnDrag(Vector2 pDelta)
    {
        UICamera.MouseOrTouch tTouch = UICamera.currentTouch;
        Camera tCamera = tTouch == null ? null : tTouch.pressedCam;
        if (!enabled || tCamera == null)
        {
            return;
        }
        Vector3 tNow = tTouch.pos;
        Vector3 tBefore = tTouch.pos - pDelta;
        transform.position += tCamera.ScreenToWorldPoint(tNow) - tCamera.ScreenToWorldPoint(tBefore);
    }
}
