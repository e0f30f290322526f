// Stand-in for the mobile ad service's client: no network and no payment. A load answers on the
// next frame, failing while the host has set MobileAds.failLoads; Show opens an ad, and the host
// closes it with Close. A rewarded video that plays to its end, a frame later, rewards and closes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// Set by the host: while true, every load fails.
        /// </summary>
        public static bool failLoads;

        /// <summary>
        /// A new start of the service, with a new shared rewarded video.
        /// </summary>
        public static void Initialize(string appId)
        {
            RewardBasedVideoAd.Instance = new RewardBasedVideoAd();
        }
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        public List<string> testDevices = new List<string>();

        public class Builder
        {
            AdRequest request = new AdRequest();

            public Builder AddTestDevice(string deviceId)
            {
                request.testDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build()
            {
                return request;
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Top,
        Bottom,
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class Ad
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        bool loaded;

        public bool showing { get; private set; }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void LoadAd(AdRequest request)
        {
            Engine.Later(() =>
            {
                if (MobileAds.failLoads)
                {
                    OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no ad to show" });
                    return;
                }
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        protected void Open()
        {
            loaded = false;
            showing = true;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called by the host when the player closes the ad.
        /// </summary>
        public void Close()
        {
            if (!showing)
                return;
            showing = false;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public bool visible { get; private set; }

        public void Show()
        {
            visible = true;
        }

        public void Hide()
        {
            visible = false;
        }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId)
        {
        }

        public void Show()
        {
            if (IsLoaded())
                Open();
        }

        public void Destroy()
        {
            // Nothing is held for the ad outside this object.
        }
    }

    public class RewardBasedVideoAd : Ad
    {
        public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            LoadAd(request);
        }

        public void Show()
        {
            if (!IsLoaded())
                return;
            Open();
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            Engine.Later(() =>
            {
                if (!showing)
                    return;
                OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
                Close();
            });
        }
    }
}
