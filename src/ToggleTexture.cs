using UnityEngine;

/// <summary>
/// A texture widget with a plain and a selected look: IsSelected puts the matching texture on it.
/// </summary>
public class ToggleTexture : MonoBehaviour
{
    public Texture normalTexture;
    public Texture selectedTexture;

    private bool mIsSelected;

    public bool IsSelected
    {
        get { return mIsSelected; }
        set
        {
            mIsSelected = value;
            GetComponent<UITexture>().mainTexture = value ? selectedTexture : normalTexture;
        }
    }
}
