/*
 * Static gate in front of GoogleMobileAdsController that records whether ads are on, counts
 * interstitial requests before passing them on, and forwards banner visibility and the opened
 * flag.
 */
using UnityEngine;

namespace Assets.Scripts
{   
    public class AdsController : MonoBehaviour
    {
        public static int InterstitialCounter;

        public static bool noAds = false;
        public static void InitiateAds(bool AdsTurnedOn)
        {
            if (AdsTurnedOn)
            {
                noAds = false;
                GoogleMobileAdsController.Initiate();
            }
            else
            {
                noAds = true;
            }   
        }

        public static void ShowInterstitial()
        {
            InterstitialCounter++;
            // Nothing in this class resets the counter, so calls one to five show nothing and each
            // call from the sixth on is forwarded.
            if (InterstitialCounter > 5)
            {
                GoogleMobileAdsController.ShowInterstitial();
            }
            
        }

        public static void SetBannerVisibility(bool isVisible)
        { 
            GoogleMobileAdsController.setBannerVisibility(isVisible);
        }

        public static bool WasOpened()
        {
            return GoogleMobileAdsController.wasOpened;
        }

        
    }
}
