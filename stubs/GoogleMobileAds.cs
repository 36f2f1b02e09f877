// Stand-in for the Google Mobile Ads plug-in (an ad service, not rebuilt): a plain replacement with
// no network. Loading an ad raises OnAdLoaded and makes it loaded; Show prints that the ad shows and
// raises OnAdOpening, then OnAdClosed.
using System;

namespace GoogleMobileAds
{
    public abstract class Ad
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;
        protected string adUnitId;
        bool loaded;

        /// <summary>
        /// Loads at once with no network and raises OnAdLoaded before returning, whereas the
        /// plug-in loads in the background and may raise OnAdFailedToLoad instead.
        /// </summary>
        public void LoadAd(Api.AdRequest request)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            Console.WriteLine("Ads: " + GetType().Name + " " + adUnitId + " shows");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() => loaded = false;
    }
}

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void SetiOSAppPauseOnBackground(bool pause) { }

        public static void Initialize(string appId) => Console.WriteLine("Ads: initialized for app " + appId);
    }

    public class AdRequest
    {
        public class Builder
        {
            /// <summary>
            /// These calls drop their arguments and Build gives an empty request, while the plug-in
            /// keeps them in the request it builds.
            /// </summary>
            public Builder AddTestDevice(string deviceId) => this;
            public Builder AddKeyword(string keyword) => this;
            public Builder SetGender(Gender gender) => this;
            public Builder SetBirthday(DateTime birthday) => this;
            public Builder TagForChildDirectedTreatment(bool tag) => this;
            public Builder AddExtra(string key, string value) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public enum Gender { Male }

    public enum AdPosition { Bottom }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position) => this.adUnitId = adUnitId;
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;
    }

    public class RewardBasedVideoAd : Ad
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            LoadAd(request);
        }
    }
}
