/*
 * Carries the message of a failed ad load to event handlers.
 */
#region

using System;

#endregion

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
