/*
 * Manages three kinds of AdMob ads from one persistent object: a bottom banner, an interstitial
 * and the shared rewarded-video instance. Start initializes the SDK, requests the banner and
 * interstitial, wires the rewarded-video events, and requests the first video a tenth of a second
 * later. Banner visibility depends on two flags: bannerInit, set once the first banner loads, and
 * useBanner, which overrides any show request. For rewarded video, loadvideoReq keeps at most one
 * load pending. A caller's ready and result callbacks are stored in fields and fired from the SDK
 * event handlers, and closing a video reports whether a reward arrived and starts the next load.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoogleAdmob : MonoBehaviourSingleton<GoogleAdmob>
{
    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;
    /// <summary>
    /// Set true by HandleAdLoaded. Until then ShowBanner does nothing, and RequestBanner builds a
    /// new BannerView on each call.
    /// </summary>
    bool bannerInit = false;
    /// <summary>
    /// When false, the banner is hidden when it loads and on every ShowBanner call, whatever the
    /// argument.
    /// </summary>
    private bool useBanner = true;

    /// <summary>
    /// Stores the preference before calling ShowBanner, because ShowBanner reads it.
    /// SetUseBanner(true) therefore shows the banner only if one has already loaded, and
    /// SetUseBanner(false) hides it.
    /// </summary>
    public void SetUseBanner(bool enable)
    {
        useBanner = enable;
        ShowBanner(enable);
    }

    private void Start()
    {
        string appId = "ADMOB_APP_ID";

        Debug.Log("MobileAds.Initialize " + appId);
        MobileAds.Initialize(appId);
        // Keeps this object across scene loads so the ad instances and their event subscriptions
        // survive.
        DontDestroyOnLoad(this.gameObject);

        RequestBanner();
        RequestInterstitial();
        InitVideoReward();

        // The rewarded-video request is deferred through the LoadVideo coroutine instead of being
        // made here.
        StartCoroutine(LoadVideo());
    }

    /// <summary>
    /// Waits 0.1 s, then requests a rewarded video. It is also restarted after each video closes,
    /// and RequestRewardBasedVideo returns early if a load is already pending.
    /// </summary>
    IEnumerator LoadVideo()
    {
        yield return new WaitForSeconds(0.1f);

        RequestRewardBasedVideo();
    }

    /// <summary>
    /// Until a banner has loaded, each call creates a new BannerView and subscribes the handlers.
    /// After the first load, calls reuse the existing view and only load a fresh request.
    /// </summary>
    public void RequestBanner()
    {
        if (bannerInit == false)
        {
            string adUnitId = "ADMOB_BANNER_AD_UNIT_ID";
            Debug.Log("RequestBanner");
            // Create a 320x50 banner at the bottom of the screen.
            bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
            bannerView.OnAdLoaded += HandleAdLoaded;
            bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
            bannerView.OnAdOpening += HandleAdOpened;
            bannerView.OnAdClosed += HandleAdClosing;
            bannerView.OnAdLeavingApplication += OnAdLeavingApplication;
            // The first request registers the simulator and one listed device as test devices; the
            // reload branch below sends a plain request.
            AdRequest request = new AdRequest.Builder().AddTestDevice(AdRequest.TestDeviceSimulator).AddTestDevice("TEST_DEVICE_ID_1").Build();
            bannerView.LoadAd(request);
        }
        else
        {
            AdRequest request = new AdRequest.Builder().Build();
            bannerView.LoadAd(request);
        }
    }

    /// <summary>
    /// Marks the banner ready, then applies useBanner, so a banner that finishes loading after
    /// SetUseBanner(false) stays hidden.
    /// </summary>
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        bannerInit = true;
        if (useBanner)
        {
            bannerView.Show();
        }
        else
        {
            bannerView.Hide();
        }
    }
    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }
    public void HandleAdOpened(object sender, EventArgs args)
    {
    }
    public void HandleAdClosing(object sender, EventArgs args)
    {
    }
    public void OnAdLeavingApplication(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// Does nothing before the first banner load. After that useBanner takes precedence, so the
    /// banner shows only when enable and useBanner are both true.
    /// </summary>
    public void ShowBanner(bool enable)
    {
        if (bannerInit == false)
            return;
        if (useBanner == false)
        {
            bannerView.Hide();
            return;
        }
        if (enable)
            bannerView.Show();
        else
            bannerView.Hide();
    }

    /// <summary>
    /// Creates a new InterstitialAd and subscribes its handlers on every call. It runs at start,
    /// after each close, and whenever ShowInterstitial finds no loaded ad.
    /// </summary>
    public void RequestInterstitial()
    {
        string adUnitId = "ADMOB_INTERSTITIAL_AD_UNIT_ID";
        Debug.Log("RequestInterstitial " + adUnitId);

        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd(adUnitId);

        // Called when an ad request has successfully loaded.
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        // Called when an ad is shown.
        interstitial.OnAdOpening += HandleInterstitialOpened;
        // Called when the ad is closed.
        interstitial.OnAdClosed += HandleInterstitialClosing;
        // Called when the ad click caused the user to leave the application.
        interstitial.OnAdLeavingApplication += OnAdLeavingApplication;

        AdRequest request = new AdRequest.Builder().AddTestDevice(AdRequest.TestDeviceSimulator).AddTestDevice("TEST_DEVICE_ID_2").AddTestDevice("TEST_DEVICE_ID_3").Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }

    /// <summary>
    /// Shows the ad if it is loaded. Otherwise it destroys the current instance and requests a new
    /// one, so this call shows nothing and a later call may succeed.
    /// </summary>
    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            interstitial.Destroy();
            RequestInterstitial();
        }
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        Debug.Log("////////////////1");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("////////////////2 HandleFailedToReceiveAd event received with message: "
                            + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        Debug.Log("////////////////3");
    }

    /// <summary>
    /// After a close, the used instance is destroyed and a new one requested, so the next
    /// ShowInterstitial has an ad loading.
    /// </summary>
    public void HandleInterstitialClosing(object sender, EventArgs args)
    {
        Debug.Log("////////////////4");
        interstitial.Destroy();
        RequestInterstitial();
    }

    public void OnInterstitialLeavingApplication(object sender, EventArgs args)
    {
        Debug.Log("////////////////5");
    }

    /// <summary>
    /// Reads the shared rewarded-video instance, so this works only after InitVideoReward has run
    /// from Start.
    /// </summary>
    public bool IsVideoReady()
    {
        return rewardBasedVideo.IsLoaded();
    }

    //*************************************************************************
    // 보상형
    //*************************************************************************
    public void InitVideoReward()
    {
        // RewardBasedVideoAd.Instance is a single shared object; handlers are added to it here
        // once, from Start.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
    }

    /// <summary>
    /// True from a LoadAd call until the loaded or failed handler clears it. While it is true,
    /// RequestRewardBasedVideo returns without loading.
    /// </summary>
    bool loadvideoReq = false;
    private void RequestRewardBasedVideo()
    {
        string adUnitId = "ADMOB_REWARDED_AD_UNIT_ID";

        Debug.Log("RequestRewardBasedVideo " + loadvideoReq);
        if (loadvideoReq)
            return;

        Debug.Log("RequestRewardBasedVideo ");
        AdRequest request = new AdRequest.Builder().AddTestDevice(AdRequest.TestDeviceSimulator).AddTestDevice("TEST_DEVICE_ID_3").Build();

        rewardBasedVideo.LoadAd(request, adUnitId);
        loadvideoReq = true;
    }

    private Action<int> showAdsEnd;
    private Action<int> readyAdsEnd;
    /// <summary>
    /// Clears the reward flag and stores both callbacks. If a video is loaded, it is shown and
    /// ready receives 1 at once. Otherwise a load is requested if none is pending, and ready later
    /// receives 1 from HandleRewardBasedVideoLoaded (which also shows the video) or 0 from the
    /// failure handler. result receives 1 on close if a reward event came first, otherwise 0.
    /// </summary>
    public void ShowRewardBasedVideo(Action<int> ready, Action<int> result)
    {
        redwardSuccess = false;
        readyAdsEnd = ready;
        showAdsEnd = result;

        if (rewardBasedVideo.IsLoaded())
        {
            print("Reward based video ad show");
            

            rewardBasedVideo.Show();

            if (readyAdsEnd != null)
                readyAdsEnd(1);
        }
        else
        {
            print("Reward based video ad is not ready yet");
            if (loadvideoReq == false)
                RequestRewardBasedVideo();
        }
    }

    /// <summary>
    /// Dropping readyAdsEnd stops a pending load from reporting readiness and showing the video
    /// automatically; showAdsEnd is left in place.
    /// </summary>
    public void CancelShowRewardBasedVideo()
    {
        readyAdsEnd = null;
    }

    /// <summary>
    /// Clears the pending flag. If a ShowRewardBasedVideo caller is still waiting, reports 1 and
    /// shows the video immediately; with no waiter, the video stays loaded for IsVideoReady.
    /// </summary>
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLoaded event received");
        loadvideoReq = false;

        if (readyAdsEnd != null)
        {
            readyAdsEnd(1);
            rewardBasedVideo.Show();
        }
    }

    /// <summary>
    /// Clearing loadvideoReq lets a later ShowRewardBasedVideo retry the load. A waiting caller
    /// receives 0, but its callback stays stored, so a later successful load would still fire it.
    /// </summary>
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
        loadvideoReq = false;
        if (readyAdsEnd != null)
            readyAdsEnd(0);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// Clears the ready callback so the next preloaded video is not shown automatically, and starts
    /// that load through LoadVideo. Then reports 1 or 0 through the callback from the last
    /// ShowRewardBasedVideo, depending on whether HandleRewardBasedVideoRewarded ran first.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        readyAdsEnd = null;
        StartCoroutine(LoadVideo());

        if (redwardSuccess)
            showAdsEnd(1);
        else
            showAdsEnd(0);
        
        redwardSuccess = false;
    }

    /// <summary>
    /// Set by the rewarded event and read on close. It is reset both when a show starts and after
    /// the close is reported.
    /// </summary>
    bool redwardSuccess = false;

    /// <summary>
    /// Only records that a reward arrived; the type and amount are logged and not passed on.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        print("HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);

        redwardSuccess = true;
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLeftApplication event received");
    }
}
