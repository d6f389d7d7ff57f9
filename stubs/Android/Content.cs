// Stand-in for Android's content, OS, network, telephony and utility types that the app calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Android.Content.PM;
using Android.Views;
using Java.Util.Regex;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";
        }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object { }

    public class PersistableBundle : Java.Lang.Object { }

    public enum BuildVersionCodes { M = 23 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// SdkInt is fixed at M here, whatever system runs the code, whereas Android reports
            /// the device's actual API level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.M;
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Orientation = 128 }

    public enum ScreenOrientation { Portrait = 1 }

    public enum Permission { Denied = -1, Granted = 0 }

    public class PackageManager : Java.Lang.Object
    {
        public Intent GetLaunchIntentForPackage(string packageName) =>
            packageName == Device.Current.PackageName ? new Intent(Device.Current.App, Device.Current.Launcher) : null;
    }
}

namespace Android.Content
{
    public enum FileCreationMode { Private = 0 }

    public class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater";
        public const string TelephonyService = "phone";
        public Context ApplicationContext => Device.Current.App;
        public string PackageName => Device.Current.PackageName;
        public PackageManager PackageManager => new PackageManager();

        public Java.Lang.Object GetSystemService(string name) =>
            name == LayoutInflaterService ? new LayoutInflater(this) : name == TelephonyService ? new Telephony.TelephonyManager() : null;

        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => Device.Current.Preferences(name);
        public Permission CheckSelfPermission(string permission) => Device.Current.CheckPermission(permission);
        public void StartActivity(Type type) => StartActivity(new Intent(this, type));
        public void StartActivity(Intent intent) => Device.Current.Open(intent);
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        internal readonly Type Component;
        readonly string action;
        readonly Net.Uri data;
        readonly Dictionary<string, string> extras = new Dictionary<string, string>();
        string mimeType;
        Intent target;

        public Intent(string action) { this.action = action; }
        public Intent(string action, Net.Uri uri) : this(action) { data = uri; }
        public Intent(Context context, Type type) { Component = type; }
        public Intent SetType(string type) { mimeType = type; return this; }
        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
        public static Intent CreateChooser(Intent target, string title) =>
            new Intent("android.intent.action.CHOOSER") { target = target }.PutExtra("android.intent.extra.TITLE", title);

        public override string ToString() =>
            string.Join(" ", new[] { action, data?.ToString(), mimeType }.Where(s => s != null)) +
            string.Concat(extras.Select(e => $" [{e.Key.Split('.')[^1].ToLowerInvariant()}: {e.Value}]")) +
            (target == null ? "" : " -> " + target);
    }

    public interface ISharedPreferences
    {
        ISharedPreferencesEditor Edit();
        string GetString(string key, string defValue);
        bool GetBoolean(string key, bool defValue);
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor Clear();
        bool Commit();
    }

    /// <summary>One preferences file in the phone's data folder, written on Commit.</summary>
    class SharedPreferences : ISharedPreferences
    {
        readonly string file;
        readonly Dictionary<string, string> values;

        internal SharedPreferences(string file)
        {
            this.file = file;
            values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
        }

        public ISharedPreferencesEditor Edit() => new Editor(this);
        public string GetString(string key, string defValue) => values.TryGetValue(key, out var value) ? value : defValue;
        /// <summary>
        /// bool.Parse reads any stored text, so after PutString("x", "True") this returns true,
        /// whereas Android throws ClassCastException when the stored value is not a boolean.
        /// </summary>
        public bool GetBoolean(string key, bool defValue) => values.TryGetValue(key, out var value) ? bool.Parse(value) : defValue;

        class Editor : ISharedPreferencesEditor
        {
            readonly SharedPreferences preferences;
            readonly Dictionary<string, string> changes = new Dictionary<string, string>();
            bool clear;

            internal Editor(SharedPreferences preferences) { this.preferences = preferences; }
            public ISharedPreferencesEditor PutString(string key, string value) { changes[key] = value; return this; }
            public ISharedPreferencesEditor PutBoolean(string key, bool value) { changes[key] = value.ToString(); return this; }
            public ISharedPreferencesEditor Clear() { clear = true; return this; }

            public bool Commit()
            {
                if (clear) preferences.values.Clear();
                foreach (var change in changes) preferences.values[change.Key] = change.Value;
                clear = false;
                changes.Clear();
                // A failed write throws here, and Commit otherwise always returns true, whereas
                // Android's commit reports a failed write by returning false.
                File.WriteAllText(preferences.file, JsonSerializer.Serialize(preferences.values));
                return true;
            }
        }
    }

    public class ActivityNotFoundException : Java.Lang.Exception { }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        string text;
        public static Uri Parse(string uriString) => new Uri { text = uriString };
        public override string ToString() => text;
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static void Debug(string tag, string msg) => Console.Error.WriteLine($"D/{tag}: {msg}");
        public static void Error(string tag, string msg) => Console.Error.WriteLine($"E/{tag}: {msg}");
    }

    public static class Patterns
    {
        /// <summary>Digits with an optional leading plus, and spaces, dots, dashes or brackets between them.</summary>
        public static readonly Pattern Phone = new Pattern(@"\+?[0-9][0-9 ().-]*[0-9]");
    }
}

namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
        /// <summary>
        /// This gives the same fixed value for every slot and never checks READ_PHONE_STATE,
        /// whereas Android returns the identifier of the given slot and throws SecurityException
        /// without that permission.
        /// </summary>
        public string GetDeviceId(int slotIndex) => Device.DeviceId;
        public string DeviceId => Device.DeviceId;
    }
}
