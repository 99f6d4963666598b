using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TallenorCommon.EmbeddedAdvertising;
using UnityEngine;

/// <summary>
/// The bridge to the reward-video ad network and its analytics. Its callers (the map, the unlock item
/// controller) use it without importing a namespace, so it is in the global one.
/// </summary>
public class TallenorAdRewardController
{
    #region Shared Controller
    private static TallenorAdRewardController mSharedController;

    public static TallenorAdRewardController SharedController
    {
        get
        {
            if (mSharedController == null)
            {
                mSharedController = new TallenorAdRewardController();
            }
            return mSharedController;
        }
    }
    #endregion

    #region Reward Video
    public bool IsAdReady()
    {
        return RewardVideoStandIn.IsReady;
    }

    // Shows a reward video and, once the ad network answers, tells pOnFinished whether it was watched.
    public IEnumerator PlayRewardVideo(Action<bool> pOnFinished)
    {
        TallenorRewardVideoRequest tRequest = new TallenorRewardVideoRequest();
        RewardVideoStandIn.Show(tRequest.Finish);
        while (!tRequest.IsFinished)
        {
            yield return null;
        }
        if (pOnFinished != null)
        {
            pOnFinished(tRequest.Watched);
        }
    }
    #endregion

    #region Analytics
    // Counts an activity with the analytics service; its stand-in is the log.
    public void ActivitiesNumberCount(string pActivity, Dictionary<string, string> pParameters)
    {
        Debug.Log("analytics: " + pActivity + " " + string.Join(", ", pParameters.Select(p => p.Key + "=" + p.Value).ToArray()));
    }
    #endregion
}
