/*
 * Lists the signed-in user's past withdrawal requests. OnCreateView first calls SetValue, which
 * posts the saved user id to the WdAppealList endpoint and fills historylist with PaytmModel
 * entries. It then adds a banner ad, binds the list to PaytmHistoryAdapter and requests an
 * interstitial. Failures are reported as toasts on Utility.con.
 */
using Android.OS;
using Android.App;
using Android.Views;
using Android.Widget;
using BubbleTea.Adapter;
using BubbleTea.Model;
using System.Collections.Generic;
using System;
using System.Globalization;
using Xamarin.Facebook.Ads;
using BubbleTea.Class;
using Plugin.Connectivity;
using Org.Json;

namespace BubbleTea
{
    public class RechargeHistory : Android.App.Fragment
    {
        /// <summary>
        /// Created once per fragment instance and never cleared here, so each SetValue call appends
        /// to whatever entries it already holds.
        /// </summary>
        List<BubbleTea.Model.PaytmModel> historylist = new List<BubbleTea.Model.PaytmModel>();
        private SessionLogin sm;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.RechargeHistoryLayout, container, false);
            // Runs before the adapter is created, so the list is already filled when it is bound,
            // and it waits for the string Utility.GetAPIData returns.
            SetValue();
            ImageView topff = (ImageView)view.FindViewById(Resource.Id.topfb);
            LinearLayout FBLinear = (LinearLayout)view.FindViewById(Resource.Id.ffBanner);
            AdView adView = Utility.CallBanner(Utility.con);
            FBLinear.AddView(adView);
            topff.Alpha = 0.5f;
            topff.Click += (delegate {
            });
            PaytmHistoryAdapter adapter = new PaytmHistoryAdapter(this.Activity, historylist, this.Activity);
            ListView listView = view.FindViewById<ListView>(Resource.Id.listview);
            listView.Adapter = adapter;
            Utility.CallInterestitial(Utility.con);
            return view;
        }
        /// <summary>
        /// Flag "01" or "1" shows a toast and returns, and any other flag value leaves the list
        /// unchanged. Only a reply with no flag is read for WdAppealList entries.
        /// </summary>
        public void SetValue()
        {
            sm = new BubbleTea.Class.SessionLogin(Utility.con);
            string url = Utility.API_URL + "WdAppealList";
            JSONObject json = new JSONObject();

            json.Put("mUsr", sm.getSavedUserId());
            string data = Utility.GetAPIData(url, json); // API Call

            try
            {
                JSONObject jObject = new JSONObject(data);
                if (jObject.Has("flag"))
                {
                    string check = jObject.GetString("flag");
                    if (check == "01")
                    {
                        Toast.MakeText(Utility.con, "Something went wrong", ToastLength.Short).Show();
                        return;

                    }
                    else if (check == "1")
                    {
                        Toast.MakeText(Utility.con, jObject.GetString("info"), ToastLength.Short).Show();
                        return;

                    }
                }
                else
                {
                    try
                    {
                        // A missing WdAppealList, or a field missing from an entry, throws
                        // JSONException, which the inner catch only logs. For example, if the
                        // third of five entries lacks Date, the first two stay listed and the last
                        // three are skipped.
                        JSONArray jArray = jObject.GetJSONArray("WdAppealList");
                        if (jArray != null)
                        {

                            for (int i = 0; i < jArray.Length(); i++)
                            {
                                JSONObject jOItem = jArray.GetJSONObject(i);
                                BubbleTea.Model.PaytmModel model = new BubbleTea.Model.PaytmModel();
                                // Only the exact text "false" maps to false; "False", "0" or an
                                // empty string all become true. Android's GetString turns a JSON
                                // boolean into its text, so a real false also matches.
                                if (jOItem.GetString("IsGiven") == "false")
                                {
                                    model.IsGiven = false;
                                }
                                else
                                {
                                    model.IsGiven = true;
                                }
                                model.No = jOItem.GetString("No");
                                // Parsed with the invariant culture, as the server writes it. A
                                // non-numeric amount throws FormatException, which the JSONException
                                // handler below does not catch.
                                model.ReqstAmt = Convert.ToDecimal(jOItem.GetString("ReqstAmt"), CultureInfo.InvariantCulture);
                                model.OpName = jOItem.GetString("OpName");
                                model.Date = jOItem.GetString("Date");
                                historylist.Add(model);
                            }

                        }
                    }
                    catch (Org.Json.JSONException e)
                    {
                        e.PrintStackTrace();
                    }
                }
            }
            catch (Org.Json.JSONException)
            {
                Toast.MakeText(Utility.con, "Something went wrong", ToastLength.Short).Show();
            }
        }

    }
}
