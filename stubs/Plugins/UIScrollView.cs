// Stand-in for NGUI's UIScrollView (plug-in stand-in, written from the game's callers).
// Scrolling moves the panel and shifts its clip offset the other way, so the content stays put and the
// window moves over it. ResetPosition goes back to where the view started.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public Vector3 currentMomentum = Vector3.zero;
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

    public void MoveRelative(Vector3 pRelative)
    {
        transform.localPosition += pRelative;
        UIPanel tPanel = panel;
        if (tPanel != null)
        {
            tPanel.clipOffset -= new Vector2(pRelative.x, pRelative.y);
        }
    }

    public void ResetPosition()
    {
        Remember();
        currentMomentum = Vector3.zero;
        SpringPanel tSpring = GetComponent<SpringPanel>();
        if (tSpring != null)
        {
            tSpring.enabled = false;
        }
        MoveRelative(mStartPosition - transform.localPosition);
    }
}
