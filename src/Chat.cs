/*
 * Shows the signed-in user's chat history in a list and sends new messages to the server. When the
 * view is created, SetValue posts the saved user name to the ChatHistory endpoint and fills
 * Chatlist, which the ChatAdapter then displays. The Send button posts the typed text to ChatText
 * and, on success, reloads history and replaces the fragment in the maincon container. Both
 * requests go through Utility.GetAPIData and wait for the string it returns, and errors appear as
 * toasts on Utility.con, which must already be set when this fragment is shown.
 */
using Android.OS;
using Android.App;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using BubbleTea.Model;
using BubbleTea.Adapter;
using Xamarin.Facebook.Ads;
using BubbleTea.Class;
using Plugin.Connectivity;
using System;
using Org.Json;

namespace BubbleTea
{
    public class Chat : Android.App.Fragment
    {
        /// <summary>
        /// Filled by SetValue, which only appends to it. ChatAdapter receives this same list
        /// object, so the list assigned in OnCreateView has to be filled before the adapter is
        /// built.
        /// </summary>
        List<BubbleTea.Model.ChatModel> Chatlist = new List<BubbleTea.Model.ChatModel>();
        /// <summary>
        /// Created in SetValue and read by the Send handler. That works because OnCreateView calls
        /// SetValue before it attaches the handler.
        /// </summary>
        private SessionLogin sm;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.ChatLayout, container, false);
            // Starts each new view with an empty list, so a re-created view does not show the
            // history twice.
            Chatlist = new List<BubbleTea.Model.ChatModel>();
            // Loads history before the adapter exists, so the list is already filled when bound.
            // On a failed request a toast shows and the list stays empty.
            SetValue();
            ChatAdapter adapter = new ChatAdapter(this.Activity, Chatlist, this.Activity);
            ListView listView = view.FindViewById<ListView>(Resource.Id.listview);
            EditText Message = view.FindViewById<EditText>(Resource.Id.txtmessage);
            Button Send = view.FindViewById<Button>(Resource.Id.btnSend);

            Send.Click += ((object sender, System.EventArgs e) =>
            {
                // Only an empty box is skipped; text made only of spaces is still sent.
                if (Message.Text != "")
                {
                    string url = Utility.API_URL + "ChatText";
                    JSONObject json = new JSONObject();

                    json.Put("signinId", sm.getSavedUserName());
                    json.Put("text", Message.Text);
                    string data = Utility.GetAPIData(url, json); // API Call


                    try
                    {
                        JSONObject jObject = new JSONObject(data);

                        // Unlike SetValue, this reply is read without a Has check, so GetString throws
                        // JSONException when "flag" is absent, and the catch below shows a generic
                        // error. "01" and "1" are errors; any other value counts as success.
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
                        else
                        {
                            SetValue();
                            Android.App.Fragment fm = null;
                            Java.Lang.Class c = null;
                            FragmentTransaction ft = this.FragmentManager.BeginTransaction();
                            fm = new Chat();
                            try
                            {
                                fm = (Android.App.Fragment)c.NewInstance();

                            }
                            catch
                            {

                            }
                            // Swaps the fragment in the maincon container, and AddToBackStack lets
                            // Back undo the swap and return to the previous view.
                            ft.Replace(Resource.Id.maincon, fm).AddToBackStack("Lawyer USA").Commit();

                        }
                    }
                    catch (Org.Json.JSONException)
                    {
                        Toast.MakeText(Utility.con, "Something went wrong", ToastLength.Short).Show();
                    }
                }
            });
            listView.Adapter = adapter;
            Utility.CallInterestitial(Utility.con);
            return view;
        }
        /// <summary>
        /// Posts the signinId to ChatHistory and appends each ChatHistoryList entry to Chatlist as
        /// a ChatModel. A flag of "01" or "1" shows a toast and adds nothing, and a flag with any
        /// other value also adds nothing, because the list is read only when no flag is present. A
        /// reply that cannot be parsed shows a generic error.
        /// </summary>
        public void SetValue()
        {
            sm = new BubbleTea.Class.SessionLogin(Utility.con);
            string url = Utility.API_URL + "ChatHistory";
            JSONObject json = new JSONObject();

            json.Put("signinId", sm.getSavedUserName());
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
                        // A missing key, or an entry that lacks one of the four fields, throws
                        // JSONException. The inner handler only prints the stack trace and keeps
                        // the items already added. For example, if the third of five entries lacks
                        // txttime, the first two stay and the rest are skipped.
                        JSONArray jArray = jObject.GetJSONArray("ChatHistoryList");
                        if (jArray != null)
                        {

                            for (int i = 0; i < jArray.Length(); i++)
                            {
                                JSONObject jOItem = jArray.GetJSONObject(i);
                                BubbleTea.Model.ChatModel model = new BubbleTea.Model.ChatModel();
                                model.txtFrom = jOItem.GetString("txtFrom");
                                model.txtTo = jOItem.GetString("txtTo");
                                model.txt = jOItem.GetString("txt");
                                model.txttime = jOItem.GetString("txttime");
                                Chatlist.Add(model);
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
