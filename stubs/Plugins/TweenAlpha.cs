// Stand-in for NGUI's TweenAlpha (plug-in stand-in, written from the game's callers).
// Fades the widget on its object, or else its panel.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get
        {
            UIWidget tWidget = GetComponent<UIWidget>();
            UIPanel tPanel = GetComponent<UIPanel>();
            return tWidget != null ? tWidget.alpha : (tPanel != null ? tPanel.alpha : 1f);
        }
        set
        {
            UIWidget tWidget = GetComponent<UIWidget>();
            UIPanel tPanel = GetComponent<UIPanel>();
            if (tWidget != null)
            {
                tWidget.alpha = value;
            }
            else if (tPanel != null)
            {
                tPanel.alpha = value;
            }
        }
    }

    protected override void OnUpdate(float pFactor, bool pIsFinished)
    {
        value = Mathf.Lerp(from, to, pFactor);
    }
}
