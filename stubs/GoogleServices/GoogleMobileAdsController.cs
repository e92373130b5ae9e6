// Stand-in for the Google Mobile Ads wrapper: no ad is loaded or shown; it counts the interstitials it was asked to show.
// wasOpened (an ad was clicked) stays false unless a test sets it.
public class GoogleMobileAdsController
{
    public static bool wasOpened;
    public static int interstitialsShown;

    public static void Initiate() { }
    public static void ShowInterstitial() { interstitialsShown++; }
    public static void setBannerVisibility(bool isVisible) { }
}
