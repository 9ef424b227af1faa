/*
 * Stand-in for the Google Mobile Ads SDK's RewardBasedVideoAd, only what ADManager calls and
 * listens to: LoadAd makes one ad loaded (with the loaded event) on the next frame; Show uses it
 * up and on a later frame raises opening, started, rewarded and closed. Nothing is contacted.
 */
using System;
using AdStandIns;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        #region 数据
        private static RewardBasedVideoAd instance;

        private bool is_loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;
        #endregion

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (instance == null)
                    instance = new RewardBasedVideoAd();
                return instance;
            }
        }

        #region 方法
        public void LoadAd(AdRequest request, string adUnitId)
        {
            AdLater.Call(() =>
            {
                is_loaded = true;
                Raise(OnAdLoaded, EventArgs.Empty);
            });
        }

        public bool IsLoaded()
        {
            return is_loaded;
        }

        public void Show()
        {
            is_loaded = false;
            AdLater.Call(() =>
            {
                Raise(OnAdOpening, EventArgs.Empty);
                Raise(OnAdStarted, EventArgs.Empty);
                Raise(OnAdRewarded, new Reward { Type = "coins", Amount = 1 });
                Raise(OnAdClosed, EventArgs.Empty);
            });
        }

        private void Raise<T>(EventHandler<T> handler, T args)
        {
            if (handler != null)
                handler(this, args);
        }
        #endregion
    }
}
