// Stand-in for the ad network (Xamarin.Facebook.Ads) and the connectivity plug-in (Plugin.Connectivity).
// An ad loads at once and is handed to its listener; nothing is fetched.
using Android;
using Android.Content;

namespace Xamarin.Facebook.Ads
{
    public interface IAd { }

    public interface IAdListener
    {
        void OnAdClicked(IAd ad);
        void OnAdLoaded(IAd ad);
        void OnError(IAd ad, AdError error);
        void OnLoggingImpression(IAd ad);
    }

    public interface IInterstitialAdListener : IAdListener
    {
        void OnInterstitialDismissed(IAd ad);
        void OnInterstitialDisplayed(IAd ad);
    }

    public abstract class AbstractAdListener : Java.Lang.Object { }

    public class AdError : Java.Lang.Object { }

    public class AdSize : Java.Lang.Object
    {
        public static readonly AdSize BannerHeight50 = new AdSize();
    }

    public static class AdSettings
    {
        public static void AddTestDevice(string deviceIdHash) { }
    }

    public class InterstitialAd : Java.Lang.Object, IAd
    {
        readonly string placementId;
        IAdListener listener;
        public InterstitialAd(Context context, string placementId) { this.placementId = placementId; }
        public void SetAdListener(IAdListener adListener) => listener = adListener;
        /// <summary>
        /// OnError is never raised here, whereas the real SDK reports failed loads through it.
        /// </summary>
        public void LoadAd() => Device.Current.Post(() => listener?.OnAdLoaded(this));
        /// <summary>
        /// Only records a notice; unlike the real SDK, it never shows an ad or calls
        /// OnInterstitialDisplayed or OnInterstitialDismissed.
        /// </summary>
        public void Show() => Device.Current.Notices.Add("interstitial ad: " + placementId);
        public void Destroy() => listener = null;
    }

    /// <summary>A banner: the phone's screen shows it as its placement id.</summary>
    public class AdView : Android.Views.View, IAd
    {
        internal readonly string PlacementId;
        IAdListener listener;
        public AdView(Context context, string placementId, AdSize adSize) : base(context) { PlacementId = placementId; }
        public void SetAdListener(IAdListener adListener) => listener = adListener;
        public void LoadAd() => Device.Current.Post(() => listener?.OnAdLoaded(this));
    }
}

namespace Plugin.Connectivity
{
    /// <summary>Reads the stand-in phone's network switch.</summary>
    public class CrossConnectivity
    {
        public static CrossConnectivity Current { get; } = new CrossConnectivity();
        public bool IsConnected => Device.Current.Online;
    }
}
