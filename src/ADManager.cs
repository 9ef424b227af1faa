/*
 * Starts four ad networks when constructed, then serves rewarded videos on request. ShowAd tries
 * OneWay, Vungle, Unity Ads and Google in that fixed order and plays from the first one with an ad
 * ready. The caller's callback sits in one shared slot. Each network's completion event feeds
 * AdCallBack, which hands the reward result to that callback once and then clears it. Vungle and
 * Google preload an ad at startup, and Google reloads after each close or reward.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public class ADManager
{
   
    // 实例
    public static ADManager Instance;

    // 回调
    private System.Action<bool> show_ad_callback = null;

    // 广告位
    private string vunglePlacement = "YOUR_VUNGLE_PLACEMENT_ID";

    public ADManager()
    {
        Instance = this;

        // Unity
        Advertisement.Initialize("YOUR_UNITY_GAME_ID");  // 正式apk包
        Debug.Log("U");

        // OneWay
        OneWaySDK.configure("YOUR_ONEWAY_PUBLISH_ID", "YOUR_ONEWAY_PUBLISH_ID");
        // Handlers are attached before the rewarded ad is loaded, so the load's events already
        // have listeners.
        OneWayHandler();
        OneWaySDK.initRewardedAd();
        Debug.Log("O");

        // Vungle
        Vungle.init("YOUR_VUNGLE_APP_ID"); // 正式apk包
        VungleHandler();
        Vungle.loadAd(vunglePlacement);
        Debug.Log("V");

        // Google
        MobileAds.Initialize("YOUR_ADMOB_APP_ID");
        GoogleHandler();
        GoogleADRequest();
        Debug.Log("G");

    }

    // 请求google广告
    void GoogleADRequest()
    {
        AdRequest request = new AdRequest.Builder().Build();

        RewardBasedVideoAd.Instance.LoadAd(request, "YOUR_ADMOB_REWARDED_AD_UNIT_ID");
    }

    // 广告回调 奖励
    void AdCallBack(bool CanReward)
    {
        // Only the first report after a ShowAd reaches the caller, because the slot is cleared
        // right after. Repeat or late network events find it null and do nothing.
        if(show_ad_callback!=null)
        {
            show_ad_callback(CanReward);
            show_ad_callback = null;
        }
    }

    // 显示广告
    public bool ShowAd(System.Action<bool> callback)
    {
        // The checks run in a fixed priority order, so only one network plays per call. Each
        // branch stores the callback so that network's finish event can answer it.
        if (OneWaySDK.isRewardedAdReady())
        {
            OneWaySDK.showRewardedAd("default");
            show_ad_callback = callback;
            return true;
        }
        else if (Vungle.isAdvertAvailable(vunglePlacement))
        {
            Vungle.playAd(vunglePlacement);
            show_ad_callback = callback;
            return true;
        }
        else if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = UnityHandler };
            Advertisement.Show("rewardedVideo", options);
            show_ad_callback = callback;
            return true;
        }
        else if (RewardBasedVideoAd.Instance.IsLoaded())
        {
            RewardBasedVideoAd.Instance.Show();
            show_ad_callback = callback;
            return true;
        }
        else
        {
            // When nothing is ready, only Google gets a fresh load request. The callback is not
            // stored, so the caller learns of the failure only through the false return.
            GoogleADRequest();
        }
        return false;
    }

    // 广告处理方法
    void UnityHandler(ShowResult result)
    {
        // Only a Finished result counts as earned, so Skipped and Failed both report false.
        bool view_finish = false;
        if (result == ShowResult.Finished)
        {
            view_finish = true;
        }

        AdCallBack(view_finish);
    }
    void VungleHandler()
    {
        Vungle.onAdStartedEvent += (placementID) =>
        {
            
        };
        Vungle.onAdFinishedEvent += (placementID, args) =>
        {

            // Vungle's completed-view flag becomes the reward result.
            AdCallBack(args.IsCompletedView);
            
        };
        Vungle.adPlayableEvent += (placementID, adPlayable) =>
        {
            
        };
        Vungle.onInitializeEvent += () =>
        {
            
        };
    }
    void OneWayHandler()
    {
        OneWaySDK.onRewardedAdCloseEvent += (tag, state) => {
            // A closed OneWay ad is always reported as rewarded, whatever its close state.
            AdCallBack(true);
        };
        OneWaySDK.onRewardedAdReadyEvent += () => {
            
        };
        OneWaySDK.onRewardedAdShowEvent += (tag) => {
        };
        OneWaySDK.onRewardedAdClickEvent += (tag) => {
        };
        OneWaySDK.onOneWaySDKDidErrorEvent += (err, msg) => {
            // Any SDK error restarts rewarded-ad loading.
            OneWaySDK.initRewardedAd();
        };
    }
    void GoogleHandler()
    {
        // Get singleton reward based video ad reference.
        RewardBasedVideoAd rewardBasedVideo = RewardBasedVideoAd.Instance;

        // RewardBasedVideoAd is a singleton, so handlers should only be registered once.
        rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;
    }

    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args) { }
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args) { }
    public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args) { }
    public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args) { }

    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        
        // A close before the reward reports false; after it the slot is already empty. Closing
        // requests the next ad, so a video is queued for later calls.
        AdCallBack(false);
        GoogleADRequest();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        
        // The reward is reported first, then the next Google ad is requested.
        AdCallBack(true);
        GoogleADRequest();
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args) { }
}
