// Stand-in for the mobile ad network SDK (Google Mobile Ads): no network; an interstitial and a
// reward based video that load at once and "show" by printing; the video is always watched to
// the end and reports it through OnAdRewarded.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Console.WriteLine("Ads: initialize " + appId);
    }

    public class InterstitialAd
    {
        private readonly string _adUnitId;
        private bool _loaded;

        public InterstitialAd(string adUnitId) => _adUnitId = adUnitId;

        public void LoadAd() => _loaded = true;

        public bool IsLoaded() => _loaded;

        public void Show()
        {
            _loaded = false;
            Console.WriteLine("Ads: interstitial ad shown (" + _adUnitId + ")");
        }
    }

    public class RewardBasedVideoAd
    {
        private readonly string _adUnitId;
        private bool _loaded;

        public event EventHandler OnAdRewarded;

        public RewardBasedVideoAd(string adUnitId) => _adUnitId = adUnitId;

        public void LoadAd() => _loaded = true;

        public bool IsLoaded() => _loaded;

        public void Show()
        {
            _loaded = false;
            Console.WriteLine("Ads: reward based video played to the end (" + _adUnitId + ")");
            OnAdRewarded?.Invoke(this, EventArgs.Empty);
        }
    }
}
