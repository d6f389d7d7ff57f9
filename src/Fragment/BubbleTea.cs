/*
 * Five fragments load JSON from the app's API and show it: MyEarnings fills three balance
 * TextViews, MyNetwork and NewsFragment fill lists, TaskFragment fills a launchable task list, and
 * UpdateReferal posts a referral code. Each list fragment first fills its own List from the reply,
 * then hands that same List to a BaseAdapter subclass that turns it into rows. Every fragment uses
 * SessionLogin for the saved user id and referral code. SessionLogin and SessionToken each wrap
 * one private SharedPreferences file and commit every write at once.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Xamarin.Facebook.Ads;
using Org.Json;
using BubbleTea.Model;
using BubbleTea.Class;
using BubbleTea.Adapter;

namespace BubbleTea.Fragment
{

    /// <summary>
    /// Shows the user's used, current and total earnings from the EarnData reply, with a banner ad
    /// added above them.
    /// </summary>
    public class MyEarnings : Android.App.Fragment
    {
        /// <summary>
        /// Created in OnCreateView and read for the user id sent with the request.
        /// </summary>
        SessionLogin sm;
        /// <summary>
        /// Looked up in OnCreateView before Display runs, so Display can write to them.
        /// </summary>
        TextView TVremain, TVtotal, TVused;
        AdView adView;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.MyEarnings, container, false);
            // The session uses Utility.con rather than this fragment's Activity. Both read the
            // same private preferences file.
            sm = new SessionLogin(Utility.con);
            ImageView p1 = view.FindViewById<ImageView>(Resource.Id.profileimg);
            LinearLayout lnr = view.FindViewById<LinearLayout>(Resource.Id.lnr);
            // The banner is added as a child of the lnr layout, so it appears wherever that layout
            // sits in MyEarnings.
            adView = Utility.CallBanner(Utility.con);
            lnr.AddView(adView);

            // The profile image is dimmed to half opacity, and its click handler does nothing.
            p1.Alpha = 0.5f;
            p1.Click += delegate
            {
            };

            TVremain = view.FindViewById<TextView>(Resource.Id.EmRemain);
            TVtotal = view.FindViewById<TextView>(Resource.Id.Emtotal);
            TVused = view.FindViewById<TextView>(Resource.Id.EmUsed);

            // The request body is a JSON object holding only the saved user id under mUsr. The id
            // is empty if none was saved.
            string url = Utility.API_URL + "EarnData";

            JSONObject json = new JSONObject();
            json.Put("mUsr", sm.getSavedUserId());
            // The reply is parsed right away, so it must be a complete JSON string by the time
            // GetAPIData returns.
            String result = Utility.GetAPIData(url, json);

            // Runs before the view is returned, so the three TextViews already hold values when
            // the fragment is first drawn.
            Display(result);
            // The interstitial ad is loaded after the earnings are displayed.
            fbadlistener.loadInterstitialAd();
            return view;
        }
        /// <summary>
        /// Sets the three TextViews in order from the EnUsed, EnCrntBal and EnAll keys. GetString
        /// throws JSONException on a missing key, and the catch stops the rest. For example, if
        /// EnCrntBal is missing, the used amount is shown while the remaining and total views keep
        /// their layout text.
        /// </summary>
        private void Display(string json)
        {
            try
            {
                JSONObject jObject = new JSONObject(json);

                // Each value is shown exactly as the server sends it, with no number formatting.
                TVused.Text = jObject.GetString("EnUsed");
                TVremain.Text = jObject.GetString("EnCrntBal");
                TVtotal.Text = jObject.GetString("EnAll");
            }
            catch (JSONException e)
            {

                e.PrintStackTrace();
            }

        }
    }

    /// <summary>
    /// Lists the user's direct network entries from the ChildTree reply in a one-column grid.
    /// </summary>
    public class MyNetwork : Android.App.Fragment
    {
        /// <summary>
        /// Filled by ParseAndDisplay, then passed by reference to NetworkAdapter. The adapter shows
        /// whatever this list holds.
        /// </summary>
        List<ListModel> networklist;

        SessionLogin sm;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.MyNetwork, container, false);

            ImageView p1 = view.FindViewById<ImageView>(Resource.Id.profileimg);
            LinearLayout lnr = view.FindViewById<LinearLayout>(Resource.Id.lnr);
            AdView adView = Utility.CallBanner(Utility.con);
            lnr.AddView(adView);
            p1.Alpha = 0.5f;
            p1.Click += delegate
            {
            };
            // Unlike MyEarnings, this fragment shows its interstitial through
            // Utility.CallInterestitial, before the network data is requested.
            Utility.CallInterestitial(Utility.con);

            // A new list is made on each OnCreateView, so recreating the view never shows stale or
            // duplicated entries.
            networklist = new List<ListModel>();

            string url = Utility.API_URL + "ChildTree";
            sm = new SessionLogin(Utility.con);
            JSONObject json = new JSONObject();
            json.Put("mUsr", sm.getSavedUserId());
            string result = Utility.GetAPIData(url, json);
            // Must finish before the adapter is built, because the adapter reads the list's Count
            // when the grid lays out its rows.
            ParseAndDisplay(result);

            // Activity serves as the adapter's context for inflating row layouts.
            NetworkAdapter adapter = new NetworkAdapter(networklist, Activity);

            GridView gv = view.FindViewById<GridView>(Resource.Id.lstnotification);
            // One column makes the GridView act like a vertical list, one network member per row.
            gv.NumColumns = 1;
            gv.Adapter = adapter;

            return view;

        }
        /// <summary>
        /// Reads the Childs array and adds one ListModel per element. On a JSONException, entries
        /// added before the bad element stay in the list, so the grid shows a partial result
        /// instead of nothing.
        /// </summary>
        private void ParseAndDisplay(string json)
        {
            try
            {
                JSONObject jObject = new JSONObject(json);
                JSONArray jArray = jObject.GetJSONArray("Childs");
                if (jArray != null)
                {
                    // The loop keeps server order, so row order in the grid matches the reply.
                    for (int i = 0; i < jArray.Length(); i++)
                    {
                        JSONObject jOItem = jArray.GetJSONObject(i);
                        ListModel model = new ListModel();

                        // NetworkAdapter shows ChildId, the "mUsr" value, in the netandname view.
                        model.ChildId = jOItem.GetString("mUsr");
                        // ChildName comes from mUsrName, and child comes from the field of the
                        // same name. NetworkAdapter puts these in the contact and emailadd views.
                        model.ChildName = jOItem.GetString("mUsrName");
                        model.child = jOItem.GetString("child");

                        networklist.Add(model);
                    }
                }
            }
            catch (JSONException e)
            {

                e.PrintStackTrace();
            }

        }

    }

    /// <summary>
    /// Shows notification notes from the Notifications endpoint, one string per row.
    /// </summary>
    public class NewsFragment : Android.App.Fragment
    {
        List<string> NewsList;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View v = inflater.Inflate(Resource.Layout.NewsLayout, container, false);
            // A new list on each view creation, so notes are not duplicated when the view is
            // rebuilt.
            NewsList = new List<string>();

            string url = Utility.API_URL + "Notifications";
            // This request sends no body (null), because the notifications are not tied to the
            // saved user.
            string result = Utility.GetAPIData(url, null);
            ParseAndDisplay(result);

            NewsAdapter adapter = new NewsAdapter(NewsList, Activity);
            GridView gv = v.FindViewById<GridView>(Resource.Id.lstnotification);
            gv.Adapter = adapter;

            return v;

        }
        /// <summary>
        /// Only the Note string of each Notificationlist element is kept. Other fields in the reply
        /// are ignored.
        /// </summary>
        private void ParseAndDisplay(string json)
        {
            try
            {
                JSONObject jObject = new JSONObject(json);
                JSONArray jArray = jObject.GetJSONArray("Notificationlist");
                if (jArray != null)
                {
                    for (int i = 0; i < jArray.Length(); i++)
                    {
                        JSONObject jOItem = jArray.GetJSONObject(i);

                        NewsList.Add(jOItem.GetString("Note"));
                    }
                }
            }
            catch (JSONException e)
            {

                e.PrintStackTrace();
            }

        }

    }

    /// <summary>
    /// Lists tasks from the Tasklist endpoint. Tapping a task opens the app named by its package,
    /// or that app's store page if launching fails.
    /// </summary>
    public class TaskFragment : Android.App.Fragment
    {
        /// <summary>
        /// The click handler indexes this list by grid position. It must stay the same instance the
        /// adapter was given, so positions line up.
        /// </summary>
        List<TaskList> TaskList = new List<TaskList>();
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View v = inflater.Inflate(Resource.Layout.TaskMainLayout, container, false);

            // Replaces the field's initial list before parsing, so each view creation starts
            // empty. This happens before the adapter is built, so both share the new instance.
            TaskList = new List<TaskList>();

            string url = Utility.API_URL + "Tasklist";  
            string result = Utility.GetAPIData(url, null);
            ParseAndDisplay(result);

            TaskAdapter adapter = new TaskAdapter(TaskList, Activity);
            GridView gv = v.FindViewById<GridView>(Resource.Id.lstnotification);
            gv.Adapter = adapter;
            // e.Position is the tapped row. Because TaskAdapter shows TaskList in order, the
            // position maps straight to the matching TaskList entry.
            gv.ItemClick += delegate (object sender, AdapterView.ItemClickEventArgs e)
            {
                // Taps while offline do nothing at all: the timer keeps running and nothing is
                // launched.
                if (Utility.isonline() == true)
                {
                    // Utility.timer is stopped before leaving for the other app.
                    Utility.timer.Stop();
                    string app = TaskList[e.Position].pkgname;

                    // If resolving or starting the launch intent throws, the bare catch falls back
                    // to the store page for the same package name.
                    try
                    {
                        Intent launchIntent = Context.PackageManager.GetLaunchIntentForPackage(app);
                        StartActivity(launchIntent);

                    }
                    catch
                    {
                        // The store link is built from pkgname (the appname JSON field), not from
                        // the task's url property.
                        string appView = "https://play.google.com/store/apps/details?id=" + app;
                        RateUs(appView);
                    }

                }

            };
            return v;

        }


        /// <summary>
        /// Builds one TaskList per TaskList element, taking pkgname from appname and url from
        /// playurl. A JSONException stops parsing but keeps the tasks already added.
        /// </summary>
        private void ParseAndDisplay(string json)
        {
            try
            {
                JSONObject jObject = new JSONObject(json);
                JSONArray jArray = jObject.GetJSONArray("TaskList");
                if (jArray != null)
                {
                    for (int i = 0; i < jArray.Length(); i++)
                    {
                        TaskList tasklist = new TaskList();

                        JSONObject jOItem = jArray.GetJSONObject(i);

                        tasklist.pkgname = jOItem.GetString("appname");
                        tasklist.url = jOItem.GetString("playurl");

                        TaskList.Add(tasklist);
                    }
                }
            }
            catch (JSONException e)
            {

                e.PrintStackTrace();
            }

        }

        /// <summary>
        /// Opens the given URI with an ACTION_VIEW intent. It returns an already-finished Task
        /// holding true if the activity started, or false when no activity can handle the intent.
        /// </summary>
        public Task<bool> RateUs(String uri)
        {
            bool hasAppLaunched = false;
            try
            {
                var url = Android.Net.Uri.Parse(uri);
                Intent intent = new Intent(Intent.ActionView, url);
                StartActivity(intent);
                hasAppLaunched = true;
            }
            catch (ActivityNotFoundException)
            {
                hasAppLaunched = false;
            }

            // The work runs synchronously, and Task.FromResult only wraps the outcome. The caller
            // in this file does not await it.
            return Task.FromResult(hasAppLaunched);
        }


    }
    /// <summary>
    /// Lets the user view and change their referral code, sending it to the UsrReferal endpoint and
    /// saving it locally on success.
    /// </summary>
    public class UpdateReferal : Android.App.Fragment
    {
        SessionLogin sm;

        EditText referalcode;
        Button btnupdate;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.UpdateReferal, container, false);
            sm = new SessionLogin(Utility.con);
            btnupdate = view.FindViewById<Button>(Resource.Id.btnreferal);
            referalcode = view.FindViewById<EditText>(Resource.Id.editrefer);

            // Pre-fills the field with the stored referral, or an empty string if none has been
            // saved.
            referalcode.Text = sm.getKEY_Referral();
            
            btnupdate.Click += Btnupdate_Click;

            return view;

        }

        /// <summary>
        /// Posts the user id and trimmed code, then branches on the reply's flag string. For "0",
        /// the code is saved to Utility.UsrReferal and the session and the server's info is shown.
        /// For "1", only info is shown. Any other flag, or unparsable JSON, shows a generic
        /// message.
        /// </summary>
        private void Btnupdate_Click(object sender, EventArgs e)
        {
            // Empty input returns before any request is made.
            if (referalcode.Text == "")
            {
                Toast.MakeText(Utility.con, "Please insert referalcode", ToastLength.Long).Show();
                return;
            }

            string url = Utility.API_URL + "UsrReferal";
            JSONObject json = new JSONObject();
            json.Put("mUsr", sm.getSavedUserId());
            json.Put("mUsrReferal", referalcode.Text.Trim());
            string result = Utility.GetAPIData(url, json);

            try
            {
                JSONObject jObject = new JSONObject(result);

                String flag = jObject.GetString("flag");
                // flag is compared as a string, so a reply with flag "0" matches while any other
                // value goes to the generic branch.
                if (flag == "0")
                {
                    // Saved in two places: Utility.UsrReferal for the running app, and the session
                    // so the next OnCreateView pre-fills the field.
                    Utility.UsrReferal = referalcode.Text.Trim();

                    Toast.MakeText(Utility.con, jObject.GetString("info"), ToastLength.Short).Show();
                    sm.setKEY_Referral(referalcode.Text.Trim());
                }
                else if (flag == "1")
                {
                    Toast.MakeText(Utility.con, jObject.GetString("info"), ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Utility.con, "Something went wrong", ToastLength.Short).Show();
                }
            }
            catch (JSONException)
            {
                Toast.MakeText(Utility.con, "Something went wrong", ToastLength.Short).Show();
            }



        }
    }
}

namespace BubbleTea.Adapter
{
    /// <summary>
    /// Shows chat messages, one inflated row per ChatModel. Each row shows either the Admin half of
    /// the layout or the other half.
    /// </summary>
    class ChatAdapter : BaseAdapter
    {



        Context context;
        private List<ChatModel> _chatList;
        private Activity _activity;

        public ChatAdapter(Context context, List<ChatModel> chatList, Activity activity)
        {
            this.context = context;
            _chatList = chatList;
            _activity = activity;

        }

        /// <summary>
        /// GetItem and GetItemId both return the position itself, not the ChatModel. Callers must
        /// index _chatList themselves.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            LayoutInflater inflator = (LayoutInflater)context.GetSystemService(Android.Content.Context.LayoutInflaterService);
            View view;
            // A new row is inflated on every call, and convertView is not reused.
            view = inflator.Inflate(Resource.Layout.Chatitems1, parent, false);
            var relmain = view.FindViewById<LinearLayout>(Resource.Id.llmain1);
            var rltxt = view.FindViewById<LinearLayout>(Resource.Id.ll1);
            var txtFrom = _chatList[position].txtFrom;
            // Exact, case-sensitive match. Only "Admin" uses the ll1 side with txt2 and txttime2,
            // and every other sender uses llmain1 with txt and txttime.
            if (txtFrom == "Admin")
            {
                rltxt.Visibility = ViewStates.Visible;
                relmain.Visibility = ViewStates.Gone;
                var backtxt = view.FindViewById<TextView>(Resource.Id.txt2);
                var txtime = view.FindViewById<TextView>(Resource.Id.txttime2);

                backtxt.Text = _chatList[position].txt;

                // txttime must be day-month-year followed by a 12-hour time with an AM/PM marker,
                // or ParseExact throws FormatException. The null provider means the current
                // culture's AM/PM strings apply. Only the time is shown, so a 14:30 message shows
                // as 02:30 PM.
                var parseDate = DateTime.ParseExact(_chatList[position].txttime, "dd-MM-yyyy hh:mm tt", null);
                txtime.Text = parseDate.ToString("hh:mm tt");
            }
            else
            {
                rltxt.Visibility = ViewStates.Gone;
                relmain.Visibility = ViewStates.Visible;

                var backtxt = view.FindViewById<TextView>(Resource.Id.txt);
                var txtime = view.FindViewById<TextView>(Resource.Id.txttime);

                backtxt.Text = _chatList[position].txt;
                var parseDate = DateTime.ParseExact(_chatList[position].txttime, "dd-MM-yyyy hh:mm tt", null);


                txtime.Text = parseDate.ToString("hh:mm tt");
            }

            return view;
        }

        public override int Count
        {
            get
            {
                return _chatList.Count;
            }
        }
    }
    class ChatAdapterViewHolder : Java.Lang.Object
    {
    }
}


namespace BubbleTea.Adapter
{
    /// <summary>
    /// Turns ListModel entries into rows showing a member's id, name and child value.
    /// </summary>
    class NetworkAdapter : BaseAdapter
    {



        Context context;
        private List<ListModel> _networkList;
        private Activity _activity;

        /// <summary>
        /// The activity serves as both the inflation context and the stored activity.
        /// </summary>
        public NetworkAdapter(List<ListModel> ntList, Activity activity)
        {
            context = activity;
            _networkList = ntList;
            _activity = activity;

        }

        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            LayoutInflater inflator = (LayoutInflater)context.GetSystemService(Android.Content.Context.LayoutInflaterService);
            View view;
            // Inflates a fresh NetworkAdpt row on each call, without reusing convertView.
            view = inflator.Inflate(Resource.Layout.NetworkAdpt, parent, false);

            TextView txtchild = view.FindViewById<TextView>(Resource.Id.emailadd);
            TextView txtname = view.FindViewById<TextView>(Resource.Id.contact);
            TextView txtId = view.FindViewById<TextView>(Resource.Id.netandname);
            txtId.Text = _networkList[position].ChildId;
            txtname.Text = _networkList[position].ChildName;
            txtchild.Text = _networkList[position].child;

            return view;
        }

        public override int Count
        {
            get
            {
                return _networkList.Count;
            }
        }
    }

}
namespace BubbleTea.Adapter
{
    /// <summary>
    /// One row per news string, each in the txtnews view of NewsAdapterLayout.
    /// </summary>
    class NewsAdapter : BaseAdapter
    {
        Context context;
        private List<string> _newsList;
        private Activity _activity;

        public NewsAdapter(List<string> newsList, Activity activity)
        {
            context = activity;
            _newsList = newsList;
            _activity = activity;

        }

        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            LayoutInflater inflator = (LayoutInflater)context.GetSystemService(Android.Content.Context.LayoutInflaterService);
            View view;
            view = inflator.Inflate(Resource.Layout.NewsAdapterLayout, parent, false);

            var txtname = view.FindViewById<TextView>(Resource.Id.txtnews);

            // The string is shown as is, with no trimming or formatting.
            txtname.Text = _newsList[position];

            

            return view;
        }

        public override int Count
        {
            get
            {
                return _newsList.Count;
            }
        }
    }
    class NewsAdapterViewHolder : Java.Lang.Object
    {
    }
}
namespace BubbleTea.Adapter
{
    /// <summary>
    /// Shows payout history rows: amount, number, Success or Pending status, and the request time.
    /// </summary>
    class PaytmHistoryAdapter : BaseAdapter
    {


        Context context;
        private List<PaytmModel> _historyList;
        private Activity _activity;

        public PaytmHistoryAdapter(Context context, List<PaytmModel> historyList, Activity activity)
        {
            this.context = context;
            _historyList = historyList;
            _activity = activity;

        }

        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            LayoutInflater inflator = (LayoutInflater)context.GetSystemService(Android.Content.Context.LayoutInflaterService);
            View view;
            view = inflator.Inflate(Resource.Layout.HistoryItemLayout, parent, false);

            var txt1 = view.FindViewById<TextView>(Resource.Id.txt1);
            var txt2 = view.FindViewById<TextView>(Resource.Id.txt2);
            var txt4 = view.FindViewById<TextView>(Resource.Id.txt4);
            var txt5 = view.FindViewById<TextView>(Resource.Id.txt5);
            // Only a true IsGiven shows Success. Any other value shows Pending.
            var isGiven = _historyList[position].IsGiven;
            var date = _historyList[position].Date;
            // Parsed before the status is set, so a date in the wrong format throws before any
            // text is filled in.
            var parseDate = DateTime.ParseExact(date, "dd-MM-yyyy hh:mm tt", null);
            if (isGiven == true)
            {
                txt4.Text = "Success";
            }
            else
            {
                txt4.Text = "Pending";
            }
            // Shows the full date and time using the current culture's default format, not the
            // input's pattern.
            txt5.Text = parseDate.ToString();


            // Prefixes the rupee sign and a space. For example, a ReqstAmt of 50 shows as ₹ 50.
            txt1.Text = "₹ " + _historyList[position].ReqstAmt.ToString();
            txt2.Text = _historyList[position].No;
            return view;
        }

        public override int Count
        {
            get
            {
                return _historyList.Count;
            }
        }
    }
    class PaytmHistoryAdapterViewHolder : Java.Lang.Object
    {
    }
}
namespace BubbleTea.Adapter
{
    /// <summary>
    /// Labels each task row by its 1-based position, not by any field of the TaskList entry.
    /// </summary>
    class TaskAdapter : BaseAdapter
    {
        Context context;
        private List<TaskList> _taskList;
        private Activity _activity;

        public TaskAdapter(List<TaskList> taskList, Activity activity)
        {
            context = activity;
            _taskList = taskList;
            _activity = activity;

        }

        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            LayoutInflater inflator = (LayoutInflater)context.GetSystemService(Android.Content.Context.LayoutInflaterService);
            View view;
            view = inflator.Inflate(Resource.Layout.TaskAdpt, parent, false);

            TextView txt = new TextView(Utility.con);

            var txtname = view.FindViewById<TextView>(Resource.Id.txtnews);
            // position is zero-based, so the first row reads Task - 1 and the third reads Task -
            // 3.
            txtname.Text = "Task - " + (position + 1);
            txt.Text = "Task - " + (position + 1);
            txt.SetBackgroundResource(Resource.Drawable.grad);
            txt.Gravity = GravityFlags.Center;
            txt.SetHeight(60);
            return view;
        }

        public override int Count
        {
            get
            {
                return _taskList.Count;
            }
        }
    }
    class TaskAdapterViewHolder : Java.Lang.Object
    {
    }
}


namespace BubbleTea.Class
{
    /// <summary>
    /// Stores the logged-in user's name, id, password, referral and login flag in the private
    /// BubbleTeausrInfo preferences file.
    /// </summary>
    public class SessionLogin
    {
        // Shared Preferences
        ISharedPreferences pref;

        // Editor for Shared preferences
        ISharedPreferencesEditor editor;
        // Context
        Context context;

        // Shared preferences file name
        static string PREF_NAME = "BubbleTeausrInfo";

        // All Shared Preferences Keys
        static string KEY_USER_NAME = "userName";

        /// <summary>
        /// Every fragment here reads this key through getSavedUserId and sends it as mUsr.
        /// </summary>
        static string KEY_USER_Id = "userId";

        static string KEY_PASSWORD = "password";

        static string KEY_Referral = "referral";

        static string KEY_IS_LOGIN = "isLogin";

        // Constructor
        public SessionLogin(Context context)
        {
            this.context = context;
            // Private mode, so only this app can read the file.
            pref = this.context.GetSharedPreferences(PREF_NAME, FileCreationMode.Private);
            // One editor is reused for the object's lifetime. Each setter commits right after its
            // put, so values are visible to later reads.
            editor = pref.Edit();
        }


        //Save  Username

        public void setSavedUserName(string userName)
        {
            editor.PutString(KEY_USER_NAME, userName);

            // commit changes
            editor.Commit();
        }
        // Save  UserID

        public void setSavedUserId(string userId)
        {

            editor.PutString(KEY_USER_Id, userId);

            // commit changes
            editor.Commit();
        }
        // get Username

        public string getSavedUserName()
        {
            // The getters return an empty string when the key was never saved or after
            // clearSession.
            string userName = pref.GetString(KEY_USER_NAME, "");
            // user name

            return userName;
        }
        //  get id

        public string getSavedUserId()
        {
            // An empty string means no user id is stored, and that empty value is sent to the API
            // as is.
            string userId = pref.GetString(KEY_USER_Id, "");

            return userId;



        }

        // Save Password

        public void setSavedPassword(string pass)
        {

            editor.PutString(KEY_PASSWORD, pass);

            // commit changes
            editor.Commit();
        }
        //  get Password

        public string getSavedPassword()
        {
            string pass = pref.GetString(KEY_PASSWORD, "");

            return pass;

        }

        public void setKEY_Referral(string referral)
        {
            editor.PutString(KEY_Referral, referral);

            // commit changes
            editor.Commit();
        }
        public string getKEY_Referral()
        {
            string referral = pref.GetString(KEY_Referral, "");

            return referral;
        }


        /// <summary>
        /// False until setUserLoggedIn(true) has been committed, and false again after
        /// clearSession.
        /// </summary>
        public bool isUserLogin()
        {
            return pref.GetBoolean(KEY_IS_LOGIN, false);
        }
        public void setUserLoggedIn(bool isLogin)
        {
            editor.PutBoolean(KEY_IS_LOGIN, isLogin);

            // commit changes
            editor.Commit();
        }

        // Clear session details
        public void clearSession()
        {


            // Clearing all data from Shared Preferences
            editor.Clear();
            editor.Commit();

        }

    }
}
namespace BubbleTea.Class
{
    /// <summary>
    /// Keeps a random key and a token in its own private preferences file, separate from
    /// SessionLogin. Clearing one file leaves the other untouched.
    /// </summary>
    public class SessionToken
    {
        // Shared Preferences
        ISharedPreferences pref;

        // Editor for Shared preferences
        ISharedPreferencesEditor editor;

        // Context
        Context context;

        // Shared preferences file name
        static string PREF_NAME = "tokenBubbleTea";

        // All Shared Preferences Keys
        static string KEY_RANDOMKEY = "BubbleTearandomkey";

        static string KEY_TOKEN = "BubbleTeatoken";

        // Constructor
        public SessionToken(Context context)
        {
            this.context = context;
            // Uses the same private-mode access as SessionLogin, but with a different file name.
            pref = this.context.GetSharedPreferences(PREF_NAME, FileCreationMode.Private);
            editor = pref.Edit();
        }

        //Save RandomKEy
        public void setRandomKey(string key)
        {

            editor.PutString(KEY_RANDOMKEY, key);

            // commit changes
            editor.Commit();
        }
        //get randomkey

        public string getRandomKey()
        {
            // Returns an empty string when nothing has been stored under this key.
            string key = pref.GetString(KEY_RANDOMKEY, "");

            return key;

        }

        //Save Token

        public void setToken(string key)
        {

            editor.PutString(KEY_TOKEN, key);

            // commit changes
            editor.Commit();
        }

        // get Token

        public string getToken()
        {
            string key = pref.GetString(KEY_TOKEN, "");

            return key;
        }
        // Clear session details
        public void clearSession()
        {


            // Clearing all data from Shared Preferences
            editor.Clear();
            editor.Commit();

        }
    }
}


namespace BubbleTea.Class
{
    /// <summary>
    /// One task entry: pkgname is taken from the appname field and is what TaskFragment launches,
    /// and url comes from playurl.
    /// </summary>
    class TaskList
    {
        public string pkgname { get; set; }
        public string url { get; set; }
    }
}
