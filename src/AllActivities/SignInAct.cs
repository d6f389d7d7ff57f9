/*
 * Signs a user in. The button handler checks that both fields are filled and posts the IMEI, user
 * name and password to the SignIn endpoint. On a success flag it copies the returned ids into
 * Utility's static fields, persists the credentials and logged-in state through SessionLogin, and
 * moves on to MainActivity. An interstitial ad load starts when the screen is created, and a link
 * opens the registration screen.
 */
using System;
using System.Net.NetworkInformation;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using BubbleTea.Class;
using Org.Json;

namespace BubbleTea.AllActivities
{
    [Activity(Label = "Login", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    public class SignInAct : Activity
    {
        /// <summary>
        /// Only created inside the success branch of the sign-in handler.
        /// </summary>
        SessionLogin sm;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ActSignIn);
            Window.AddFlags(WindowManagerFlags.Fullscreen);
            Utility.con = this;
            // When the device is offline, this only shows the connectivity toast from isonline and
            // loads no ad.
            Utility.CallInterestitial(this);
            Button Buttn = FindViewById<Button>(Resource.Id.Buttn);
            EditText ETUserName = FindViewById<EditText>(Resource.Id.UserName);
            EditText ETPass = FindViewById<EditText>(Resource.Id.Password);
            TextView RegisterLink = FindViewById<TextView>(Resource.Id.RegistrationLink);
            Buttn.Click += delegate {
                // Empty text is rejected, but a field holding only spaces passes and is sent
                // trimmed.
                if (ETUserName.Text == "" || ETPass.Text == "" || ETUserName.Text == null || ETPass.Text == null)
                {
                    Toast.MakeText(this, "Please insert valid username and password", ToastLength.Long).Show();
                    return;
                }
                string url = Utility.API_URL + "SignIn";
                JSONObject json = new JSONObject();
                json.Put("mUsrImei", Utility.IMEI);
                json.Put("signinId", ETUserName.Text.Trim());
                json.Put("signinPwd", ETPass.Text.Trim());
                // The network call runs synchronously inside the click handler. An empty result
                // covers both being offline and any exception caught inside GetAPIData.
                string result = Utility.GetAPIData(url, json);
                if (string.IsNullOrEmpty(result))
                {
                    Toast.MakeText(this, "Something went wrong", ToastLength.Short).Show();
                    return;
                }
                try
                {
                    JSONObject jsonResponse = new JSONObject(result);
                    string flag = jsonResponse.GetString("flag");
                    if (flag == "0")
                    {

                        Utility.UsrReferal = jsonResponse.GetString("mUsrReferal");
                        Utility.UserId = jsonResponse.GetString("mUsr");
                        // Stored as typed, while the request above sent the trimmed value.
                        Utility.UserName = ETUserName.Text;
                        Toast.MakeText(this, jsonResponse.GetString("info"), ToastLength.Short).Show();
                        sm = new SessionLogin(this);
                        // Saved untrimmed. GetToken later reads these back through
                        // getSavedUserName and getSavedPassword for the token request.
                        sm.setSavedPassword(ETPass.Text);
                        sm.setSavedUserName(ETUserName.Text);
                        sm.setSavedUserId(jsonResponse.GetString("mUsr"));
                        sm.setUserLoggedIn(true);
                        sm.setKEY_Referral(Utility.UsrReferal);
                        StartActivity(typeof(MainActivity));
                        // Finishing removes the login screen, so Back from MainActivity does not
                        // return to it.
                        Finish();
                        return;
                    }
                    if (flag == "1")
                    {
                        // The server's own info text is shown unchanged for a rejected sign-in.
                        Toast.MakeText(this, jsonResponse.GetString("info"), ToastLength.Short).Show();
                        return;
                    }
                }
                catch (JSONException e)
                {
                    e.PrintStackTrace();
                }
                // Reached for any flag other than "0" or "1", and when parsing or a missing key
                // throws JSONException.
                Toast.MakeText(this, "Something went wrong", ToastLength.Short).Show();
            };
            RegisterLink.Click += delegate {
                StartActivity(typeof(ActRegistration));
            };
        }
    }
}
