using System.Collections;
using UnityEngine;

/// <summary>
/// The full-screen mask on the screen UI root: its widget's colour fades over the screen, and with its
/// collider on it takes every touch that no UI above it takes.
/// </summary>
public class GameScreenMask : MonoBehaviour
{
    public bool ColliderEnabled
    {
        get { return collider.enabled; }
        set { collider.enabled = value; }
    }

    // In real time, so that a paused game (time scale 0) still fades.
    public IEnumerator FadeMask(Color pColor, float pDuration)
    {
        UIWidget tWidget = GetComponent<UIWidget>();
        Color tFrom = tWidget.color;
        for (float tTime = 0f; tTime < pDuration; tTime += Time.unscaledDeltaTime)
        {
            tWidget.color = Color.Lerp(tFrom, pColor, tTime / pDuration);
            yield return null;
        }
        tWidget.color = pColor;
    }
}
