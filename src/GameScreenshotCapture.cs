using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The award photo: once in the scene it waits for the frame to be drawn, takes the screenshot through the
/// engine, shows it for showTime seconds, raises onScreenshotProcessFinished and removes itself. The back key
/// ends the showing at once.
/// </summary>
public class GameScreenshotCapture : MonoBehaviour
{
    public float showTime = 2f;
    public event Action onScreenshotProcessFinished;
    private bool mFinished;

    private IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        Application.CaptureScreenshot("dance_award_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".png");
        yield return new WaitForSeconds(showTime);
        ProcessBackEvent();
    }

    public void ProcessBackEvent()
    {
        if (mFinished)
        {
            return;
        }
        mFinished = true;
        if (onScreenshotProcessFinished != null)
        {
            onScreenshotProcessFinished();
        }
        Destroy(gameObject);
    }
}
