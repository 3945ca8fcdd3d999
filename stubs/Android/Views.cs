// Stand-in for Mono.Android's views, widgets and graphics (not served here): a view tree that keeps
// what the app puts in it (texts, colours, images, list adapters), layouts inflated from the app's
// layout files, and bitmaps that know their size.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Views;

namespace Android.Graphics
{
    /// <summary>
    /// ParseColor reads only the hex forms; Android also accepts colour names such as "red", which
    /// here reach Convert.ToUInt32 and throw a FormatException.
    /// </summary>
    public struct Color
    {
        readonly int _argb;

        public Color(int argb)
        {
            _argb = argb;
        }

        public static Color Black { get { return new Color(unchecked((int)0xFF000000)); } }

        public byte A { get { return (byte)(_argb >> 24); } }
        public byte R { get { return (byte)(_argb >> 16); } }
        public byte G { get { return (byte)(_argb >> 8); } }
        public byte B { get { return (byte)_argb; } }

        public int ToArgb()
        {
            return _argb;
        }

        /// <summary>
        /// "#RRGGBB" or "#AARRGGBB".
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            var argb = Convert.ToUInt32(colorString.TrimStart('#'), 16);
            return new Color(unchecked((int)(colorString.Length == 7 ? argb | 0xFF000000 : argb)));
        }

        public static void ColorToHSV(Color color, float[] hsv)
        {
            float r = color.R / 255f, g = color.G / 255f, b = color.B / 255f;
            float max = Math.Max(r, Math.Max(g, b)), delta = max - Math.Min(r, Math.Min(g, b));
            float h = delta == 0 ? 0 : max == r ? 60 * ((g - b) / delta % 6) : max == g ? 60 * ((b - r) / delta + 2) : 60 * ((r - g) / delta + 4);
            hsv[0] = h < 0 ? h + 360 : h;
            hsv[1] = max == 0 ? 0 : delta / max;
            hsv[2] = max;
        }
    }

    public class Point : Java.Lang.Object
    {
        public int X;
        public int Y;

        public Point()
        {
        }

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }
    }

    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

    public class Typeface : Java.Lang.Object
    {
    }

    /// <summary>
    /// A picture of a known size. It keeps the encoded bytes it was decoded from, so compressing
    /// writes those bytes back, whatever format is asked for.
    /// </summary>
    public class Bitmap : Java.Lang.Object
    {
        readonly byte[] _encoded;

        internal Bitmap(int width, int height, byte[] encoded)
        {
            Width = width;
            Height = height;
            _encoded = encoded;
        }

        public enum CompressFormat { Jpeg, Png, Webp }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public int ByteCount { get { return Width * Height * 4; } }

        /// <summary>
        /// Only the reported size changes: the new bitmap keeps the source's encoded bytes, so
        /// compressing it writes the unscaled picture, unlike Android, which scales the pixels.
        /// </summary>
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            return new Bitmap(dstWidth, dstHeight, src._encoded);
        }

        /// <summary>
        /// The quality argument is ignored as well as the format.
        /// </summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            stream.Write(_encoded, 0, _encoded.Length);
            return true;
        }
    }

    /// <summary>
    /// Reads the size of PNG, GIF and JPEG pictures; anything else does not decode (null).
    /// </summary>
    public static class BitmapFactory
    {
        public class Options
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }

        public static Bitmap DecodeStream(Stream stream)
        {
            var memory = new MemoryStream();
            stream.CopyTo(memory);
            return DecodeByteArray(memory.ToArray(), 0, (int)memory.Length);
        }

        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            if (!File.Exists(pathName))
                return null;
            var data = File.ReadAllBytes(pathName);
            return DecodeByteArray(data, 0, data.Length, opts);
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            return DecodeByteArray(data, offset, length, null);
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
        {
            int width, height;
            if (!Size(new ArraySegment<byte>(data, offset, length).ToArray(), out width, out height))
                return null;
            // Any sample size divides the size here, so 3 turns 1200 pixels wide into 400; Android
            // rounds a sample size down to a power of two (here 2), which would give 600.
            int sample = Math.Max(1, opts?.InSampleSize ?? 1);
            width /= sample;
            height /= sample;
            if (opts != null)
            {
                opts.OutWidth = width;
                opts.OutHeight = height;
                if (opts.InJustDecodeBounds)
                    return null;
            }
            return new Bitmap(width, height, new ArraySegment<byte>(data, offset, length).ToArray());
        }

        static bool Size(byte[] d, out int width, out int height)
        {
            width = height = 0;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                width = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
                height = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
                return true;
            }
            if (d.Length >= 10 && d[0] == 'G' && d[1] == 'I' && d[2] == 'F')
            {
                width = d[6] | d[7] << 8;
                height = d[8] | d[9] << 8;
                return true;
            }
            // JPEG: walk the segments to the first start-of-frame marker, which holds the size.
            for (int i = 2; d.Length > 3 && d[0] == 0xFF && d[1] == 0xD8 && i + 9 < d.Length; i += 2 + (d[i + 2] << 8 | d[i + 3]))
            {
                int marker = d[i + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    height = d[i + 5] << 8 | d[i + 6];
                    width = d[i + 7] << 8 | d[i + 8];
                    return true;
                }
            }
            return false;
        }
    }
}

