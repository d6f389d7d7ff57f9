/*
 * Reads the device id into Utility.IMEI and then opens MainActivity. On Android 6.0 and later the
 * READ_PHONE_STATE runtime permission is needed first: if it is already granted the id is read at
 * once, otherwise a request is made and OnRequestPermissionsResult continues the flow. Older
 * versions read the id directly.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Telephony;
using Android.Views;
using Android.Widget;

namespace BubbleTea.AllActivities
{
    [Activity(Label = "BubbleTea", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    public class StartingAct : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState); 
            // Lets Utility's toasts and session helpers use this screen while it is in front.
            Utility.con = this;
            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                if (CheckSelfPermission(Android.Manifest.Permission.ReadPhoneState) != Android.Content.PM.Permission.Granted)
                {
                    // The request code is not checked in the callback, which looks only at the
                    // permission itself.
                    const int requestPhoneId = 0;
                    RequestPermissions(new[] { Android.Manifest.Permission.ReadPhoneState }, requestPhoneId);
                }
                else
                {
                    getdeviceid();
                }
            }
            else
            {
                getdeviceid();
            }
        }
        private void getdeviceid()
        {
            TelephonyManager telephonyManager = (TelephonyManager)GetSystemService(Context.TelephonyService);
            // On 6.0 and later the id of the first slot is read. Older versions use the single
            // DeviceId property.
            Utility.IMEI = Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.M ? telephonyManager.GetDeviceId(0) : telephonyManager.DeviceId;
            StartActivity(typeof(MainActivity));
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            // Rechecks the live permission state instead of reading grantResults, so the outcome
            // does not depend on what the arrays contain.
            if (CheckSelfPermission(Android.Manifest.Permission.ReadPhoneState) != Android.Content.PM.Permission.Granted)
            {
                Toast.MakeText(this, "Allow require permission first", ToastLength.Long).Show();
                const int requestPhoneId = 0;
                // The rationale check returns false once the user has chosen not to be asked
                // again. In that case no further request is made and the screen stays after the
                // toast.
                if (ShouldShowRequestPermissionRationale(Android.Manifest.Permission.ReadPhoneState))
                {
                    RequestPermissions(new[] { Android.Manifest.Permission.ReadPhoneState }, requestPhoneId);
                }
            }
            else
            {
                getdeviceid();
            }
        }

        public override void OnBackPressed()
        {
            // Back closes every activity in the task with this affinity instead of only this one.
            FinishAffinity();
        }
    }
}
