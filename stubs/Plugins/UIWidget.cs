// Stand-in for NGUI's UIWidget (plug-in stand-in, written from the game's callers).
// A widget keeps what it shows (depth, colour, size); nothing is drawn. The rect is centred on the transform.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    [SerializeField] private int mDepth;
    [SerializeField] private Color mColor = Color.white;
    [SerializeField] private int mWidth = 100;
    [SerializeField] private int mHeight = 100;

    #region Values
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public Color color { get { return mColor; } set { mColor = value; } }
    public int width { get { return mWidth; } set { mWidth = Mathf.Max(0, value); } }
    public int height { get { return mHeight; } set { mHeight = Mathf.Max(0, value); } }
    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

    public virtual Texture mainTexture
    {
        get { return null; }
        set { }
    }

    public void SetDimensions(int pWidth, int pHeight)
    {
        width = pWidth;
        height = pHeight;
    }

    /// <summary>Nothing to snap to: there are no pixels.</summary>
    public virtual void MakePixelPerfect()
    {
    }
    #endregion

    #region Placement
    public UIPanel panel
    {
        get { return GetComponentInParent<UIPanel>(); }
    }

    /// <summary>The depth the UI camera compares to find the topmost widget: the panel's depth counts first.</summary>
    public int raycastDepth
    {
        get
        {
            UIPanel tPanel = panel;
            return tPanel == null ? mDepth : tPanel.depth * 1000 + mDepth;
        }
    }

    /// <summary>Bottom left, top left, top right, bottom right, in world space.</summary>
    public Vector3[] worldCorners
    {
        get
        {
            float tX = mWidth * 0.5f;
            float tY = mHeight * 0.5f;
            return new[]
            {
                transform.TransformPoint(-tX, -tY, 0f), transform.TransformPoint(-tX, tY, 0f),
                transform.TransformPoint(tX, tY, 0f), transform.TransformPoint(tX, -tY, 0f)
            };
        }
    }
    #endregion
}
