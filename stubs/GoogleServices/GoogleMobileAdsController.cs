// Stand-in for the Google Mobile Ads wrapper: no ad is loaded or shown; once initiated, it counts the interstitials it
// was asked to show (before, as the SDK with no ad loaded, it shows nothing). wasOpened (an ad was clicked) stays false
// unless a test sets it.
public class GoogleMobileAdsController
{
    public static bool wasOpened, initiated;
    public static int interstitialsShown;

    public static void Initiate() { initiated = true; }
    public static void ShowInterstitial() { if (initiated) interstitialsShown++; }
    public static void setBannerVisibility(bool isVisible) { }
}
