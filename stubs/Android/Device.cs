// Stand-in phone: runs the app's activities on one main queue and shows their screens as text.
// Console commands: type ID TEXT, tap ID, tap ID ROW, menu ITEM, back, allow, deny, offline, online, quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using Xamarin.Facebook.Ads;

namespace Android
{
    public class Device
    {
        public static Device Current { get; private set; }
        internal const string DeviceId = "358240051111110";
        internal readonly Context App = new Context();
        internal readonly List<string> Notices = new List<string>();
        internal bool Online = true;
        internal AlertDialog Dialog;
        internal string PackageName { get; private set; }
        internal Type Launcher { get; private set; }
        readonly string dataFolder;
        readonly List<Activity> stack = new List<Activity>();
        readonly Dictionary<string, SharedPreferences> preferences = new Dictionary<string, SharedPreferences>();
        readonly MainQueue queue = new MainQueue();
        (Activity activity, string[] permissions, int code)? question;
        Type resource;
        bool quit;

        public Device(string dataFolder)
        {
            this.dataFolder = Directory.CreateDirectory(dataFolder).FullName;
            Current = this;
        }

        public bool Running => !quit && stack.Count > 0;

        /// <summary>Starts the app's launcher activity (MainLauncher = true) and returns the first screen.</summary>
        public string Start(Assembly app)
        {
            resource = app.GetType(app.GetCustomAttribute<ResourceDesignerAttribute>().FullName);
            PackageName = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "AndroidManifest.xml")).Root.Attribute("package").Value;
            // Single throws unless exactly one activity has MainLauncher set, whereas Android
            // accepts several launcher activities.
            Launcher = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            App.StartActivity(Launcher);
            return Show();
        }

        /// <summary>Carries out one console command and returns the screen once the main queue is idle, or a message.</summary>
        public string Command(string line)
        {
            var words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            var verb = words.FirstOrDefault();
            var name = words.ElementAtOrDefault(1);
            var front = Visible(Dialog?.View ?? stack.LastOrDefault()?.Content).ToList();
            var view = front.FirstOrDefault(v => v.Id != 0 && v.Id == ResourceId("Id", name ?? "", false));
            var navigation = front.OfType<NavigationView>().FirstOrDefault();
            switch (verb)
            {
                case "type" when view is EditText edit:
                    edit.Text = words.ElementAtOrDefault(2) ?? "";
                    break;
                case "tap" when view is AdapterView list && int.TryParse(words.ElementAtOrDefault(2), out int row) && row >= 0 && row < (list.Adapter?.Count ?? 0):
                    Post(() => list.PerformItemClick(row));
                    break;
                case "tap" when view != null && words.Length == 2:
                    Post(view.PerformClick);
                    break;
                case "type":
                case "tap":
                    return $"no {(verb == "type" ? name : line.Substring(verb.Length).Trim())} on the screen\n";
                case "menu" when navigation?.Items.FirstOrDefault(i => i.Name == name) is NavigationView.MenuItem item:
                    Post(() => navigation.Select(item));
                    break;
                case "menu":
                    return $"no menu item {name} on the screen\n";
                case "back" when Dialog != null:
                    if (Dialog.Cancelable) Dialog.Dismiss();
                    break;
                case "back":
                    Post(stack[^1].OnBackPressed);
                    break;
                case "allow" or "deny" when question is var (activity, permissions, code):
                    if (verb == "allow") File.AppendAllLines(Path.Combine(dataFolder, "granted"), permissions);
                    question = null;
                    Post(() => activity.OnRequestPermissionsResult(code, permissions, permissions.Select(p => CheckPermission(p)).ToArray()));
                    break;
                case "allow" or "deny":
                    return "no permission question on the screen\n";
                case "offline" or "online":
                    Online = verb == "online";
                    break;
                case "quit":
                    quit = true;
                    return "";
                default:
                    return "commands: type ID TEXT, tap ID, tap ID ROW, menu ITEM, back, allow, deny, offline, online, quit\n";
            }
            return Show();
        }

        internal void Post(Action action) => queue.Post(action);

        internal void Open(Intent intent)
        {
            ArgumentNullException.ThrowIfNull(intent);
            // An intent with no component class is only noted on the screen, so nothing is opened
            // and no ActivityNotFoundException is thrown, whereas Android resolves the action and
            // throws that exception when no app handles it.
            if (intent.Component == null)
                Notices.Add("opened: " + intent);
            else
                Post(() =>
                {
                    stack.RemoveAll(a => a.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true);
                    var activity = (Activity)Activator.CreateInstance(intent.Component);
                    stack.Add(activity);
                    // The activity that was on top gets no pause or stop callback here, whereas on
                    // Android it would receive onPause and onStop.
                    activity.Create();
                });
        }

        /// <summary>Finishes one activity, or with null all of them: the app is closed.</summary>
        internal void Finish(Activity activity)
        {
            // The removed activities get no onPause, onStop or onDestroy, and the one left on top
            // is not resumed, whereas Android calls those callbacks and then onResume on the
            // revealed activity.
            stack.RemoveAll(a => activity == null || a == activity);
            if (activity == null || Dialog?.Owner == activity) Dialog = null;
        }

        internal void Ask(Activity activity, string[] permissions, int code) => question = (activity, permissions, code);

        internal Permission CheckPermission(string permission)
        {
            var granted = Path.Combine(dataFolder, "granted");
            return File.Exists(granted) && File.ReadAllLines(granted).Contains(permission) ? Permission.Granted : Permission.Denied;
        }

        internal ISharedPreferences Preferences(string name)
        {
            if (!preferences.TryGetValue(name, out var file))
                preferences[name] = file = new SharedPreferences(Path.Combine(dataFolder, name + ".json"));
            return file;
        }

        internal int ResourceId(string kind, string name, bool required = true)
        {
            var field = resource.GetNestedType(kind)?.GetField(name);
            return field != null ? (int)field.GetRawConstantValue() : required ? throw new KeyNotFoundException($"no resource {kind}.{name}") : 0;
        }

        string ResourceName(string kind, int id) =>
            resource.GetNestedType(kind).GetFields().First(f => (int)f.GetRawConstantValue() == id).Name;

        internal string ResourceFile(string folder, int id, string extension) =>
            Path.Combine(AppContext.BaseDirectory, "Resources", folder, ResourceName(char.ToUpper(folder[0]) + folder.Substring(1), id) + extension);

        /// <summary>A layout's android:text: a literal, or @string/NAME from values/strings.xml.</summary>
        internal string Text(string text) =>
            text?.StartsWith("@string/") == true
                ? XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "values", "strings.xml")).Root.Elements("string").First(s => (string)s.Attribute("name") == text.Substring(8)).Value
                : text ?? "";

        internal IEnumerable<NavigationView.MenuItem> Menu(string name) =>
            XDocument.Load(ResourceFile("menu", ResourceId("Menu", name), ".xml")).Root.Descendants("item").Select(e =>
            {
                var attributes = e.Attributes().ToDictionary(a => a.Name.LocalName, a => a.Value);
                var id = attributes["id"].Split('/')[1];
                return new NavigationView.MenuItem { Name = id, Title = Text(attributes["title"]), ItemId = ResourceId("Id", id) };
            });

        static IEnumerable<View> Visible(View view)
        {
            if (view == null || view.Visibility != ViewStates.Visible) return Enumerable.Empty<View>();
            return new[] { view }.Concat(view is ViewGroup group ? group.Children.SelectMany(Visible) : Enumerable.Empty<View>());
        }

        string Show()
        {
            queue.RunUntilIdle(Crash);
            try
            {
                return Screen();
            }
            catch (Exception e)
            {
                Crash(e);
                return Screen();
            }
        }

        /// <summary>An exception from app code ends the app, as a crash would.</summary>
        void Crash(Exception e)
        {
            Console.Error.WriteLine(e);
            Notices.Add($"crash: {e.GetType().Name}: {e.Message}");
            Finish(null);
            question = null;
        }

        string Screen()
        {
            var screen = new StringBuilder();
            if (stack.Count == 0) screen.AppendLine("(the app is closed)");
            else Describe(stack[^1].Content, screen.AppendLine($"== {stack[^1].Title} =="));
            if (Dialog != null) Describe(Dialog.View, screen.AppendLine("dialog:"));
            if (question is var (_, permissions, _)) screen.AppendLine($"permission? {string.Join(", ", permissions)} (allow or deny)");
            Notices.ForEach(n => screen.AppendLine(n));
            Notices.Clear();
            return screen.ToString();
        }

        void Describe(View root, StringBuilder screen)
        {
            foreach (var view in Visible(root))
            {
                var name = view.Id == 0 ? null : ResourceName("Id", view.Id);
                if (view is AdView ad) screen.AppendLine("  banner ad: " + ad.PlacementId);
                else if (view is NavigationView navigation) screen.AppendLine("  menu: " + string.Join(", ", navigation.Items.Select(i => $"{i.Name} ({i.Title})")));
                else if (name == null) continue;
                else if (view is EditText edit) screen.AppendLine($"  {name}: [{edit.Text}]");
                else if (view is TextView text) screen.AppendLine($"  {name}: {text.Text}");
                else if (view is AdapterView list)
                {
                    screen.AppendLine($"  {name}:");
                    for (int i = 0; i < (list.Adapter?.Count ?? 0); i++)
                        screen.AppendLine($"    {i}: " + string.Join(" | ", Visible(list.Adapter.GetView(i, null, list)).OfType<TextView>().Select(t => t.Text)));
                }
            }
        }

        /// <summary>The main queue: runs posted work one at a time, and counts the app's async work still under way.</summary>
        class MainQueue : TaskScheduler
        {
            readonly Queue<Task> tasks = new Queue<Task>();
            int operations;

            internal void Post(Action action) => new Task(action).Start(this);

            protected override void QueueTask(Task task)
            {
                lock (tasks)
                {
                    tasks.Enqueue(task);
                    Monitor.PulseAll(tasks);
                }
            }

            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) => false;

            protected override IEnumerable<Task> GetScheduledTasks()
            {
                lock (tasks) return tasks.ToArray();
            }

            /// <summary>Runs posted work until none is queued and no async work is under way.</summary>
            internal void RunUntilIdle(Action<Exception> crash)
            {
                var previous = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(new Looper(this));
                try
                {
                    while (true)
                    {
                        Task task;
                        lock (tasks)
                        {
                            while (tasks.Count == 0 && operations > 0) Monitor.Wait(tasks);
                            if (tasks.Count == 0) return;
                            task = tasks.Dequeue();
                        }
                        TryExecuteTask(task);
                        if (task.Exception != null) crash(task.Exception.InnerException);
                    }
                }
                finally
                {
                    SynchronizationContext.SetSynchronizationContext(previous);
                }
            }

            class Looper : SynchronizationContext
            {
                readonly MainQueue queue;
                public Looper(MainQueue queue) { this.queue = queue; }
                public override void Post(SendOrPostCallback d, object state) => queue.Post(() => d(state));
                public override void OperationStarted() => Count(1);
                public override void OperationCompleted() => Count(-1);

                void Count(int change)
                {
                    lock (queue.tasks)
                    {
                        queue.operations += change;
                        Monitor.PulseAll(queue.tasks);
                    }
                }
            }
        }
    }
}
