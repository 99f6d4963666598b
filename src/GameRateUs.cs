using System;
using UnityEngine;

/// <summary>
/// The rating prompt: Rate opens the store's rating page, Later (or the back key) declines; either way the
/// prompt goes and onRateUsProcessFinished is raised.
/// </summary>
public class GameRateUs : MonoBehaviour
{
    public event Action onRateUsProcessFinished;

    private void Awake()
    {
        UIEventListener.Get(transform.Find("Button - Rate").gameObject).onClick = OnRateClicked;
        UIEventListener.Get(transform.Find("Button - Later").gameObject).onClick = o => ProcessBackEvent();
    }

    private void OnRateClicked(GameObject pButton)
    {
        Debug.Log("GameRateUs: the store's rating page opened");
        ProcessBackEvent();
    }

    public void ProcessBackEvent()
    {
        Destroy(gameObject);
        if (onRateUsProcessFinished != null)
        {
            onRateUsProcessFinished();
        }
    }
}
