/*
 * Stand-in for the OneWay ad SDK, only what ADManager calls and listens to: initRewardedAd loads
 * one rewarded ad, ready (with its ready event) on the next frame; showRewardedAd uses it up,
 * raises the show event and on a later frame the close event. Nothing is contacted.
 */
using System;
using AdStandIns;

public static class OneWaySDK
{
    private static bool is_ready;

    public static event Action onRewardedAdReadyEvent;
    public static event Action<string> onRewardedAdShowEvent;
    public static event Action<string> onRewardedAdClickEvent;
    /// <summary>
    /// The ad's tag and how it closed ("completed" here).
    /// </summary>
    public static event Action<string, string> onRewardedAdCloseEvent;
    /// <summary>
    /// An error and its message; the stand-in raises none.
    /// </summary>
    public static event Action<string, string> onOneWaySDKDidErrorEvent;

    public static void configure(string publishId, string token)
    {
    }

    public static void initRewardedAd()
    {
        AdLater.Call(() =>
        {
            is_ready = true;
            if (onRewardedAdReadyEvent != null)
                onRewardedAdReadyEvent();
        });
    }

    public static bool isRewardedAdReady()
    {
        return is_ready;
    }

    public static void showRewardedAd(string tag)
    {
        is_ready = false;
        if (onRewardedAdShowEvent != null)
            onRewardedAdShowEvent(tag);
        AdLater.Call(() =>
        {
            if (onRewardedAdCloseEvent != null)
                onRewardedAdCloseEvent(tag, "completed");
        });
    }
}
