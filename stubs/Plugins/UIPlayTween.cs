// Stand-in for NGUI's UIPlayTween (plug-in stand-in, written from the game's callers).
// On its trigger, plays the tweens of tweenTarget (itself when none) of its tween group in playDirection.
using AnimationOrTween;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public int tweenGroup;
    public Trigger trigger = Trigger.OnClick;
    public Direction playDirection = Direction.Forward;
    public bool resetOnPlay;
    public bool includeChildren;

    private void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick)
        {
            Play(true);
        }
    }

    private void OnPress(bool pPressed)
    {
        if (enabled && (trigger == Trigger.OnPress || trigger == (pPressed ? Trigger.OnPressTrue : Trigger.OnPressFalse)))
        {
            Play(trigger != Trigger.OnPress || pPressed);
        }
    }

    public void Play(bool pForward)
    {
        GameObject tTarget = tweenTarget != null ? tweenTarget : gameObject;
        UITweener[] tTweens = includeChildren ? tTarget.GetComponentsInChildren<UITweener>(true) : tTarget.GetComponents<UITweener>();
        Direction tDirection = pForward ? playDirection : (Direction)(-(int)playDirection);
        foreach (UITweener tTween in tTweens)
        {
            if (tTween.tweenGroup != tweenGroup)
            {
                continue;
            }
            if (resetOnPlay)
            {
                tTween.ResetToBeginning();
            }
            if (tDirection == Direction.Toggle)
            {
                tTween.Toggle();
            }
            else
            {
                tTween.Play(tDirection == Direction.Forward);
            }
        }
    }
}
