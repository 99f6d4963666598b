// Stand-in for FingerGestures's GestureRecognizer (plug-in stand-in, written from the game's callers).
// The base of the recognizers and finger detectors: each reads the host's touches in LateUpdate (after UICamera
// has handled them in Update) and sends its message (EventMessageName) with the gesture to its own GameObject.
using UnityEngine;

public abstract class GestureRecognizer : MonoBehaviour
{
    public string EventMessageName;
    internal readonly FingerTracker mTracker = new FingerTracker();

    protected abstract void Recognize();

    private void LateUpdate()
    {
        Recognize();
    }

    protected void Raise(object pGesture)
    {
        gameObject.SendMessage(EventMessageName, pGesture, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>The object under a screen point, by a ray from Camera.main against what it sees.</summary>
    public static GameObject PickObject(Vector2 pPosition)
    {
        Camera tCamera = Camera.main;
        RaycastHit tHit;
        if (tCamera == null || !Physics.Raycast(tCamera.ScreenPointToRay(pPosition), out tHit, Mathf.Infinity, tCamera.cullingMask))
        {
            return null;
        }
        return tHit.collider.gameObject;
    }
}