namespace Android.Views
{
    [Flags]
    public enum GravityFlags { Left = 3, Right = 5, Center = 17 }

    public class View : Java.Lang.Object
    {
        readonly ViewTreeObserver _viewTreeObserver = new ViewTreeObserver();

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; private set; }
        public int Id { get; set; }
        public bool Enabled { get; set; } = true;
        public ViewGroup Parent { get; internal set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public ViewTreeObserver ViewTreeObserver { get { return _viewTreeObserver; } }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        /// <summary>
        /// Gives the view its place and size, lays out its children, then tells the view's
        /// GlobalLayout listeners.
        /// </summary>
        public void Layout(int l, int t, int r, int b)
        {
            Width = r - l;
            Height = b - t;
            OnLayout(true, l, t, r, b);
            _viewTreeObserver.DispatchOnGlobalLayout();
        }

        protected virtual void OnLayout(bool changed, int l, int t, int r, int b)
        {
        }

        public T FindViewById<T>(int id) where T : View
        {
            return FindViewTraversal(id) as T;
        }

        internal virtual View FindViewTraversal(int id)
        {
            return Id == id ? this : null;
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount { get { return _children.Count; } }

        public View GetChildAt(int index)
        {
            return _children[index];
        }

        public void AddView(View child)
        {
            // A child that already has a parent is added again here and stays listed by its old
            // parent; Android throws an IllegalStateException for such a child.
            _children.Add(child);
            child.Parent = this;
        }

        internal override View FindViewTraversal(int id)
        {
            return base.FindViewTraversal(id) ?? _children.Select(c => c.FindViewTraversal(id)).FirstOrDefault(v => v != null);
        }
    }

    public class ViewTreeObserver : Java.Lang.Object
    {
        public event EventHandler GlobalLayout;

        public void DispatchOnGlobalLayout()
        {
            GlobalLayout?.Invoke(this, EventArgs.Empty);
        }
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    /// <summary>
    /// The stand-in phone's screen: 1080 by 1920 pixels.
    /// </summary>
    public class Display : Java.Lang.Object
    {
        public void GetSize(Point outSize)
        {
            outSize.X = 1080;
            outSize.Y = 1920;
        }
    }

    class WindowManager : IWindowManager
    {
        internal static readonly WindowManager Default = new WindowManager();

        public Display DefaultDisplay { get; } = new Display();
    }

    /// <summary>
    /// Builds views from the app's layout files (Resources/layout/NAME.xml): each element becomes
    /// the widget of that name, with its android:id and android:orientation.
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        readonly Context _context;

        public LayoutInflater(Context context)
        {
            _context = context;
        }

        public View Inflate(int resource, ViewGroup root)
        {
            var file = System.IO.Path.Combine(AppResources.Folder, "layout", AppResources.NameOf("Layout", resource) + ".xml");
            var view = Build(XDocument.Load(file).Root);
            if (root == null)
                return view;
            root.AddView(view);
            return root;
        }

        View Build(XElement e)
        {
            var type = typeof(View).Assembly.GetType("Android.Widget." + e.Name.LocalName) ?? typeof(View).Assembly.GetType("Android.Views." + e.Name.LocalName);
            var view = (View)Activator.CreateInstance(type, _context);
            var id = (string)e.Attribute(android + "id");
            if (id != null)
                view.Id = AppResources.IdOf("Id", id.Substring(id.IndexOf('/') + 1));
            if ((string)e.Attribute(android + "orientation") == "vertical")
                ((Android.Widget.LinearLayout)view).Orientation = Android.Widget.Orientation.Vertical;
            foreach (var child in e.Elements())
                ((ViewGroup)view).AddView(Build(child));
            return view;
        }
    }
}

namespace Android.Widget
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public enum ScrollState { Idle = 0, TouchScroll = 1, Fling = 2 }

    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        public string Text { get; set; }
        public Color TextColor { get; private set; }
        public TypefaceStyle TypefaceStyle { get; private set; }
        public GravityFlags Gravity { get; set; }
        public int MaxWidth { get; private set; }

