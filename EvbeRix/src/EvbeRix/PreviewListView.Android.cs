using System;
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
using System.Collections.ObjectModel;
using UrlImageViewHelper;

[assembly: Xamarin.Forms.ExportRenderer(typeof(PreviewListView), typeof(EvbeRix.PreviewListViewRenderer))]

namespace EvbeRix
{
	/// <summary>
	/// Adapter for preview rows with name, description and a thumbnail loaded from the web or from
	/// a local file.
	/// </summary>
	public class PreviewListAdapter : BaseAdapter<PreviewListItem>
	{
		//This is the list of properties we are binding.
        ObservableCollection<PreviewListItem> Items = new ObservableCollection<PreviewListItem>();

		//The Android page containing this listview.
		private Activity context = null;

        //Size of the little preview picture on the list.
        int picWidth;
        int descWidth;
        int logoWidth;

        /// <summary>
        /// Public flag that nothing in this adapter reads.
        /// </summary>
        public bool IsScrolling = false;

        // Constructor, with a bunch of crap about figuring out widths.
        public PreviewListAdapter(Activity context, PreviewListView view)
        {
            this.context = context;
            // Shares the element's collection, so Count follows changes to it, but rows redraw
            // only after a notify.
            this.Items = view.Items;

            var displayMetrics = context.WindowManager.DefaultDisplay;
            var size = new Point();
            displayMetrics.GetSize(size);

            var width = size.X;
            var height = size.Y;

            // Thumbnails are decoded picWidth pixels square, 30% of the screen width.
            this.picWidth = Convert.ToInt32(width * 0.3);
            this.descWidth = Convert.ToInt32(width * 0.5);
            this.logoWidth = Convert.ToInt32(width * 0.2);
        }

		public override long GetItemId (int position)
		{
			return position;
		}

		public override PreviewListItem this[int index] 
		{
			get { return this.Items[index]; }
		}

		public override int Count 
		{
             get { return this.Items.Count; }
		}

		//GetView is responsible for loading a view.
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			// A null item returns convertView as is, which may be null.
			PreviewListItem item = Items [position];

			//The first view is just the template, so ignore it.
			if (item == null) 
			{
				return convertView;
			}

			// A Legit view
			convertView = context.LayoutInflater.Inflate(Resource.Layout.PreviewListView, null);

            //Populate the myview with the name
			TextView txt = convertView.FindViewById<TextView> (Resource.Id.Name); // example with Text View
			txt.Text = item.Name;

            //Populate the myview with the description
            TextView desc = convertView.FindViewById<TextView>(Resource.Id.Description);
            desc.Text = item.Description;
            // The description column is kept to half the screen width.
            desc.SetWidth(descWidth);

			// Now the image
            try
            {
                //Populate the myview with the image
                ImageView imgview = convertView.FindViewById<ImageView>(Resource.Id.Icon); //example with Image View

                if (!string.IsNullOrEmpty(item.PreviewURL))
                {
                    //decide if the little preview icon is a URL or local
                    if (item.PreviewURL.StartsWith("http"))
                    {
                        imgview.SetUrlDrawable(item.PreviewURL, Resource.Drawable.defaultpic);
                    }
                    else
                    {
                        // Local files are resized on the UI thread at decode time to limit memory
                        // use.
                        using (Bitmap bitmap = UrlImageViewHelper.BitmapHelper.LoadAndResizeBitmap(item.PreviewURL, picWidth, picWidth))
                        {
                            // The using block disposes the managed bitmap wrapper once it has been
                            // handed to the view.
                            imgview.SetImageBitmap(bitmap);
                        }

                    }
                }

            }
            catch (System.Exception x)
            {
                // Failures are logged, and the row is shown without its picture.
                Global.Logger.Error(string.Format("Error displaying list view: {0}", x));
            }


			return convertView;

        }

    }



	/// <summary>
	/// Renderer for the preview list; it forwards taps and reaching the end of the list to the
	/// Forms element.
	/// </summary>
	public class PreviewListViewRenderer : ViewRenderer<PreviewListView, ListView> 
    {
        int _firstVisibleItem;
        int _visibleItemCount;

        //because we use this for filtering, it means we need to recreate the
        //render if it changes
        protected override void OnElementPropertyChanged(object sender,PropertyChangedEventArgs e)
        {
	        base.OnElementPropertyChanged(sender, e);
	        // A replaced item list, used for filtering, needs a new adapter bound to the new
	        // collection.
	        if (e.PropertyName == PreviewListView.ItemsProperty.PropertyName) 
	        {	        	
		        Control.Adapter = new PreviewListAdapter (Xamarin.Forms.Forms.Context as Activity, this.Element);
	        }

            // A changed count only needs the current adapter to redraw; both null checks skip this
            // before the control or adapter exists.
            if (e.PropertyName.Equals("ListCount"))
            {
                if (Control == null) return;
                PreviewListAdapter myadapter = Control.Adapter as PreviewListAdapter;
                if (myadapter == null) return;
                myadapter.NotifyDataSetChanged();
            }
        }

		    protected override void OnElementChanged (ElementChangedEventArgs<PreviewListView> e)
		    {
			    base.OnElementChanged (e);
			
			    if (Control == null) 
			    {
				    //create a new ListView if we haven't yet.
				    SetNativeControl (new ListView (Xamarin.Forms.Forms.Context));
			    }

			    // Detaching before attaching prevents duplicate handlers when the element is
			    // swapped.
			    if (e.OldElement != null) 
			    {

				    //Unhook any old events before hooking up new ones.
				    Control.ItemClick -= clicked;
                    Control.Scroll -= scrolling;
                    Control.ScrollStateChanged -= scrollStateChanged;

			    }

			    if (e.NewElement != null) 
			    {
				    Control.Adapter = new PreviewListAdapter (Xamarin.Forms.Forms.Context as Activity, e.NewElement);

                    //Set up the events for click, scroll and state changed.
                    //Note that we set up our own, this is a better way to do it
                    //using Droid event handling rather than using the events from e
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

            // Fires when scrolling stops and the final row is visible, passing the count rather
            // than an item.
            if (_firstVisibleItem + _visibleItemCount >= Control.Adapter.Count)
                Element.NotifyItemSelected(Control.Adapter.Count);
        }

		    /// <summary>
		    /// Unlike the menu list, every tap is reported, since preview rows have no disabled
		    /// state.
		    /// </summary>
		    private void clicked (object sender, AdapterView.ItemClickEventArgs e)
		    {
			    //Do something to make it selected.
			    Element.NotifyItemSelected(Element.Items.ToList()[e.Position]);
              }

	    }

}
