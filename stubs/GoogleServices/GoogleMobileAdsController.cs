// Stand-in for the Google Mobile Ads wrapper: no ad is loaded or shown; it counts what it was asked.
// wasOpened (an ad was clicked) stays false unless a test sets it.
public class GoogleMobileAdsController
{
    public static bool wasOpened;
    public static int initiated, interstitialsShown;
    public static bool bannerVisible;

    public static void Initiate() { initiated++; }
    public static void ShowInterstitial() { interstitialsShown++; }
    public static void setBannerVisibility(bool isVisible) { bannerVisible = isVisible; }
}
