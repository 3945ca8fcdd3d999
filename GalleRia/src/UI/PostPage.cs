using System;
using System.Threading.Tasks;
using GalleRia.Core;
using GalleRia.Service;
using Xamarin.Forms;
using Position = Xamarin.Forms.Maps.Position;
using Tour = GalleRia.Core.Tour;
using Blog = GalleRia.Core.Blog;

namespace GalleRia.UI
{
    /// <summary>
    /// A post to the active tour's blog: the place (where the device is, or the one long-pressed on
    /// the map), a title and a body.
    /// </summary>
    public class PostPage : ScreenPage
    {
        public CustomBlogMap Map { get; private set; }
        public Entry PostTitle { get; private set; }
        public Editor Body { get; private set; }

        public PostPage(string title)
        {
            LatLong here = Global.Location.GetLastKnownPosition();
            Map = new CustomBlogMap { HeightRequest = 200, SelectedMapPos = new Position(here.Lat, here.Lng) };
            // The renderer centres the map and pins the place only once the map is laid out; a
            // position set again to the same value changes nothing.
            Map.SizeChanged += (s, e) => Device.BeginInvokeOnMainThread(() => Map.CurrentMapPos = new Position(here.Lat, here.Lng));
            PostTitle = new Entry { Placeholder = "Title" };
            Body = new Editor { HeightRequest = 120 };
            Button save = new Button { Text = Global.Features.Get(FeatureName.Blog_Accept).Text };
            save.Clicked += (s, e) => Start(Save);
            Show(title, Map, PostTitle, Body, save);
        }

        async Task Save()
        {
            if (NoActiveTour())
            {
                Message.Text = NoActiveTourMessage;
                return;
            }
            Tour tour = Global.Cache.ActiveTour.Get(true);
            Blog b = new Blog { tourid = tour.TourID, title = PostTitle.Text, body = Body.Text, lat = Map.SelectedMapPos.Latitude, lng = Map.SelectedMapPos.Longitude, postedon = DateTime.UtcNow };
            Message.Text = await Global.TourMgr.AddBlogAsync(tour, b) ? "Posted" : "Not posted";
        }
    }
}
