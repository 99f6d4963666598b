// Stand-in for NGUI's UIEventListener (plug-in stand-in, written from the game's callers).
// Hands the UI camera's messages on the object to the delegates set on it.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject pObject);
    public delegate void BoolDelegate(GameObject pObject, bool pState);
    public delegate void VectorDelegate(GameObject pObject, Vector2 pDelta);

    /// <summary>
    /// Only click, press and the three drag events are relayed here; NGUI's listener also has
    /// hover, select, scroll, drop and key delegates.
    /// </summary>
    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VoidDelegate onDragStart;
    public VectorDelegate onDrag;
    public VoidDelegate onDragEnd;

    public static UIEventListener Get(GameObject pObject)
    {
        return pObject.GetComponent<UIEventListener>() ?? pObject.AddComponent<UIEventListener>();
    }

    private void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    private void OnPress(bool pPressed)
    {
        if (onPress != null)
        {
            onPress(gameObject, pPressed);
        }
    }

    private void OnDragStart()
    {
        if (onDragStart != null)
        {
            onDragStart(gameObject);
        }
    }

    private void OnDrag(Vector2 pDelta)
    {
        if (onDrag != null)
        {
            onDrag(gameObject, pDelta);
        }
    }

    private void OnDragEnd()
    {
        if (onDragEnd != null)
        {
            onDragEnd(gameObject);
        }
    }
}
