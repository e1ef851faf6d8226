// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api). LoadAd raises OnAdLoaded, or
// OnAdFailedToLoad when the ad unit id is empty; Show prints one line, raises the ad's events in
// order, and leaves the ad unloaded until the next LoadAd.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { Console.WriteLine("[ads] initialized " + appId); }
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public AdSize(int width, int height) { }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; internal set; }
    }

    public class CustomNativeEventArgs : EventArgs { }

    public class Reward : EventArgs
    {
        public string Type { get; internal set; }
        public double Amount { get; internal set; }
    }

    public class InterstitialAd
    {
        string adUnitId;
        bool loaded;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { loaded = !string.IsNullOrEmpty(adUnitId); }
        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[ads] interstitial shown");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd()); } }

        internal bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdCompleted, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = !string.IsNullOrEmpty(adUnitId);
            if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No ad unit id" });
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[ads] rewarded video shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            // Every Show pays 10 coins at once, inside the call; the SDK raises these events
            // later, as the user watches, with the reward set for the ad unit.
            OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 10 });
            OnAdCompleted?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class BannerView
    {
        string adUnitId;
        internal static BannerView current;
        internal bool shown;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // The position is the game's own AdPosition enum.
        public BannerView(string adUnitId, AdSize adSize, Enum position)
        {
            this.adUnitId = adUnitId;
            current = this;
        }

        public void LoadAd(AdRequest request)
        {
            // Loading leaves shown false here; in the SDK a loaded banner is displayed without a
            // Show call.
            if (string.IsNullOrEmpty(adUnitId)) OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No ad unit id" });
            else OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            shown = true;
            Console.WriteLine("[ads] banner shown");
        }

        public void Hide()
        {
            shown = false;
            Console.WriteLine("[ads] banner hidden");
        }

        public void Destroy() { shown = false; }
    }
}

// Empty namespace that the game's scripts import.
namespace GoogleMobileAds.Api.Mediation.UnityAds
{
    static class Empty { }
}
