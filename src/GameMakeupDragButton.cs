using System;
using UnityEngine;

/// <summary>
/// A makeup icon the player drags onto the face. Pressing it raises onPress; while AllowDrag, a drag moves
/// it with the finger, raising onDragStart, onDragUpdate at each move and onDragEnd, and then it goes back
/// to its place. makeupPoint is the tip that paints; while Selected (dragged) it shows from pressedAtlas.
/// </summary>
public class GameMakeupDragButton : MonoBehaviour
{
    public Transform makeupPoint;
    public UIAtlas pressedAtlas;
    public event Action<GameObject, bool> onPress;
    public event Action<GameObject> onDragStart;
    public event Action<GameObject> onDragUpdate;
    public event Action<GameObject> onDragEnd;
    private bool mAllowDrag = true;
    private bool mDragging;
    private bool mSelected;
    private Vector3 mOrigin;
    private UIAtlas mAtlas;

    public bool AllowDrag
    {
        get { return mAllowDrag; }
        set { mAllowDrag = value; }
    }

    public bool Selected
    {
        get { return mSelected; }
        set
        {
            UISprite tSprite = GetComponent<UISprite>();
            if (value != mSelected && tSprite != null && pressedAtlas != null)
            {
                if (value)
                {
                    mAtlas = tSprite.atlas;
                }
                tSprite.atlas = value ? pressedAtlas : mAtlas;
            }
            mSelected = value;
        }
    }

    private void OnPress(bool pIsDown)
    {
        if (onPress != null)
        {
            onPress(gameObject, pIsDown);
        }
    }

    private void OnDragStart()
    {
        if (!mAllowDrag)
        {
            return;
        }
        mDragging = true;
        mOrigin = transform.localPosition;
        Selected = true;
        Raise(onDragStart);
    }

    private void OnDrag(Vector2 pDelta)
    {
        UICamera.MouseOrTouch tTouch = UICamera.currentTouch;
        if (!mDragging || tTouch == null || tTouch.pressedCam == null)
        {
            return;
        }
        Vector3 tNow = tTouch.pos;
        transform.position += tTouch.pressedCam.ScreenToWorldPoint(tNow) - tTouch.pressedCam.ScreenToWorldPoint(tNow - (Vector3)pDelta);
        Raise(onDragUpdate);
    }

    private void OnDragEnd()
    {
        if (!mDragging)
        {
            return;
        }
        mDragging = false;
        transform.localPosition = mOrigin;
        Selected = false;
        Raise(onDragEnd);
    }

    private void Raise(Action<GameObject> pEvent)
    {
        if (pEvent != null)
        {
            pEvent(gameObject);
        }
    }
}
