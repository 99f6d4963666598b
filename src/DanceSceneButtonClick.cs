using TallenorCommon.GlobalCommon;
using UnityEngine;

// The one-tap dance button: its collider is on the prefab's root, the UI camera's press on it is the tap.
public class DanceSceneButtonClick : DanceSceneButton
{
    #region Button
    public void Init()
    {
        UIEventListener.Get(gameObject).onPress = OnButtonPress;
    }

    public void SetButtonPosition(TallenorDanceOneButtonClickData pData, bool pCanClick)
    {
        transform.localPosition = new Vector3(pData.X, pData.Y, 0f);
        StartTiming(pCanClick, gameObject);
    }

    private void OnButtonPress(GameObject pObject, bool pPressed)
    {
        if (pPressed)
        {
            Report(JudgeTap(TapOffset));
        }
    }
    #endregion
}
