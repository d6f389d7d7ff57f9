using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Xamarin.Facebook.Ads;
using Android.Support.V4.Widget;
using Plugin.Connectivity;

namespace BubbleTea
{
    /// <summary>
    /// Interstitial listener that shows the ad as soon as it has loaded.
    /// </summary>
    class fbadlistener : AbstractAdListener, IInterstitialAdListener, IAdListener
    {
        const string TAG = "FB_AUDIENCE_NETWORK";
        public static InterstitialAd interstitialAd;
        /// <summary>
        /// Each call destroys the ad in the static interstitialAd, replaces it with a new ad for
        /// placement Utility.str_full and starts loading it. OnAdLoaded then shows it.
        /// </summary>
        public static void loadInterstitialAd()
        {
            string placementId = Utility.str_full;
            if (interstitialAd != null)
            {
                interstitialAd.Destroy();
            }
            interstitialAd = new InterstitialAd(Utility.con, placementId);
            fbadlistener listener = new fbadlistener();
            interstitialAd.SetAdListener(listener);
            interstitialAd.LoadAd();
        }

        public void OnInterstitialDismissed(IAd ad)
        {
        }
        public void OnInterstitialDisplayed(IAd ad)
        {
            Log.Debug(TAG, "Interstitial Ad Displayed");
        }
        public void OnAdClicked(IAd ad)
        {
            Log.Debug(TAG, "Interstitial Ad Clicked");
        }
        public void OnAdLoaded(IAd ad)
        {
            // Any exception from showing is swallowed, so a failed display does not stop the app.
            try
            {
                // Shows whatever interstitialAd holds now, which is the most recently created ad and
                // not necessarily the ad passed in.
                if (interstitialAd != null)
                {
                    interstitialAd.Show();
                }

                Log.Debug(TAG, "Interstitial Ad Loaded");
            }
            catch
            {

            }

        }
        public void OnError(IAd ad, AdError error)
        {

        }
        public void OnLoggingImpression(IAd ad)
        {
            Log.Error(TAG, "Logging impression...");
        }
        public delegate void AdClosedEvent();
        public delegate void AdLeftApplication();
        public delegate void AdLoadedEvent();
        public delegate void AdOpenedEvent();
    }
}
