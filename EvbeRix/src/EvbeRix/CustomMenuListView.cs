using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using EvbeRix;
using GalleRia.UI;
using Xamarin.Forms.Platform.Android;
using XLabs.Forms;
using System.ComponentModel;

[assembly: Xamarin.Forms.ExportRenderer(typeof(CustomMenuListView), typeof(EvbeRix.CustomMenuListViewRenderer))]
//Custom renderer for the menu list with icons

namespace EvbeRix
{
    /// <summary>
    /// Adapter for the menu list; every row is inflated fresh and greyed out when its item is
    /// disabled.
    /// </summary>
    public class CustomMenuListAdapter : BaseAdapter<CustomMenuListItem>
    {
        //This is the list of properties we are binding.
        IList<CustomMenuListItem> tableItems = new List<CustomMenuListItem>();

        public List<CustomMenuListItem> Items
        {
            // Only replaces the list reference; the ListView is not told, so the caller must
            // notify or set a new adapter.
            set { this.tableItems = value; }
        }

        //The Android page containing this listview.
        private Activity context = null;

        private int picWidth;
        private int descWidth;
        private int logoWidth;

        // Constructor, with a bunch of crap about figuring out widths.
        public CustomMenuListAdapter(Activity context, CustomMenuListView view)
        {
            this.context = context;
            this.tableItems = view.Items;

            var displayMetrics = context.WindowManager.DefaultDisplay;
            var size = new Point();
            displayMetrics.GetSize(size);

            var width = size.X;
            var height = size.Y;

            // Widths split the screen 30/50/20, so a 1080-pixel display gives 324, 540 and 216.
            this.picWidth = Convert.ToInt32(width * 0.3);
            this.descWidth = Convert.ToInt32(width * 0.5);
            this.logoWidth = Convert.ToInt32(width * 0.2);
        }

        public override long GetItemId(int position)
        {
            // The row position doubles as the id, so ids are not stable if items are reordered.
            return position;
        }

        public override CustomMenuListItem this[int index] 
        {
            get { return this.tableItems[index]; }
        }

        public override int Count 
        {
             get { return this.tableItems.Count; }
        }

        //GetView is responsible for loading a view.
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A null entry returns convertView unchanged, which can itself be null on first
            // layout.
            CustomMenuListItem item = tableItems[position];

            //The first view is just the template, so ignore it.
            if (item == null)
            {
                return convertView;
            }

            //Instance of CustomMenuListItemView
            convertView = context.LayoutInflater.Inflate(Resource.Layout.CustomMenuListItemView, null);
            // The click handler reads this flag from the row view to decide whether to report the
            // tap.
            convertView.Enabled = item.IsEnabled;

            //Populate the myview with the name
            TextView txt = convertView.FindViewById<TextView>(Resource.Id.Name); // example with Text View
            txt.Text = item.Name;
            // Enabled and disabled items take their text colours from two separate colour
            // resources.
            txt.SetTextColor(item.IsEnabled ? context.Resources.GetColor(Resource.Color.BoundaryDenotedNaturePPP)
                : context.Resources.GetColor(Resource.Color.BoundaryDenotedNatureProtected));

            // Now the image
            try
            {
                //Populate the myview with the image
                ImageView imgview = convertView.FindViewById<ImageView>(Resource.Id.Icon); //example with Image View

                if (!string.IsNullOrEmpty(item.Icon))
                {
                    // Icon names that are not in the map fall back to the default drawable rather
                    // than throwing.
                    imgview.SetImageResource(ResourceMenuIDs.ToResourceID(item.Icon));
                }

            }
            catch (System.Exception x)
            {
                // An image failure is only logged, so the row still shows with its name.
                Global.Logger.Error(string.Format("Error displaying CustomMenuList view: {0}", x));
            }

            return convertView;
        }
    }

    /// <summary>
    /// Renderer that hosts the menu adapter in a native ListView and forwards taps and end-of-list
    /// scrolling to the element.
    /// </summary>
    public class CustomMenuListViewRenderer : ViewRenderer<CustomMenuListView, ListView>
    {
        private int _firstVisibleItem;
        private int _visibleItemCount;

        protected override void OnElementChanged(ElementChangedEventArgs<CustomMenuListView> e)
        {
            base.OnElementChanged(e);

            if (Control == null)
            {
                //create a new ListView if we haven't yet.
                   SetNativeControl(new ListView(Xamarin.Forms.Forms.Context));
            }

            // Handlers are removed before being added again, so a reused control never fires twice
            // per event.
            if (e.OldElement != null)
            {
                //Unhook any old events before hooking up new ones.
                Control.ItemClick -= clicked;
                Control.Scroll -= scrolling;
                Control.ScrollStateChanged -= scrollStateChanged;
            }

            if (e.NewElement != null)
            {
                // The adapter reads the display size from the Forms context, which must be an
                // Activity here.
                Control.Adapter = new CustomMenuListAdapter(Xamarin.Forms.Forms.Context as Activity, e.NewElement);

                //Set up the events for click, scroll and state changed.
                Control.ItemClick += clicked;
                Control.Scroll += scrolling;
                Control.ScrollStateChanged += scrollStateChanged;
            }
        }

        private void scrolling(object sender, AbsListView.ScrollEventArgs e)
        {
            _firstVisibleItem = e.FirstVisibleItem;
            _visibleItemCount = e.VisibleItemCount;
        }

        private void scrollStateChanged(object sender, AbsListView.ScrollStateChangedEventArgs e)
        {
            if (e.ScrollState != ScrollState.Idle)
                return;

            // Once scrolling stops with the last row on screen, the item count is reported as the
            // selection, signalling the end of the list.
            if (_firstVisibleItem + _visibleItemCount >= Control.Adapter.Count)
                Element.NotifyItemSelected(Control.Adapter.Count);
        }

        private void clicked(object sender, AdapterView.ItemClickEventArgs e)
        {
            //Don't notify if the item is disabled.
            if (e.View.Enabled)
            {
                // The position indexes a fresh copy of Element.Items, so it relies on the list
                // matching what the adapter shows.
                Element.NotifyItemSelected(Element.Items.ToList()[e.Position]);
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == PreviewListView.ItemsProperty.PropertyName)
            {
                // A changed item list gets a whole new adapter instead of a data refresh.
                Control.Adapter = new CustomMenuListAdapter(Xamarin.Forms.Forms.Context as Activity, Element);
            }
        }
    }
}
