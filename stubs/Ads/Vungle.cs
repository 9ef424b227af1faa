/*
 * Stand-in for the Vungle ad SDK, only what ADManager calls and listens to: init raises the
 * initialise event on the next frame; loadAd makes the placement's ad available (with its
 * playable event) on the next frame; playAd uses it up and on a later frame raises the start and
 * finish events with a completed view. Nothing is contacted.
 */
using System;
using System.Collections.Generic;
using AdStandIns;

public class AdFinishedEventArgs : EventArgs
{
    public bool IsCompletedView;
}

public static class Vungle
{
    private static HashSet<string> available = new HashSet<string>();

    public static event Action onInitializeEvent;
    public static event Action<string, bool> adPlayableEvent;
    public static event Action<string> onAdStartedEvent;
    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;

    public static void init(string appId)
    {
        AdLater.Call(() =>
        {
            if (onInitializeEvent != null)
                onInitializeEvent();
        });
    }

    public static void loadAd(string placementId)
    {
        AdLater.Call(() =>
        {
            available.Add(placementId);
            if (adPlayableEvent != null)
                adPlayableEvent(placementId, true);
        });
    }

    public static bool isAdvertAvailable(string placementId)
    {
        return available.Contains(placementId);
    }

    public static void playAd(string placementId)
    {
        available.Remove(placementId);
        AdLater.Call(() =>
        {
            if (onAdStartedEvent != null)
                onAdStartedEvent(placementId);
            if (onAdFinishedEvent != null)
                onAdFinishedEvent(placementId, new AdFinishedEventArgs { IsCompletedView = true });
        });
    }
}
