// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): no ad network. An ad loads at once; a shown
// interstitial prints and is closed by the player at once.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition
    {
        Top
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Console.WriteLine("[ad] banner");
        }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdClosed;
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Destroy()
        {
            loaded = false;
        }

        public void Show()
        {
            loaded = false;
            Console.WriteLine("[ad] interstitial");
            // OnAdClosed fires inside Show here. The plug-in fires it when the user dismisses the
            // ad.
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
