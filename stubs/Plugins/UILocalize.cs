// Stand-in for NGUI's UILocalize (plug-in stand-in, written from the game's callers).
// Shows Localization.Get(key) on its label (or sprite) when it starts and whenever it is enabled again.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
    public string key;
    private bool mStarted;

    public string value
    {
        set
        {
            UILabel tLabel = GetComponent<UILabel>();
            if (tLabel != null)
            {
                tLabel.text = value;
                return;
            }
            UISprite tSprite = GetComponent<UISprite>();
            if (tSprite != null)
            {
                tSprite.spriteName = value;
            }
        }
    }

    private void OnEnable()
    {
        if (mStarted)
        {
            OnLocalize();
        }
    }

    private void Start()
    {
        mStarted = true;
        OnLocalize();
    }

    private void OnLocalize()
    {
        if (!string.IsNullOrEmpty(key))
        {
            value = Localization.Get(key);
        }
    }
}
