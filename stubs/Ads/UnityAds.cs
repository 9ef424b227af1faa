/*
 * Stand-in for the Unity Ads SDK, only what ADManager calls: Initialize loads one rewarded ad,
 * ready on the next frame; Show uses it up and reports Finished on a later frame. Nothing is
 * contacted.
 */
using System;
using AdStandIns;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        private static bool is_ready;

        public static void Initialize(string gameId)
        {
            AdLater.Call(() => is_ready = true);
        }

        public static bool IsReady(string placementId)
        {
            return is_ready;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = is_ready ? ShowResult.Finished : ShowResult.Failed;
            is_ready = false;
            AdLater.Call(() =>
            {
                if (options != null && options.resultCallback != null)
                    options.resultCallback(result);
            });
        }
    }
}
