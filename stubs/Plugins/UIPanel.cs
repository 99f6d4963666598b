// Stand-in for NGUI's UIPanel (plug-in stand-in, written from the game's callers).
// Keeps its alpha, depth and clipping values. A panel whose clip region has a size clips: the UI camera
// ignores touches on its widgets outside the region (centre baseClipRegion.xy + clipOffset, size zw, local).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    [SerializeField] private float mAlpha = 1f;
    [SerializeField] private int mDepth;
    [SerializeField] private Vector4 mClipRange = Vector4.zero;
    [SerializeField] private Vector2 mClipOffset = Vector2.zero;
    [SerializeField] private Vector2 mClipSoftness = new Vector2(4f, 4f);

    public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
    public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
    public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }

    public bool IsVisible(Vector3 pWorldPosition)
    {
        if (mClipRange.z <= 0f || mClipRange.w <= 0f)
        {
            return true;
        }
        Vector3 tLocal = transform.InverseTransformPoint(pWorldPosition);
        return Mathf.Abs(tLocal.x - mClipRange.x - mClipOffset.x) <= mClipRange.z * 0.5f
            && Mathf.Abs(tLocal.y - mClipRange.y - mClipOffset.y) <= mClipRange.w * 0.5f;
    }
}
