// Stand-in for the Google Mobile Ads Unity plug-in (GoogleMobileAds.Api): no ad network is reached.
// An ad loads when asked and reports it on the main thread in the next frame; showing a rewarded ad
// reports opening, the earned reward and closing; showing an interstitial reports closing. Each
// load and show prints one line.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Console.WriteLine($"[ads] initialized with app id {appId}");
        }

        /// <summary>
        /// Does nothing here; in the plug-in it chooses whether the app pauses on iOS while a
        /// full-screen ad is showing.
        /// </summary>
        public static void SetiOSAppPauseOnBackground(bool pause)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom,
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class AdErrorEventArgs : EventArgs
    {
        public string Message { get; }
    }

    public class Reward : EventArgs
    {
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Console.WriteLine("[ads] banner ad loaded");
        }

        public void Show()
        {
            Console.WriteLine("[ads] banner ad shown");
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        bool destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Engine.Post(() =>
            {
                if (destroyed) return;
                loaded = true;
                Console.WriteLine($"[ads] interstitial ad loaded ({adUnitId})");
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded() => loaded;

        /// <summary>
        /// Shows, and reports closing in the next frame, even when no ad has loaded; the plug-in's
        /// interstitial shows nothing unless an ad is loaded.
        /// </summary>
        public void Show()
        {
            loaded = false;
            Console.WriteLine($"[ads] interstitial ad shown ({adUnitId})");
            Engine.Post(() =>
            {
                if (destroyed) return;
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Destroy()
        {
            destroyed = true;
            loaded = false;
        }
    }

    public class RewardedAd
    {
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdErrorEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<Reward> OnUserEarnedReward;
        public event EventHandler<EventArgs> OnAdClosed;

        public RewardedAd(string adUnitId)
        {
        }

        /// <summary>
        /// Every load succeeds in the next frame, so OnAdFailedToLoad is never raised here, while a
        /// real load can fail.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            Engine.Post(() =>
            {
                loaded = true;
                Console.WriteLine("[ads] rewarded ad loaded");
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            loaded = false;
            Console.WriteLine("[ads] rewarded ad shown");
            Engine.Post(() =>
            {
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                OnUserEarnedReward?.Invoke(this, new Reward());
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
