/*
 * Platform contract for loading ads: LoadAd takes a request, and the result arrives through a
 * failure event or a custom native template event.
 */
using System;

namespace GoogleMobileAds.Common{

    using GoogleMobileAds.Api;

    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        void LoadAd(AdRequest request);
    }
}
