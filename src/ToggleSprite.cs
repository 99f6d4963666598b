using UnityEngine;

/// <summary>
/// A sprite widget with a plain and a selected look: IsSelected shows the matching sprite.
/// </summary>
public class ToggleSprite : MonoBehaviour
{
    public string normalSpriteName;
    public string selectedSpriteName;

    private bool mIsSelected;

    public bool IsSelected
    {
        get { return mIsSelected; }
        set
        {
            mIsSelected = value;
            GetComponent<UISprite>().spriteName = value ? selectedSpriteName : normalSpriteName;
        }
    }
}
