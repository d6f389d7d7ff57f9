/*
 * Routes the user when the app starts. It first stores itself in Utility.con for the rest of the
 * app. If online, it calls Utility.Addload and opens the drawer menu for a logged-in session,
 * after copying the saved id and referral into Utility and calling Utility.GetToken; otherwise it
 * opens sign-in. If offline, it shows a warning toast and opens sign-in.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Plugin.Connectivity;
using BubbleTea.Class;
using BubbleTea.Model;

namespace BubbleTea
{
    [Activity(Label = "BubbleTea"
        , ConfigurationChanges = (ConfigChanges.Orientation)
        , ScreenOrientation = (ScreenOrientation.Portrait))]
    public class MainActivity : Activity
    {
        private SessionLogin sl;
        public string Versioncode;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Utility.con = this;

            sl = new SessionLogin(this);

            if (Utility.isonline())
            {

                Utility.Addload();

                if (sl.isUserLogin() == true)
                {
                    Utility.UserId = sl.getSavedUserId();
                    Utility.UsrReferal = sl.getKEY_Referral();
                    Utility.GetToken();

                    StartActivity(typeof(BubbleTea.AllActivities.DrawerMenuAct));


                }
                else
                {
                    StartActivity(typeof(BubbleTea.AllActivities.SignInAct));

                }

            }
            else
            {
                Toast.MakeText(this, "Please check your internet connection first", ToastLength.Long).Show();

                Intent intent = new Intent(this, typeof(BubbleTea.AllActivities.SignInAct));
                StartActivity(intent);
            }
        }


        public override void OnBackPressed()
        {


            // Back closes this activity and the activities below it in the task that share its
            // affinity, instead of returning to an earlier screen.
            FinishAffinity();
        }
    }
}
