/*
 * Wraps AdMob and Unity Ads behind one singleton that survives scene loads and that other scripts
 * reach through instance. Start initialises both SDKs, hooks the rewarded-video events and
 * preloads an interstitial and a rewarded video. Each show method tries one network and falls back
 * to the other. A finished rewarded video from either network sends "handlerRewardedVideo" to
 * uIManager, and "adNotAvailable" is sent when neither network has one ready.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{
    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;

    public static AdManager instance;
    public UIManager uIManager;
    public void Start()
    {
        DontDestroyOnLoad(this);
        // instance is assigned in Start, so a caller that runs earlier sees null.
        instance = this;
        string appId = "YOUR_ADMOB_APP_ID";
        MobileAds.Initialize(appId);
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        

        // The handlers are attached before the first LoadAd, so a reward from the preloaded video
        // is already reported.
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        RequestInterstitial();
        RequestRewardBasedVideo();
    }

    public void showUnityAds()
    {
        if (Advertisement.IsReady())
        {

            Advertisement.Show();
        }
    }

    private void RequestRewardBasedVideo()
    {
        string rewardBased = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, rewardBased);
    }

    void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            // resultCallback routes the Unity Ads outcome to HandleShowResult once the ad ends.
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    /// <summary>
    /// Only Finished grants the reward; Skipped and Failed are only logged.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                uIManager.SendMessage("handlerRewardedVideo");
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    /// <summary>
    /// Checks AdMob first, then the Unity Ads "rewardedVideo" placement.
    /// </summary>
    public void ShowRewardedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowRewardedAd();
        }
        else
        {
            uIManager.SendMessage("adNotAvailable");
        }
    }

    private void RequestBanner()
    {
       string bannerAdmob = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
        AdRequest request = new AdRequest.Builder().Build();
        // The banner is shown right after LoadAd, before the load result is known.
        bannerView = new BannerView(bannerAdmob, AdSize.SmartBanner, AdPosition.Bottom);
        bannerView.LoadAd(request);
        bannerView.Show();
    }

    private void RequestInterstitial()
    {
        string interstialAdmob = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
        AdRequest request = new AdRequest.Builder().Build();
        // A new InterstitialAd object replaces the previous one on each request.
        interstitial = new InterstitialAd(interstialAdmob);
        interstitial.LoadAd(request);
    }

    public void showinterstial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    /// <summary>
    /// Tries Unity Ads' default placement first; showAdmobInterstialAd tries the two networks in
    /// the opposite order.
    /// </summary>
    public void showad()
    {
        print("show ad");
        if (Advertisement.IsReady())
        {
            showUnityAds();
        }
        else
        {
            showinterstial();
        }

    }

    public void showAdmobInterstialAd()
    {
        if (interstitial.IsLoaded())
        {
            showinterstial();
        }else
        {
            showUnityAds();
        }
    }

    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        // Requesting again on close lets IsLoaded become true for the next ShowRewardedVideo call.
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        uIManager.SendMessage("handlerRewardedVideo");
    }
}
