/*
 * Event data giving the type and amount of a rewarded-ad reward.
 */
#region

using System;

#endregion

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
        public string Type { get; set; }

        public double Amount { get; set; }
    }
}
