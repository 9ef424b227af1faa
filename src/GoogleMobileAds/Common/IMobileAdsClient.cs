/*
 * Platform contract for global ad setup: initializing with an app id, app volume and mute, and
 * pausing on background on iOS.
 */
namespace GoogleMobileAds.Common {
    public interface IMobileAdsClient
    {
        void Initialize(string appId);

        void SetApplicationVolume(float volume);

        void SetApplicationMuted(bool muted);

        void SetiOSAppPauseOnBackground(bool pause);
    }
}
