// Stand-in for NGUI's NGUIMath (plug-in stand-in, written from the game's callers).
using UnityEngine;

public static class NGUIMath
{
    /// <summary>The world-space box around the widgets under (and on) the transform.</summary>
    public static Bounds CalculateAbsoluteWidgetBounds(Transform pTrans)
    {
        UIWidget[] tWidgets = pTrans.GetComponentsInChildren<UIWidget>();
        if (tWidgets.Length == 0)
        {
            return new Bounds(pTrans.position, Vector3.zero);
        }
        Bounds tBounds = new Bounds(tWidgets[0].worldCorners[0], Vector3.zero);
        foreach (UIWidget tWidget in tWidgets)
        {
            foreach (Vector3 tCorner in tWidget.worldCorners)
            {
                tBounds.Encapsulate(tCorner);
            }
        }
        return tBounds;
    }

    /// <summary>How far a spring of the given strength closes the gap in the time step (0..1).</summary>
    public static float SpringLerp(float pStrength, float pDeltaTime)
    {
        return 1f - Mathf.Exp(-pStrength * Mathf.Min(pDeltaTime, 1f));
    }

    public static Vector3 SpringLerp(Vector3 pFrom, Vector3 pTo, float pStrength, float pDeltaTime)
    {
        return Vector3.Lerp(pFrom, pTo, SpringLerp(pStrength, pDeltaTime));
    }
}
