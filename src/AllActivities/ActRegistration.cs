/*
 * Collects sign-up details, checks them on the device, posts them to the SignUp endpoint through
 * Utility.GetAPIData and reacts to the reply. The button handler validates in a fixed order
 * (mobile number, non-empty password, matching confirmation) and stops at the first failure with a
 * toast. On success the server's referral code and user id go into Utility's static fields and the
 * sign-in screen opens. Two known failure messages are reworded for the user, and anything else
 * ends in a generic error toast.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using BubbleTea.Class;
using Org.Json;
using Android.Util;

namespace BubbleTea.AllActivities
{
    [Activity(Label = "Registration", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    public class ActRegistration : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ActRegistration);
            Window.AddFlags(WindowManagerFlags.Fullscreen);
            // Points the shared Utility context at this screen, so the offline toast in
            // Utility.isonline and the session objects built from Utility.con use this activity.
            Utility.con = this;
            Button Buttn = FindViewById<Button>(Resource.Id.Buttn);
            Buttn.Click += delegate {
                var Referal = FindViewById<EditText>(Resource.Id.Referal);
                var FName = FindViewById<EditText>(Resource.Id.FName);
                var UserMobileNo = FindViewById<EditText>(Resource.Id.UserMobileNo);
                var Password = FindViewById<EditText>(Resource.Id.Password);
                var CPassword = FindViewById<EditText>(Resource.Id.CPassword);

                // The checks run on the raw text, but the request below sends trimmed values, so a
                // password of only spaces passes here and is sent trimmed.
                if (!isValidMobile(UserMobileNo.Text))
                {
                    Toast.MakeText(this, "Mobilenumber is not valid", ToastLength.Short).Show();
                    return;
                }
                if (!isValidPassword(Password.Text))
                {
                    Toast.MakeText(this, "Password is not valid", ToastLength.Long).Show();
                    return;
                }
                if (!isValidPassMatch(Password.Text, CPassword.Text))
                {
                    Toast.MakeText(this, "Password does not Match", ToastLength.Long).Show();
                    return;
                }
                // API_URL is a base address, so the endpoint name is appended to it directly.
                string url = Utility.API_URL + "SignUp";
                JSONObject json = new JSONObject();
                // Utility.IMEI is the device id that StartingAct stored with getdeviceid.
                json.Put("mUsrImei", Utility.IMEI);
                json.Put("signinId", UserMobileNo.Text.Trim());
                json.Put("FirstName", FName.Text.Trim());
                json.Put("mUsrReferal", Referal.Text.Trim());
                json.Put("signinPwd", Password.Text.Trim());
                json.Put("mUserEmail", "");
                json.Put("LastName", "");
                // Runs synchronously inside the click handler, so the screen waits for the reply.
                // An empty result covers both the offline case and any exception caught inside
                // GetAPIData.
                string result = Utility.GetAPIData(url, json);
                if (string.IsNullOrEmpty(result))
                {
                    Toast.MakeText(this, "Something went wrong", ToastLength.Short).Show();
                    return;
                }
                try
                {
                    // GetString throws JSONException when a key is absent, which lands in the
                    // catch and then in the generic toast at the end.
                    JSONObject jsonResponse = new JSONObject(result);
                    string flag = jsonResponse.GetString("flag");
                    if (flag == "0")
                    {
                        // These static fields are what the rest of the app reads for the current
                        // user until sign-out blanks them.
                        Utility.UsrReferal = jsonResponse.GetString("mUsrReferal");
                        Utility.UserId = jsonResponse.GetString("mUsr");
                        Toast.MakeText(this, jsonResponse.GetString("info"), ToastLength.Short).Show();
                        // This activity is not finished, so Back from the sign-in screen returns
                        // here.
                        StartActivity(typeof(SignInAct));
                        return;
                    }
                    if (flag == "1")
                    {
                        string info = jsonResponse.GetString("info");
                        // The server text is matched exactly, so any change in its wording falls
                        // through and the raw info text is shown instead.
                        if (info == "Parent is not Available.")
                        {
                            Toast.MakeText(this, "Referal code is not valid", ToastLength.Short).Show();
                            return;
                        }
                        if (info == "Please enter new Username.")
                        {
                            Toast.MakeText(this, "Please use another mobile number", ToastLength.Short).Show();
                            return;
                        }
                        Toast.MakeText(this, jsonResponse.GetString("info"), ToastLength.Short).Show();
                        return;
                    }
                }
                catch (JSONException e)
                {
                    e.PrintStackTrace();
                }
                // Reached for any flag other than "0" or "1", and after a parse error.
                Toast.MakeText(this, "Something went wrong", ToastLength.Short).Show();
            };
        }
        bool isValidMobile(string phone)
        {
            // Matches requires the whole string to fit Android's built-in phone pattern, which
            // ends on a digit, so untrimmed input with a trailing space fails.
            return Android.Util.Patterns.Phone.Matcher(phone).Matches();
        }
        bool isValidPassword(string pass)
        {
            // Rejects only null or empty text. Any single character, including a space, passes.
            if (pass != null && pass.Length > 0)
            {
                return true;
            }
            return false;
        }
        bool isValidPassMatch(string pass, string confopass)
        {
            // String.Equals is ordinal and case-sensitive on untrimmed text, so "abc" and "abc "
            // do not match.
            if (pass.Equals(confopass))
                return true;
            return false;
        }
    }
}
