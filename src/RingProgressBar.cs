using System;
using UnityEngine;

/// <summary>
/// The ring over the steam or perfume tool. In time mode it fills while Status is Work (the steam
/// over the face) and holds while Stop; in count mode it counts the sprays in mStartNum, whatever
/// the Status. Full, it raises RingProgressBarFinlshed once.
/// </summary>
public class RingProgressBar : MonoBehaviour
{
    #region Modes
    public enum RingStatus
    {
        Stop,
        Work
    }

    public enum CountType
    {
        TimeCount,
        NumCount
    }

    public CountType mType = CountType.TimeCount;
    public float mTotalTime = 3f;
    public int mTotalNum = 3;
    public int mStartNum;

    public RingStatus Status { get; set; }
    #endregion

    #region Progress
    private float mWorkTime;
    private bool mFinished;

    public event Action RingProgressBarFinlshed;

    private void Update()
    {
        if (mFinished)
        {
            return;
        }
        if (mType == CountType.TimeCount)
        {
            if (Status == RingStatus.Work)
            {
                mWorkTime += Time.deltaTime;
            }
            if (mWorkTime < mTotalTime)
            {
                return;
            }
        }
        else if (mStartNum < mTotalNum)
        {
            return;
        }
        mFinished = true;
        if (RingProgressBarFinlshed != null)
        {
            RingProgressBarFinlshed();
        }
    }
    #endregion
}
