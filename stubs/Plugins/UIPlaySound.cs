// Stand-in for NGUI's UIPlaySound (plug-in stand-in, written from the game's callers).
// Plays its clip on its trigger while enabled (the game turns it off with the music setting).
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnPress,
        OnRelease
    }

    public AudioClip audioClip;
    public Trigger trigger = Trigger.OnClick;
    public float volume = 1f;
    public float pitch = 1f;

    private void OnClick()
    {
        Play(Trigger.OnClick);
    }

    private void OnPress(bool pPressed)
    {
        Play(pPressed ? Trigger.OnPress : Trigger.OnRelease);
    }

    private void Play(Trigger pTrigger)
    {
        if (enabled && trigger == pTrigger)
        {
            NGUITools.PlaySound(audioClip, volume, pitch);
        }
    }
}
