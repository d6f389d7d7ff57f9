/*
 * Receives Audience Network ad callbacks and writes them to the Android log under the
 * FB_AUDIENCE_NETWORK tag. Load, display, dismissal and impression events each log one message,
 * while clicks and errors produce no output. It has no instance fields, so it keeps nothing
 * between callbacks.
 */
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
    class Bnrlistener : AbstractAdListener, IAdListener
    {
        const string TAG = "FB_AUDIENCE_NETWORK";
        public static InterstitialAd interstitialAd;
        public void OnInterstitialDismissed(IAd ad)
        {
            Log.Debug(TAG, "Interstitial Ad Dismissed");
        }
        public void OnInterstitialDisplayed(IAd ad)
        {
            Log.Debug(TAG, "Interstitial Ad Displayed");
        }
        public void OnAdClicked(IAd ad)
        {

        }
        public void OnAdLoaded(IAd ad)
        {
            Log.Debug(TAG, "Interstitial Ad Loaded");
        }
        public void OnError(IAd ad, AdError error)
        {

        }
        public void OnLoggingImpression(IAd ad)
        {
            Log.Error(TAG, "Logging impression...");
        }
        protected void onDestroy()
        {

        }
    }
}
