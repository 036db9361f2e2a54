// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), an ad service: it shows no ads, it
// records and prints where the banner stands and whether it is shown.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Engine.Log("ads: initialized");
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class BannerView
    {
        readonly int x, y;

        public BannerView(string adUnitId, AdSize adSize, int x, int y) { this.x = x; this.y = y; }

        public void LoadAd(AdRequest request) => Engine.Log("banner: shown at " + x + "," + y);
        public void Hide() => Engine.Log("banner: hidden");
        public void Destroy() => Engine.Log("banner: destroyed");
    }
}
