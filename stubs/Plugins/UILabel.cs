// Stand-in for NGUI's UILabel (plug-in stand-in, written from the game's callers).
using UnityEngine;

public class UILabel : UIWidget
{
    [SerializeField] private string mText = string.Empty;

    public string text
    {
        get { return mText; }
        set { mText = value ?? string.Empty; }
    }
}
