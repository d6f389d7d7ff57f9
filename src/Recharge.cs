/*
 * Lets the signed-in user request a withdrawal of an amount they enter. The view shows a banner
 * ad, requests an interstitial and displays the saved user name. Pressing the button checks that
 * an amount was typed, and then SetValue posts the request to the WithdrawAppeal endpoint and
 * reports the outcome in a toast.
 */
using Android.OS;
using Android.App;
using Android.Views;
using Android.Widget;
using BubbleTea.Adapter;
using BubbleTea.Model;
using Xamarin.Facebook.Ads;
using BubbleTea.Class;
using Plugin.Connectivity;
using Android.Content;
using Org.Json;

namespace BubbleTea
{
    public class Recharge : Android.App.Fragment
    {
        private SessionLogin sm;
        /// <summary>
        /// Kept as a field because SetValue reads the amount from it. It is assigned in
        /// OnCreateView, so SetValue must not run before the view exists.
        /// </summary>
        EditText Amount;
        TextView number;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.RechargeLayout, container, false);
            ImageView topff = (ImageView)view.FindViewById(Resource.Id.topfb);
            LinearLayout FBLinear = (LinearLayout)view.FindViewById(Resource.Id.ffBanner);
            AdView adView = Utility.CallBanner(Utility.con);
            FBLinear.AddView(adView);
            topff.Alpha = 0.5f;
            topff.Click += (delegate {
            });
            Utility.CallInterestitial(Utility.con);
            number = view.FindViewById<TextView>(Resource.Id.number);
            Amount = view.FindViewById<EditText>(Resource.Id.txtAmount);
            Button Apply = view.FindViewById<Button>(Resource.Id.btnReferral);
            sm = new BubbleTea.Class.SessionLogin(Utility.con);
            number.Text = sm.getSavedUserName();
            Apply.Click += (delegate
            {
                // Only an empty field is rejected; any other text, including text that is not a
                // number, is sent exactly as typed.
                if (Amount.Text == "")
                {
                    Toast.MakeText(Utility.con, "Please insert Amount", ToastLength.Long).Show();
                    return;
                }
                else
                {
                    SetValue();

                }
            });

            return view;
        }
        public void SetValue()
        {
            sm = new BubbleTea.Class.SessionLogin(Utility.con);
            string url = Utility.API_URL + "WithdrawAppeal";
            JSONObject json = new JSONObject();
            json.Put("mUsr", sm.getSavedUserId());
            json.Put("OpId", 1);
            // The amount is sent as the raw string from the field and is never parsed into a
            // number here.
            json.Put("Enamt", Amount.Text);
            json.Put("signinId", sm.getSavedUserName());

            string data = Utility.GetAPIData(url, json); // API Call


            try
            {
                JSONObject jObject = new JSONObject(data);
                // A reply without a flag shows nothing at all. Flag "01" shows a generic error,
                // flag "1" shows the server's info text briefly, and any other flag shows that
                // text for a long duration. If info is missing, GetString throws and the handler
                // below shows the generic error.
                if (jObject.Has("flag"))
                {
                    string check = jObject.GetString("flag");
                    if (check == "01")
                    {
                        Toast.MakeText(Utility.con, "Something went wrong", ToastLength.Long).Show();
                        return;

                    }
                    else if (check == "1")
                    {
                        Toast.MakeText(Utility.con, jObject.GetString("info"), ToastLength.Short).Show();
                        return;

                    }
                    else
                    {
                        Toast.MakeText(Utility.con, jObject.GetString("info"), ToastLength.Long).Show();
                    }
                }
            }
            catch (JSONException)
            {
                Toast.MakeText(Utility.con, "Something went wrong", ToastLength.Long).Show();
            }
        }

    }
}
