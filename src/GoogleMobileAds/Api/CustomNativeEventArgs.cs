/*
 * Hands the loaded native custom template ad to event handlers.
 */
#region

using System;

#endregion

namespace GoogleMobileAds.Api
{
    public class CustomNativeEventArgs : EventArgs
    {
        public CustomNativeTemplateAd nativeAd { get; set; }
    }
}