        public void SetTextColor(Color color)
        {
            TextColor = color;
        }

        public void SetTypeface(Typeface tf, TypefaceStyle style)
        {
            // The typeface passed in is dropped and only the style is kept; Android applies both.
            TypefaceStyle = style;
        }

        public void SetWidth(int pixels)
        {
            // Android makes the view exactly this wide by setting both its least and most width;
            // this stub records the value only as MaxWidth.
            MaxWidth = pixels;
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }

        public Android.Text.InputTypes InputType { get; set; }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public int ImageResource { get; private set; }
        public Bitmap ImageBitmap { get; private set; }

        public void SetImageResource(int resId)
        {
            ImageResource = resId;
            ImageBitmap = null;
        }

        public void SetImageBitmap(Bitmap bm)
        {
            ImageBitmap = bm;
            ImageResource = 0;
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public Orientation Orientation { get; set; }
        public int DividerPadding { get; set; }
    }

    public class TableLayout : LinearLayout
    {
        public TableLayout(Context context) : base(context)
        {
            Orientation = Orientation.Vertical;
        }
    }

    public class TableRow : LinearLayout
    {
        public TableRow(Context context) : base(context)
        {
        }
    }

    public interface IListAdapter
    {
        int Count { get; }
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    /// <summary>
    /// Rows are made on demand through GetView, so a change notice has nothing to refresh here.
    /// </summary>
    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        public abstract int Count { get; }
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public void NotifyDataSetChanged()
        {
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context)
        {
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        /// <summary>
        /// A tap on the row at position, shown by view.
        /// </summary>
        public bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null)
                return false;
            ItemClick(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; private set; }
            public View View { get; private set; }
            public int Position { get; private set; }
            public long Id { get; private set; }
        }
    }

    public abstract class AbsListView : AdapterView
    {
        protected AbsListView(Context context) : base(context)
        {
        }

        public event EventHandler<ScrollEventArgs> Scroll;
        public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;

        public abstract IListAdapter Adapter { get; set; }

        /// <summary>
        /// A fling that ends with the row at position first on screen and the rows after it below.
        /// </summary>
        public void SmoothScrollToPosition(int position)
        {
            ScrollStateChanged?.Invoke(this, new ScrollStateChangedEventArgs(this, ScrollState.Fling));
            // Every row from position to the end counts as visible, so with 10 rows and position 4
            // the event reports first 4, 6 visible and 10 in all; Android counts only the rows
            // that fit on screen.
            Scroll?.Invoke(this, new ScrollEventArgs(this, position, Adapter.Count - position, Adapter.Count));
            ScrollStateChanged?.Invoke(this, new ScrollStateChangedEventArgs(this, ScrollState.Idle));
        }

        public class ScrollEventArgs : EventArgs
        {
            public ScrollEventArgs(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
            {
                View = view;
                FirstVisibleItem = firstVisibleItem;
                VisibleItemCount = visibleItemCount;
                TotalItemCount = totalItemCount;
            }

            public AbsListView View { get; private set; }
            public int FirstVisibleItem { get; private set; }
            public int VisibleItemCount { get; private set; }
            public int TotalItemCount { get; private set; }
        }

        public class ScrollStateChangedEventArgs : EventArgs
        {
            public ScrollStateChangedEventArgs(AbsListView view, ScrollState scrollState)
            {
                View = view;
                ScrollState = scrollState;
            }

            public AbsListView View { get; private set; }
            public ScrollState ScrollState { get; private set; }
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context)
        {
        }

        public override IListAdapter Adapter { get; set; }
    }
}
