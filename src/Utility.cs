/*
 * Shared static state and helpers for the whole app: the server base address, the current user's
 * ids, the device id, ad placement codes and the HTTP helpers every screen uses. GetToken
 * registers a freshly built random key with the AlternateDt endpoint and stores it through
 * SessionToken when accepted, then exchanges the saved credentials for an access token at
 * mbApauthTokn. GetAPIData sends each JSON request with that token as a bearer header and the
 * stored key as an Alter field, while GetAPIDataAppOnDate posts without either. Both JSON helpers
 * check connectivity first and report being offline or any failure as an empty string instead of
 * throwing.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using BubbleTea.Class;
using Org.Json;
using Plugin.Connectivity;
using Xamarin.Facebook.Ads;

namespace BubbleTea
{
    class Utility
    {
        /// <summary>
        /// Taken from the BUBBLETEA_API_URL environment variable when set, otherwise a fixed base.
        /// It must end in '/' because endpoint names are appended directly.
        /// </summary>
        public static String API_URL = Environment.GetEnvironmentVariable("BUBBLETEA_API_URL") ?? "https://203.0.113.10:9999/";
        /// <summary>
        /// Starts as the application context. Activities assign themselves here in OnCreate, so
        /// isonline's toasts and new session objects use the current screen.
        /// </summary>
        public static Context con = Application.Context;
        public static string IMEI = "";
        public static string UsrReferal = "";
        public static string UserId = "";
        public static string UserName = "";
        public static String LastAppInstall = "";
        public static string TaskStatus = "";
        public static int TotalView = 0;
        public static string Task = "";
        public static string AdType = "";
        public static string DeviceId = "YOUR_TEST_DEVICE_ID";
        /// <summary>
        /// Filled by Addload. CallBanner passes it as the placement id, so Addload must run first
        /// or null is passed.
        /// </summary>
        public static string bannerAds = null;
        /// <summary>
        /// Filled by Addload from entries whose type is "Interstial".
        /// </summary>
        public static string str_full = null;
        public static Timer timer = new Timer();
        public static string Timer = "30";
        /// <summary>
        /// The fixed half of the key that GetToken interleaves with random characters.
        /// </summary>
        static string Key = "YOUR_KEY_HERE";
        public static bool AdClicked = false;
        public static int udtaskid = 0;

        /// <summary>
        /// Posts json to url and returns the raw response body. Being offline, or any exception
        /// (including the WebException that GetResponse throws for an HTTP error status), yields an
        /// empty string.
        /// </summary>
        public static string GetAPIData(string url, JSONObject json)
        {
            if (isonline())
            {
                try
                {
                    SessionToken st = new SessionToken(con);
                    string responseText = "";
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

                    request.ContentType = "application/json";
                    request.Method = "POST";
                    request.UserAgent = "dalvik";
                    // The bearer token is the one GetToken stored through SessionToken.setToken.
                    request.Headers.Add("Authorization", "bearer " + st.getToken());
                    using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                    {
                        if (json != null)
                        {
                            // Adds the key stored by GetToken to the caller's own object, so the
                            // JSONObject passed in is changed.
                            json.Put("Alter", st.getRandomKey());
                        }
                        // Writing the object serialises it through its ToString, which gives the
                        // JSON text.
                        streamWriter.Write(json);
                        streamWriter.Flush();
                        streamWriter.Close();
                    }
                    // Synchronous: the calling thread waits until the whole response has been
                    // read.
                    var httpResponse = (HttpWebResponse)request.GetResponse();
                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        responseText = streamReader.ReadToEnd();
                    }
                    return responseText;
                }
                catch (Exception e)
                {
                    return String.Empty;
                }
            }
            else
                return "";
        }

        /// <summary>
        /// Same POST as GetAPIData but without the Authorization header or the Alter field.
        /// GetToken uses it for the AlternateDt handshake.
        /// </summary>
        public static string GetAPIDataAppOnDate(string url, JSONObject json)
        {
            if (isonline())
            {
                try
                {
                    SessionToken st = new SessionToken(con);
                    string responseText = "";
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                    request.ContentType = "application/json";
                    request.Method = "POST";
                    request.UserAgent = "dalvik";
                    using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                    {
                        streamWriter.Write(json);
                        streamWriter.Flush();
                        streamWriter.Close();
                    }
                    var httpResponse = (HttpWebResponse)request.GetResponse();
                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        responseText = streamReader.ReadToEnd();
                    }
                    return responseText;
                }
                catch (Exception e)
                {
                    return String.Empty;
                }
            }
            else
                return "";
        }

        /// <summary>
        /// Asks the Advertcode endpoint for "FB" placements and stores their codes by type. An
        /// empty reply makes the JSONObject constructor throw, which ends in the toast, and later
        /// entries of the same type overwrite earlier ones.
        /// </summary>
        public static void Addload()
        {
            try
            {
                string addurl = API_URL + "Advertcode";
                JSONObject jsonadd = new JSONObject();
                jsonadd.Put("Advertvariety", "FB");
                string adresult = GetAPIData(addurl, jsonadd);
                JSONObject jsonResponseadd = new JSONObject(adresult);
                var jAdds = jsonResponseadd.GetJSONArray("AdvertList");
                if (jAdds != null)
                {
                    for (int i = 0; i < jAdds.Length(); i++)
                    {
                        JSONObject j = jAdds.GetJSONObject(i);
                        var t = j.GetString("advrtType");
                        // Type names are compared exactly and case-sensitively. Entries of any
                        // other type are skipped.
                        if (t.Equals("Interstial"))
                        {
                            str_full = j.GetString("advrtCode");
                        }
                        if (t.Equals("Banner"))
                        {
                            bannerAds = j.GetString("advrtCode");
                        }
                    }
                }
            }
            catch
            {
                Toast.MakeText(Android.App.Application.Context.ApplicationContext, "Something went wrong", ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Uses Plugin.Connectivity's current state. When offline it shows a toast through con, so
        /// callers need no message of their own.
        /// </summary>
        public static bool isonline()
        {
            var isConnected = CrossConnectivity.Current.IsConnected;
            if (!isConnected)
            {
                Toast.MakeText(con, "Please check your internet connection first", ToastLength.Long).Show();
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Only when online: registers DeviceId as a test device, then starts the interstitial load
        /// through fbadlistener.
        /// </summary>
        public static void CallInterestitial(Context context)
        {
            if (isonline())
            {
                AdSettings.AddTestDevice(DeviceId);
                fbadlistener.loadInterstitialAd();
            }
        }

        /// <summary>
        /// Makes no connectivity check. It starts loading a 50-dp-high banner for the bannerAds
        /// placement and returns the view for the caller to add to a layout.
        /// </summary>
        public static AdView CallBanner(Context context)
        {
            AdSettings.AddTestDevice(DeviceId);
            AdView adView = new AdView(context, bannerAds,AdSize.BannerHeight50);
            Bnrlistener bannerAdListener = new Bnrlistener();
            adView.SetAdListener(bannerAdListener);
            adView.LoadAd();
            return adView;
        }

        /// <summary>
        /// Builds a string of l characters from a 62-character alphabet using a cryptographic
        /// random source. A length of 0 gives an empty string, and a negative length makes
        /// Enumerable.Repeat throw.
        /// </summary>
        public static string RandomString(int l)
        {
            using (var rng = RandomNumberGenerator.Create())
            {
                byte[] buffer = new byte[4];
                return new string(Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789abcdefghijklmnopqrstuvwxyz", l)
                   .Select(s =>
                   {
                       rng.GetBytes(buffer);
                       // Four fresh random bytes become a uint, and its remainder by 62 picks the
                       // character. For example, 125 % 62 = 1 selects 'B'.
                       return s[(int)(BitConverter.ToUInt32(buffer, 0) % (uint)s.Length)];
                   }).ToArray());
            }
        }

        /// <summary>
        /// Any failure in either request is swallowed by the empty catch. If the token request
        /// fails after AlternateDt accepted the key, the new key is already stored but the previous
        /// token remains.
        /// </summary>
        public static void GetToken()
        {
            SessionLogin sm = new SessionLogin(con);

            string s1 = Key;
            string s2 = RandomString(Key.Length);
            // Interleaves the two strings character by character, then appends any leftover tail.
            // For example, "abc" and "XYZ" give "aXbYcZ". Here s2 has the same length as Key, so
            // the tail is always empty.
            string key = String.Concat(s1.Zip(s2, (a, b) => new[] { a, b })
                    .SelectMany(c => c)) +
                (s1.Length > s2.Length ? s1.Substring(s2.Length) :
                 s2.Length > s1.Length ? s2.Substring(s1.Length) : "");

            string url2 = API_URL + "AlternateDt";
            JSONObject jsonIN2 = new JSONObject();
            SessionToken st = new SessionToken(con);
            // The user id that SignInAct saved with setSavedUserId.
            jsonIN2.Put("mUsr", sm.getSavedUserId());
            jsonIN2.Put("Alter", key);

            string result2 = GetAPIDataAppOnDate(url2, jsonIN2);
            try
            {
                JSONObject jsonResponse2 = new JSONObject(result2);
                // Only a literal "Yes" flag continues. Any other reply, a missing flag or an
                // unparsable body leaves the stored key and token unchanged.
                if ((jsonResponse2.Has("flag")) && jsonResponse2.GetString("flag") == "Yes")
                {
                    st.setRandomKey(key);

                    string responseText = "";
                    string urls = API_URL + "mbApauthTokn";
                    // A form-encoded password grant built from the saved credentials, which are
                    // URL-encoded. IMEI goes into scope without encoding.
                    string postData = "username=" + WebUtility.UrlEncode(sm.getSavedUserName()) +
                        "&password=" + WebUtility.UrlEncode(sm.getSavedPassword()) +
                        "&grant_type=password&scope=" + IMEI;
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(urls);
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.Method = "POST";
                    using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                    {
                        streamWriter.Write(postData);
                        streamWriter.Flush();
                        streamWriter.Close();
                    }
                    var httpResponse = (HttpWebResponse)request.GetResponse();
                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        responseText = streamReader.ReadToEnd();
                    }
                    var jsonResponse = new JSONObject(responseText);
                    // The token is replaced only when the reply contains access_token; otherwise
                    // the stored one stays.
                    if (jsonResponse.Has("access_token"))
                    {
                        st.setToken(jsonResponse.GetString("access_token"));
                    }
                }
            }
            catch (Exception e)
            {
            }
        }
    }
}
