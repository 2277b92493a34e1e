// Stand-in for the AdMob SDK (GoogleMobileAds.Api): a banner is loaded or destroyed; nothing is shown.
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top }

    public sealed class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public sealed class AdRequest
    {
        public sealed class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public sealed class BannerView
    {
        /// <summary>The banners loaded and not destroyed: what would be on screen.</summary>
        public static readonly List<BannerView> loaded = new List<BannerView>();

        public BannerView(string adUnitId, AdSize size, AdPosition position) { }

        public void LoadAd(AdRequest request)
        {
            if (!loaded.Contains(this))
                loaded.Add(this);
        }

        public void Destroy() { loaded.Remove(this); }
    }
}
