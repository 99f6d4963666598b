// Stand-in for the reward-video ad network (outside-service stand-in, written from the game's bridge callers).
// A video is always ready to offer, and every showing ends not watched unless a test's own call set
// NextVideoWatched first. The answer comes at once, through the callback.
using System;
using UnityEngine;

public static class RewardVideoStandIn
{
    public static bool IsReady = true;

    /// <summary>Set only by a test: the next video is watched to the end. Used up by that showing.</summary>
    public static bool NextVideoWatched;

    public static void Show(Action<bool> pOnFinished)
    {
        bool tWatched = NextVideoWatched;
        NextVideoWatched = false;
        Debug.Log("reward video: " + (tWatched ? "watched" : "not watched"));
        if (pOnFinished != null)
        {
            pOnFinished(tWatched);
        }
    }
}
