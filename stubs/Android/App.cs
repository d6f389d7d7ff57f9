// Stand-in for Android.App: activities, fragments and alert dialogs, run by the stand-in phone (Device).
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    public class Application
    {
        public static Context Context => Device.Current.App;
    }

    public class Activity : Context
    {
        internal readonly ViewGroup Content;
        public Window Window { get; } = new Window();
        public FragmentManager FragmentManager { get; }
        public string Title { get; set; }

        public Activity()
        {
            Content = new ViewGroup(this);
            FragmentManager = new FragmentManager(this);
            Title = GetType().GetCustomAttribute<ActivityAttribute>()?.Label;
        }

        internal void Create()
        {
            // OnCreate always gets a null bundle here and OnResume follows at once, whereas
            // Android calls onStart between them and passes the saved bundle when an activity is
            // recreated.
            OnCreate(null);
            OnResume();
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState) { }
        protected virtual void OnResume() { }
        public virtual void OnBackPressed() => Finish();
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

        public void SetContentView(int layoutResID)
        {
            Content.Children.Clear();
            new LayoutInflater(this).Inflate(layoutResID, Content, true);
        }

        public View FindViewById(int id) => Content.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        public void Finish() => Device.Current.Finish(this);
        public void FinishAffinity() => Device.Current.Finish(null);
        public void RequestPermissions(string[] permissions, int requestCode) => Device.Current.Ask(this, permissions, requestCode);
        /// <summary>The stand-in phone offers no "don't ask again": a permission not granted may always be asked for again.</summary>
        public bool ShouldShowRequestPermissionRationale(string permission) => CheckSelfPermission(permission) != Permission.Granted;
    }

    public class Fragment : Java.Lang.Object
    {
        public Activity Activity { get; internal set; }
        public Context Context => Activity;
        public FragmentManager FragmentManager => Activity.FragmentManager;
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public void StartActivity(Intent intent) => Activity.StartActivity(intent);
    }

    public class FragmentManager : Java.Lang.Object
    {
        readonly Activity activity;
        internal FragmentManager(Activity activity) { this.activity = activity; }
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(activity);
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly Activity activity;
        readonly List<(int container, Fragment fragment)> replaces = new List<(int, Fragment)>();
        internal FragmentTransaction(Activity activity) { this.activity = activity; }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            replaces.Add((containerViewId, fragment));
            return this;
        }

        /// <summary>
        /// This records nothing, so Back never reverses the replacement, whereas Android puts the
        /// transaction on the back stack and pops it on Back.
        /// </summary>
        public FragmentTransaction AddToBackStack(string name) => this;

        /// <summary>Runs on the main queue, as Android does: clears each container and puts the fragment's view in it.</summary>
        public int Commit()
        {
            Device.Current.Post(() =>
            {
                foreach (var (id, fragment) in replaces)
                {
                    var container = activity.FindViewById(id) as ViewGroup
                        ?? throw new Java.Lang.Exception($"No view found for id {id} for fragment {fragment.GetType().Name}");
                    container.Children.Clear();
                    fragment.Activity = activity;
                    fragment.OnCreate(null);
                    var view = fragment.OnCreateView(new LayoutInflater(activity), container, null);
                    if (view != null) container.AddView(view);
                }
            });
            // This always returns 0, whereas Android returns the back stack entry's identifier
            // after AddToBackStack and a negative number otherwise.
            return 0;
        }
    }

    public class AlertDialog : Java.Lang.Object
    {
        internal View View;
        internal Activity Owner;
        internal bool Cancelable;
        public void Show() => Device.Current.Dialog = this;

        public void Dismiss()
        {
            if (Device.Current.Dialog == this) Device.Current.Dialog = null;
        }

        public class Builder
        {
            readonly AlertDialog dialog = new AlertDialog { Cancelable = true };
            public Builder(Context context) { dialog.Owner = context as Activity; }
            public Builder SetView(View view) { dialog.View = view; return this; }
            public Builder SetCancelable(bool cancelable) { dialog.Cancelable = cancelable; return this; }
            public AlertDialog Create() => dialog;
        }
    }
}
