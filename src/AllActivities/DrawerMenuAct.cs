/*
 * Hosts the signed-in screens inside a navigation drawer. A toolbar toggle opens the drawer, and
 * each drawer item is routed through OnOptionsItemSelected, which swaps the fragment in the
 * maincon container, opens the store listing, shares a referral message or signs out. The start
 * screen is a NewsFragment placed in the same container during OnCreate. The SessionLogin created
 * at the end of OnCreate supplies the referral code for sharing and is cleared on sign-out, along
 * with Utility's static user fields. Back is intercepted to ask for confirmation before the app's
 * activities close.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using BubbleTea.Class;
using BubbleTea.Fragment;
using Xamarin.Facebook.Ads;
namespace BubbleTea.AllActivities
{
    [Activity(Theme = "@style/AppTheme", Label = "BubbleTea", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    public class DrawerMenuAct : AppCompatActivity
    {
        /// <summary>
        /// Kept as a field so the drawer item handler can close the drawer after navigating.
        /// </summary>
        DrawerLayout DLayout;
        NavigationView NavView;
        /// <summary>
        /// Used only by share and the sign-out case, both of which run on later user taps.
        /// </summary>
        SessionLogin sm;
        public static InterstitialAd interstitialAd;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.DrawerMenuAct);
            Window.AddFlags(WindowManagerFlags.Fullscreen);
            // Makes Utility's toasts and session helpers use this screen while it is in front.
            Utility.con = this;
            Android.App.Fragment fragment = new NewsFragment();
            Java.Lang.Class frgmntClass = null;

            try
            {
                fragment = (Android.App.Fragment)frgmntClass.NewInstance();
            }
            catch (Exception e)
            {

            }
            FragmentTransaction ft = this.FragmentManager.BeginTransaction();
            // Every replace is added to the back stack under the same name. Because OnBackPressed
            // is overridden without calling the base, the Back key never pops these entries.
            ft.Replace(Resource.Id.maincon, fragment).AddToBackStack("Lawyer USA").Commit();



            //Normal init
            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            DLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
            NavView = FindViewById<NavigationView>(Resource.Id.navigation_view);
            // The toggle draws the drawer icon in the toolbar. SyncState after registering it
            // makes the icon match the drawer's current open or closed state.
            var toggle = new ActionBarDrawerToggle(this, DLayout, toolbar, Resource.String.navigation_drawer_open, Resource.String.navigation_drawer_close);
            DLayout.SetDrawerListener(toggle);
            toggle.SyncState();
            setDrawer(NavView);
            // Created after the drawer is wired. The item handler only fires on later taps, so sm
            // is set by the time share or sign-out reads it.
            sm = new SessionLogin(this);
        }

        private void setDrawer(NavigationView navigationView)
        {
            // Drawer taps go through the same switch as options-menu items, so both paths behave
            // identically. The drawer is closed after the switch has run.
            navigationView.NavigationItemSelected += (sender, e) =>
            {
                e.MenuItem.SetChecked(true);
                OnOptionsItemSelected(e.MenuItem);
                DLayout.CloseDrawers();

            };
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            Android.App.Fragment fragment = null;
            Java.Lang.Class frgmntClass = null;
            // A transaction is begun for every item, but only the fragment cases commit it.
            FragmentTransaction ft2 = this.FragmentManager.BeginTransaction();

            switch (item.ItemId)
            {
                // Each fragment case follows one pattern: set Title, build the fragment, replace
                // maincon and add the change to the back stack. A new screen needs its own case
                // with the same steps.
                case Resource.Id.home:
                    Title = "Notification";
                    fragment = new NewsFragment();
                    try
                    {
                        fragment = (Android.App.Fragment)frgmntClass.NewInstance();
                    }
                    catch (Exception e)
                    {

                    }
                    ft2.Replace(Resource.Id.maincon, fragment).AddToBackStack("Lawyer USA").Commit();
                    break;
                case Resource.Id.task:
                    Title = "Task";
                    fragment = new TaskFragment();
                    try
                    {
                        fragment = (Android.App.Fragment)frgmntClass.NewInstance();
                    }
                    catch (Exception e)
                    {

                    }
                    ft2.Replace(Resource.Id.maincon, fragment).AddToBackStack("Lawyer USA").Commit();

                    break;
                case Resource.Id.earning:
                    Title = "Earnings";
                    fragment = new BubbleTea.Fragment.MyEarnings();
                    try
                    {
                        fragment = (Android.App.Fragment)frgmntClass.NewInstance();
                    }
                    catch (Exception e)
                    {

                    }
                    ft2.Replace(Resource.Id.maincon, fragment).AddToBackStack("Lawyer USA").Commit();

                    break;
                case Resource.Id.Chat:
                    Title = "Chat";
                    fragment = new Chat();
                    try
                    {
                        fragment = (Android.App.Fragment)frgmntClass.NewInstance();
                    }
                    catch (Exception e)
                    {

                    }
                    ft2.Replace(Resource.Id.maincon, fragment).AddToBackStack("Lawyer USA").Commit();
                    break;
                case Resource.Id.Recharge:
                    Title = "Recharge";
                    fragment = new Recharge();
                    try
                    {
                        fragment = (Android.App.Fragment)frgmntClass.NewInstance();
                    }
                    catch (Exception e)
                    {

                    }
                    ft2.Replace(Resource.Id.maincon, fragment).AddToBackStack("Lawyer USA").Commit();
                    break;
                case Resource.Id.RechargeHistory:
                    Title = "Recharge History";
                    fragment = new RechargeHistory();
                    try
                    {
                        fragment = (Android.App.Fragment)frgmntClass.NewInstance();
                    }
                    catch (Exception e)
                    {

                    }
                    ft2.Replace(Resource.Id.maincon, fragment).AddToBackStack("Lawyer USA").Commit();
                    break;
                case Resource.Id.Network:
                    Title = "My Network";
                    fragment = new MyNetwork();
                    try
                    {
                        fragment = (Android.App.Fragment)frgmntClass.NewInstance();
                    }
                    catch (Exception e)
                    {

                    }
                    ft2.Replace(Resource.Id.maincon, fragment).AddToBackStack("Lawyer USA").Commit();
                    break;
                case Resource.Id.UpdateReferal:
                    Title = "Update Referal";
                    fragment = new BubbleTea.Fragment.UpdateReferal();
                    try
                    {
                        fragment = (Android.App.Fragment)frgmntClass.NewInstance();
                    }
                    catch (Exception e)
                    {

                    }
                    ft2.Replace(Resource.Id.maincon, fragment).AddToBackStack("Lawyer USA").Commit();
                    break;
                case Resource.Id.rateus:
                    // Built from PackageName, so the link follows whatever package id is
                    // installed.
                    string uri = "https://play.google.com/store/apps/details?id=" + PackageName;
                    // The returned task is already completed and its result is not used here.
                    RateUs(uri);
                    break;
                case Resource.Id.share:
                    share();
                    break;
                case Resource.Id.signout:
                    // Clears the persisted login, then blanks the in-memory copies that SignInAct
                    // filled, so code reading Utility no longer sees the previous user.
                    sm.clearSession();
                    Utility.UserId = "";
                    Utility.UsrReferal = "";
                    Utility.UserName = "";
                    // This activity is not finished here, so it stays beneath MainActivity in the
                    // task.
                    StartActivity(typeof(MainActivity));
                    break;
            }
            // The base result is returned for every id, including the ones handled above.
            return base.OnOptionsItemSelected(item);
        }
        void share()
        {
            // This is the code SignInAct saved with setKEY_Referral after a successful sign-in.
            string ReferalCode = sm.getKEY_Referral();
            string Text = "Refer to your Friend with referral code= " + ReferalCode + " and get Free mobile Recharge ";
            string AppLink = "Download app:";
            // A plain-text ActionSend wrapped in a chooser, so the user picks which app receives
            // the message.
            var intent = new Intent(Intent.ActionSend);
            intent.SetType("text/plain");
            intent.PutExtra(Intent.ExtraSubject, "BubbleTea");
            intent.PutExtra(Intent.ExtraText, Text + AppLink + "https://play.google.com/store/apps/details?id=" + PackageName);
            StartActivity(Intent.CreateChooser(intent, "Share link!"));
        }

        /// <summary>
        /// Runs synchronously and wraps the outcome in an already completed task. The result is
        /// true when StartActivity accepted the view intent and false when
        /// ActivityNotFoundException shows that no app can open the link.
        /// </summary>
        public Task<bool> RateUs(string uri)
        {
            bool result = false;
            try
            {
                var myUri = Android.Net.Uri.Parse(uri);
                var myIntent = new Intent(Intent.ActionView, myUri);
                StartActivity(myIntent);
                result = true;
            }
            catch (ActivityNotFoundException exception)
            {
                result = false;
            }
            return Task.FromResult(result);
        }

        public override void OnBackPressed()
        {
            // Inflates a custom layout that holds the two buttons, then shows it in an
            // AlertDialog.
            LayoutInflater inflater = GetSystemService(LayoutInflaterService).JavaCast<LayoutInflater>();
            View dialogView = inflater.Inflate(Resource.Layout.ExitPopup, null);
            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this);

            Button No = (Button)dialogView.FindViewById(Resource.Id.no);
            Button Yes = (Button)dialogView.FindViewById(Resource.Id.yes);
            builder.SetView(dialogView);
            // Not cancelable, so tapping outside the dialog or pressing Back does not close it;
            // only the two buttons do.
            builder.SetCancelable(false);
            Android.App.AlertDialog dialog = builder.Create();
            dialog.Show();
            Yes.Click += (a, b) =>
            {
                // FinishAffinity closes this activity and the activities below it in the same task
                // that share its affinity.
                FinishAffinity();
            };
            No.Click += (a, b) =>
            {
                dialog.Dismiss();
            };
        }
    }
}
