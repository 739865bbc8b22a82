// Stand-in for the Google Mobile Ads (AdMob) plugin, an ad service that can't be reached here: an ad
// is loaded once LoadAd ran, unless noFill is set; showing it prints a line.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        // Set it to play a network that has no ad to give.
        public static bool noFill;

        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
        }

        public void Show()
        {
            Debug.Log("AdMob banner shown");
        }
    }

    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = !MobileAds.noFill;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            loaded = false;
            Debug.Log("AdMob interstitial shown");
        }
    }

    public class Reward : EventArgs
    {
    }

    public class RewardBasedVideoAd
    {
        internal static RewardBasedVideoAd instance;
        bool loaded;

        public static RewardBasedVideoAd Instance
        {
            get { return instance ??= new RewardBasedVideoAd(); }
        }

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = !MobileAds.noFill;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        // The video is watched to its end: rewarded, then closed.
        public void Show()
        {
            loaded = false;
            Debug.Log("AdMob rewarded video shown");
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
