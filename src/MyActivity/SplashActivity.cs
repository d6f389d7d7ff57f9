/*
 * Launcher screen that shows the splash theme and hands over to StartingAct after a short pause.
 * NoHistory keeps it out of the back stack once another activity covers it. Each OnResume starts a
 * background task that waits 100 ms and then starts StartingAct from the application context.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using BubbleTea.AllActivities;
using System.Threading.Tasks;

namespace BubbleTea.MyActivity
{
    [Activity(Theme = "@style/AppTheme.Splash", MainLauncher = true,NoHistory =true, ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation)]
    public class SplashActivity : Activity
    {
        /// <summary>
        /// Prefixes the class name so this screen's log lines can be filtered together.
        /// </summary>
        static readonly string TAG = "X:" + typeof(SplashActivity).Name;
        public override void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState)
        {
            base.OnCreate(savedInstanceState, persistentState);
            Log.Debug(TAG, "SplashActivity.OnCreate");
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Runs on every resume, so each return to this screen schedules another hand-over.
            Task startupWork = new Task(() => { SimulateStartup(); });
            startupWork.Start();
        }
        async void SimulateStartup()
        {
            Log.Debug(TAG, "Performing some startup work that takes a bit of time.");
            await Task.Delay(100);
            Log.Debug(TAG, "Startup work is finished - starting MainActivity.");
            StartActivity(new Intent(Application.Context, typeof(StartingAct)));
        }
    }
}
