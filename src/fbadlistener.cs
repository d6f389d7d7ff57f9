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
        public static InterstitialAd aaaa;
        /// <summary>
        /// Each call destroys the ad in the static aaaa, replaces it with a new ad for placement
        /// Utility.str_full and starts loading it. OnAdLoaded then shows it.
        /// </summary>
        public static void loadInterstitialAd()
        {
            string placementId = Utility.str_full;
            if (aaaa != null)
            {
                aaaa.Destroy();
            }
            aaaa = new InterstitialAd(Utility.con, placementId);
            fbadlistener listener = new fbadlistener();
            aaaa.SetAdListener(listener);
            aaaa.LoadAd();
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
                // Shows whatever aaaa holds now, which is the most recently created ad and not
                // necessarily the ad passed in.
                if (aaaa != null)
                {
                    aaaa.Show();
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
