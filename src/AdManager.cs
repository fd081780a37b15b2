/*
 * Keeps one static interstitial ad and shows a top banner. Showing the banner also requests the
 * first interstitial, and closing an interstitial requests the next one.
 */
using UnityEngine;
using GoogleMobileAds.Api;
public static class AdManager
{
    static InterstitialAd interstitial;
    public static void AdsFullScreen_Request()
    {

        string adsID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
        // Any previous instance is destroyed before it is replaced.
        if (interstitial != null) interstitial.Destroy();
        interstitial = new InterstitialAd(adsID);
        AdRequest request = new AdRequest.Builder().Build();
        // Each new instance gets the close handler.
        interstitial.OnAdClosed += AdsFullScreen_OnAdsClose;
        // Load an interstitial ad
        interstitial.LoadAd(request);
        Debug.Log("AD FULLSCREEN LOADED");

    }
    public static void AdsFullScreen_Show(int percent)
    {
        // The int version of Random.Range gives 0–99, so percent 80 shows a loaded ad about 80% of
        // the time.
        if (interstitial.IsLoaded()&& Random.Range(0, 100) < percent)
        {
            interstitial.Show();
        }
    }
    public static void AdsFullScreen_OnAdsClose(object sender, System.EventArgs e)
    {
        AdsFullScreen_Request();
    }
    public static void BannerAds_Show()
    {
        string adsID = "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY"; // thay thành id của bạn
        AdRequest request = new AdRequest.Builder().Build();
        BannerView bannerView = new BannerView(adsID, AdSize.SmartBanner, AdPosition.Top);

        // Load the banner with the request.
        bannerView.LoadAd(request);
        AdsFullScreen_Request();
    }
}
