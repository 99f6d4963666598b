using UnityEngine;

// The combo counter of the dance: shows the count it is given on its label and replays its pop animation;
// showing and hiding is the object's own active state.
public class GameUIScoreEffects : MonoBehaviour
{
    #region Effect
    public void addScoreEffect(int pScore)
    {
        foreach (UILabel tLabel in GetComponentsInChildren<UILabel>(true))
        {
            tLabel.text = pScore.ToString();
        }
        if (animation != null && gameObject.activeInHierarchy)
        {
            animation.Stop();
            animation.Play();
        }
    }

    public void showEffect()
    {
        gameObject.SetActive(true);
    }

    public void hideEffect()
    {
        gameObject.SetActive(false);
    }

    public bool IsEffectShowing()
    {
        return gameObject.activeSelf;
    }
    #endregion
}
