// Stand-in for the Google Mobile Ads SDK: no ad network is reached. Loading always succeeds;
// showing writes a line to the console; an interstitial's Show raises its closed event, and a
// rewarded ad's Show raises the reward and then the closed event.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }

    public class Reward : EventArgs { }

    public enum AdSize { Banner }

    public enum AdPosition { Top, Center }

    public class BannerView
    {
        readonly string adUnitId;
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        // A loaded banner shows at once.
        public void LoadAd(AdRequest request) => Console.WriteLine("ad: " + adUnitId + " shown at " + position);

        public void Destroy() => Console.WriteLine("ad: " + adUnitId + " removed");
    }

    // An interstitial or rewarded ad: shown once a load has succeeded, then closed.
    public abstract class FullScreenAd
    {
        readonly string adUnitId;
        bool loaded;
        public event EventHandler<EventArgs> OnAdClosed;

        protected FullScreenAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) => loaded = true;

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("ad: " + adUnitId + " shown");
            Watched();
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void Watched() { }
    }

    public class InterstitialAd : FullScreenAd
    {
        public InterstitialAd(string adUnitId) : base(adUnitId) { }
    }

    public class RewardedAd : FullScreenAd
    {
        public event EventHandler<Reward> OnUserEarnedReward;

        public RewardedAd(string adUnitId) : base(adUnitId) { }

        protected override void Watched() => OnUserEarnedReward?.Invoke(this, new Reward());
    }
}
