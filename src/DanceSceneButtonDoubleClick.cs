using TallenorCommon.GlobalCommon;
using UnityEngine;

// The two-tap dance button: two child buttons (each with a collider) tapped on the same beat; the pair scores
// the worse of its two taps, and a part left alone makes the pair a miss.
public class DanceSceneButtonDoubleClick : DanceSceneButton
{
    public GameObject mFirstButton;
    public GameObject mSecondButton;

    private int mTapCount;
    private int mWorstScore;

    #region Button
    public void init()
    {
        foreach (GameObject tPart in new[] { mFirstButton, mSecondButton })
        {
            tPart.SetActive(true);
            UIEventListener.Get(tPart).onPress = OnButtonPress;
        }
        mTapCount = 0;
        mWorstScore = ScorePerfect;
    }

    public void setButtonPosition(TallenorDanceTwoButtonClickData pData, bool pCanClick)
    {
        mFirstButton.transform.localPosition = new Vector3(pData.X1, pData.Y1, 0f);
        mSecondButton.transform.localPosition = new Vector3(pData.X2, pData.Y2, 0f);
        StartTiming(pCanClick, mFirstButton, mSecondButton);
    }

    // A tapped part hides, so each part takes one tap.
    private void OnButtonPress(GameObject pObject, bool pPressed)
    {
        if (!pPressed)
        {
            return;
        }
        mWorstScore = Mathf.Min(mWorstScore, JudgeTap(TapOffset));
        pObject.SetActive(false);
        if (++mTapCount == 2)
        {
            Report(mWorstScore);
        }
    }
    #endregion
}
