/*
 * Keeps one persistent ad manager that shows a bottom banner, keeps two interstitial ads and one
 * rewarded ad loaded, and reloads each of them as soon as it closes. The ad SDK's event handlers
 * only set flags (HasGetRewarded, HasClosedInterstitialAd). Update reads those flags in the next
 * frame and runs the matching pending callback inside Unity's frame loop. Before a rewarded ad
 * grants its reward, the caller has to assign one reward callback plus the fields it reads. That
 * callback is cleared after it fires, so it runs only once.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class AdManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake. The object survives scene loads, so the ad objects and any pending
    /// callbacks outlive the scene that showed the ad.
    /// </summary>
    public static AdManager Instance;
    /// <summary>
    /// Pending callbacks. For each earned reward, at most one of the four reward callbacks runs, in
    /// the priority order Update checks. The one that ran is then set to null.
    /// </summary>
    public UnityAction ActionCallback;
    public UnityAction<int> GachaCoinCallback;
    public UnityAction<int, List<GameObject>> CoinGiftCallback;
    public UnityAction<string, GameObject> UnlockItemCallback;
    public UnityAction InterstitialCloseCallback;

    public BannerView BannerView;
    public RewardedAd RewardedAd;
    public InterstitialAd HighInterstitialAd;
    public InterstitialAd LowInterstitialAd;

    [HideInInspector]
    public GameObject BeDisabledObj;
    [HideInInspector]
    public List<GameObject> BeDisabledObjList;
    [HideInInspector]
    public string BeUnlockedId;
    [HideInInspector]
    public int RewardValue;
    [HideInInspector]
    public bool HasGetRewarded;
    [HideInInspector]
    public bool HasClosedInterstitialAd;
    [HideInInspector]
    public bool IsRequesting;
    [HideInInspector]
    public bool IsRequestingHighInterstitialAd;
    [HideInInspector]
    public bool IsRequestingLowInterstitialAd;

    public const int MAX_REQUEST_NUM = 1;

    private string appId;
    private string bannerId;
    private string highInterstitialId;
    private string lowInterstitialId;
    private string rewardId;

    private int requestAdNum;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // On iOS, this pauses the Unity app while a full-screen ad is on screen.
        MobileAds.SetiOSAppPauseOnBackground(true);
        InitAd();
        RequestBanner();
        // Both interstitial slots and the rewarded ad start loading at launch, so they can be
        // ready before first use.
        RequestHighInterstitial();
        RequestLowInterstitial();
        RequestRewardAd();
    }

    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        if (HasClosedInterstitialAd)
        {
            // The flag is reset before the callback runs, so one close triggers the callback only
            // once.
            HasClosedInterstitialAd = false;

            if (InterstitialCloseCallback != null)
            {
                InterstitialCloseCallback();
                // Cleared after the call, so a later interstitial close does nothing until a new
                // callback is assigned.
                InterstitialCloseCallback = null;
            }
        }

        if (HasGetRewarded)
        {
            // Checked in fixed priority: unlock item, gacha coins, coin gift, then the plain
            // action. The first callback that is set runs and the method returns. Any other
            // callback that is also set stays pending and fires on a later reward.
            HasGetRewarded = false;

            if (UnlockItemCallback != null)
            {
                UnlockItemCallback(BeUnlockedId, BeDisabledObj);
                UnlockItemCallback = null;
                return;
            }

            if (GachaCoinCallback != null)
            {
                GachaCoinCallback(RewardValue);
                GachaCoinCallback = null;
                return;
            }

            if (CoinGiftCallback != null)
            {
                CoinGiftCallback(RewardValue, BeDisabledObjList);
                CoinGiftCallback = null;
                return;
            }

            if (ActionCallback != null)
            {
                ActionCallback();
                ActionCallback = null;
            }
        }
    }

    /// <summary>
    /// 初始广告
    /// </summary>
    private void InitAd()
    {
        // Ads APP ID
        appId = "YOUR_ADMOB_APP_ID";
        // Ads Banner ID
        bannerId = "YOUR_BANNER_AD_UNIT_ID";
        // Reward Ad
        rewardId = "YOUR_REWARDED_AD_UNIT_ID";
        // Interstitial
        highInterstitialId = "YOUR_HIGH_INTERSTITIAL_AD_UNIT_ID";
        lowInterstitialId = "YOUR_LOW_INTERSTITIAL_AD_UNIT_ID";

        // Initialises the SDK. The banner view is created here, but it loads nothing until
        // RequestBanner is called.
        MobileAds.Initialize(appId);
        BannerView = new BannerView(bannerId, AdSize.SmartBanner, AdPosition.Bottom);
    }

    /// <summary>
    /// 加载banner
    /// </summary>
    public void RequestBanner()
    {
        AdRequest request = new AdRequest.Builder().Build();
        // Loads a fresh ad into the banner created in InitAd and makes it visible.
        BannerView.LoadAd(request);
        BannerView.Show();
    }

    /// <summary>
    /// 加载高价值插页式广告
    /// </summary>
    public void RequestHighInterstitial()
    {
        IsRequestingHighInterstitialAd = true;
        // The previous interstitial in this slot is destroyed before the field is replaced, which
        // releases the ad it held.
        if (HighInterstitialAd != null)
        {
            HighInterstitialAd.Destroy();
        }
        HighInterstitialAd = new InterstitialAd(highInterstitialId);
        // Handlers are attached before LoadAd so the load result is not missed.
        HighInterstitialAd.OnAdLoaded += HandleHighInterstitialLoaded;
        HighInterstitialAd.OnAdFailedToLoad += HandleHighInterstitialFailedToLoad;
        HighInterstitialAd.OnAdClosed += HandleHighInterstitialClosed;
        AdRequest request = new AdRequest.Builder().Build();
        HighInterstitialAd.LoadAd(request);
    }

    /// <summary>
    /// 加载低价值插页式广告
    /// </summary>
    public void RequestLowInterstitial()
    {
        IsRequestingLowInterstitialAd = true;
        if (LowInterstitialAd != null)
        {
            LowInterstitialAd.Destroy();
        }
        // Mirrors RequestHighInterstitial for the second slot, with its own ad unit, flag and
        // handlers.
        LowInterstitialAd = new InterstitialAd(lowInterstitialId);
        LowInterstitialAd.OnAdLoaded += HandleLowInterstitialLoaded;
        LowInterstitialAd.OnAdFailedToLoad += HandleLowInterstitialFailedToLoad;
        LowInterstitialAd.OnAdClosed += HandleLowInterstitialClosed;
        AdRequest request = new AdRequest.Builder().Build();
        LowInterstitialAd.LoadAd(request);
    }

    /// <summary>
    /// 加载激励视频广告
    /// </summary>
    public void RequestRewardAd()
    {
        IsRequesting = true;

        // A new RewardedAd is built for every request, because each instance can be shown only
        // once. The fresh handlers below belong to this instance.
        RewardedAd = new RewardedAd(rewardId);

        RewardedAd.OnAdLoaded += HandleRewardBasedVideoLoaded;
        RewardedAd.OnAdFailedToLoad += HandleRewardAdFailedToLoad;
        RewardedAd.OnAdOpening += HandleRewardBasedVideoOpened;
        RewardedAd.OnUserEarnedReward += HandleUserEarnedReward;
        RewardedAd.OnAdClosed += HandleRewardBasedVideoClosed;

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the rewarded ad with the request.
        RewardedAd.LoadAd(request);
    }

    /// <summary>
    /// 高价值插页式广告加载
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void HandleHighInterstitialLoaded(object sender, EventArgs e)
    {
        IsRequestingHighInterstitialAd = false;
        print("High interstitial ad loaded.");
    }

    /// <summary>
    /// 高价值插页式广告加载失败
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void HandleHighInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        IsRequestingHighInterstitialAd = false;
        print("High interstitial ad failed to loaded.");
    }

    /// <summary>
    /// 高价值插页式广告关闭
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void HandleHighInterstitialClosed(object sender, EventArgs e)
    {
        // A replacement is requested at once, so the next show has an ad loading or loaded. The
        // flag defers InterstitialCloseCallback to Update.
        RequestHighInterstitial();
        HasClosedInterstitialAd = true;

        print("High interstitial ad closed.");
    }

    /// <summary>
    /// 低价值插页式广告加载
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void HandleLowInterstitialLoaded(object sender, EventArgs e)
    {
        IsRequestingLowInterstitialAd = false;
        print("Low interstitial ad loaded.");
    }

    /// <summary>
    /// 低价值插页式广告加载失败
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void HandleLowInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        IsRequestingLowInterstitialAd = false;
        print("Low interstitial ad failed to loaded.");
    }

    /// <summary>
    /// 低价值插页式广告关闭
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void HandleLowInterstitialClosed(object sender, EventArgs e)
    {
        // Either interstitial slot sets the same flag, so InterstitialCloseCallback fires
        // whichever slot closed.
        RequestLowInterstitial();
        HasClosedInterstitialAd = true;

        print("Low interstitial ad closed.");
    }

    /// <summary>
    /// 激励视频广告加载
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        IsRequesting = false;
        MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
    }

    /// <summary>
    /// 激励视频广告加载失败
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    public void HandleRewardAdFailedToLoad(object sender, AdErrorEventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
    }

    /// <summary>
    /// 激励视频广告显示
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
    }

    /// <summary>
    /// 激励视频广告关闭
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("RewardBasedVideoClosed event received");
        requestAdNum = 0;
        // Starts loading the next rewarded ad as soon as this one closes.
        RequestRewardAd();
    }

    /// <summary>
    /// 激励视频广告发奖
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    public void HandleUserEarnedReward(object sender, Reward args)
    {
        // Only a flag is set here. The amount carried in args is not used; the callbacks receive
        // RewardValue instead.
        HasGetRewarded = true;
    }
}
