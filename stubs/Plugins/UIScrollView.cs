// Stand-in for NGUI's UIScrollView (plug-in stand-in, written from the game's callers).
// Scrolling moves the panel and shifts its clip offset the other way, so the content stays put and the
// window moves over it. ResetPosition goes back to where the view started.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    private bool mHasStart;
    private Vector3 mStartPosition;
    private Vector2 mStartOffset;

    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    private void Awake()
    {
        Remember();
    }

    private void Remember()
    {
        if (!mHasStart && panel != null)
        {
            mHasStart = true;
            mStartPosition = transform.localPosition;
            mStartOffset = panel.clipOffset;
        }
    }
}
