// Stand-in for Android.Views, Android.Widget and the support libraries' views: plain view trees that the stand-in phone prints.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Widget;

namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags { Fullscreen = 1024 }

    [Flags]
    public enum GravityFlags { Center = 17 }

    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public class View : Java.Lang.Object
    {
        internal int Id;
        public View(Context context) { }
        public float Alpha { get; set; } = 1;
        public ViewStates Visibility { get; set; }
        public event EventHandler Click;
        internal void PerformClick() => Click?.Invoke(this, EventArgs.Empty);
        /// <summary>
        /// The resource is ignored and no background is set, unlike Android.
        /// </summary>
        public void SetBackgroundResource(int resid) { }
        public virtual View FindViewById(int id) => Id == id ? this : null;
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Children = new List<View>();
        public ViewGroup(Context context) : base(context) { }
        public void AddView(View child) => Children.Add(child);
        public override View FindViewById(int id) => base.FindViewById(id) ?? Children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);
    }

    /// <summary>Reads the app's layout files (Resources/layout/NAME.axml) and makes a view per element.</summary>
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly Dictionary<string, Type> Types = new[]
        {
            typeof(Button), typeof(EditText), typeof(TextView), typeof(ImageView), typeof(LinearLayout), typeof(ListView),
            typeof(GridView), typeof(DrawerLayout), typeof(NavigationView), typeof(Toolbar),
        }.ToDictionary(t => t.Name);

        readonly Context context;
        internal LayoutInflater(Context context) { this.context = context; }
        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Create(XDocument.Load(Device.Current.ResourceFile("layout", resource, ".axml")).Root);
            if (!attachToRoot || root == null) return view;
            root.AddView(view);
            return root;
        }

        View Create(XElement element)
        {
            string Attribute(string name) => element.Attributes().FirstOrDefault(a => a.Name.LocalName == name)?.Value;
            // An element whose name matches none of the known types becomes a plain ViewGroup,
            // whereas Android throws InflateException for a view class it cannot find.
            var view = (View)Activator.CreateInstance(Types.GetValueOrDefault(element.Name.LocalName.Split('.')[^1], typeof(ViewGroup)), context);
            if (Attribute("id") is string id) view.Id = Device.Current.ResourceId("Id", id.Split('/')[1]);
            if (view is TextView text) text.Text = Device.Current.Text(Attribute("text"));
            if (view is NavigationView navigation && Attribute("menu") is string menu) navigation.Items.AddRange(Device.Current.Menu(menu.Split('/')[1]));
            foreach (var child in element.Elements()) ((ViewGroup)view).AddView(Create(child));
            return view;
        }
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        IMenuItem SetChecked(bool @checked);
    }

    public class Window : Java.Lang.Object
    {
        /// <summary>
        /// The flags are ignored, so Fullscreen has no effect here.
        /// </summary>
        public void AddFlags(WindowManagerFlags flags) { }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        string text;
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };
        public void Show() => Device.Current.Notices.Add("toast: " + text);
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public string Text { get; set; } = "";
        public GravityFlags Gravity { get; set; }
        /// <summary>
        /// The height is ignored here, unlike Android.
        /// </summary>
        public void SetHeight(int pixels) { }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
    }

    /// <summary>A list whose rows are the adapter's views; a tap on row i raises ItemClick with Position i.</summary>
    public class AdapterView : ViewGroup
    {
        public AdapterView(Context context) : base(context) { }
        public BaseAdapter Adapter { get; set; }
        public event EventHandler<ItemClickEventArgs> ItemClick;
        /// <summary>
        /// The event arguments carry only Position, whereas Xamarin's ItemClickEventArgs also gives
        /// the parent, the row view and the row id.
        /// </summary>
        internal void PerformItemClick(int position) => ItemClick?.Invoke(this, new ItemClickEventArgs { Position = position });

        public class ItemClickEventArgs : EventArgs
        {
            public int Position { get; internal set; }
        }
    }

    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context) { }
    }

    public class GridView : AdapterView
    {
        public GridView(Context context) : base(context) { }
        public int NumColumns { get; set; }
    }
}

namespace Android.Support.V4.Widget
{
    public class DrawerLayout : Views.ViewGroup
    {
        public DrawerLayout(Context context) : base(context) { }
        /// <summary>
        /// Both methods do nothing, so the drawer is never opened or closed and its NavigationView
        /// is listed on every screen where it is visible.
        /// </summary>
        public void SetDrawerListener(Java.Lang.Object listener) { }
        public void CloseDrawers() { }
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : Views.ViewGroup
    {
        public Toolbar(Context context) : base(context) { }
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Activity
    {
        public void SetSupportActionBar(Toolbar toolbar) { }
    }

    public class ActionBarDrawerToggle : Java.Lang.Object
    {
        public ActionBarDrawerToggle(Activity activity, DrawerLayout drawerLayout, Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes) { }
        public void SyncState() { }
    }
}

namespace Android.Support.Design.Widget
{
    using Android.Views;

    /// <summary>The drawer's menu: its items come from the menu file named by the layout's app:menu.</summary>
    public class NavigationView : ViewGroup
    {
        internal readonly List<MenuItem> Items = new List<MenuItem>();
        public NavigationView(Context context) : base(context) { }
        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;
        internal void Select(MenuItem item) => NavigationItemSelected?.Invoke(this, new NavigationItemSelectedEventArgs { MenuItem = item });

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public IMenuItem MenuItem { get; internal set; }
        }

        internal class MenuItem : IMenuItem
        {
            internal string Name, Title;
            public int ItemId { get; internal set; }
            /// <summary>
            /// Nothing is marked checked, whereas Android shows the item as selected in the menu.
            /// </summary>
            public IMenuItem SetChecked(bool @checked) => this;
        }
    }
}
