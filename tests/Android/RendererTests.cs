/*
 * Checks the Android renderers registered for the app's map and text controls. Shown builds a
 * CustomMap, gets its renderer from the Xamarin.Forms registrar and lays it out at screen size. It
 * then returns the GoogleMap from the MapView that is the renderer view's first child. ShowTour
 * loads tour 1, sets TourBounds from all its trackpoints and only then sets Tour. The map tests
 * drive the GoogleMap directly with camera moves, long presses, taps and marker clicks, and read
 * what the renderer wrote back into the CustomMap's State, DistPos1, DistPos2 and
 * SelectedMarkerPos.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Text;
using Android.Views;
using Android.Widget;
using EvbeRix;
using GalleRia.Core;
using GalleRia.UI;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Tour = GalleRia.Core.Tour;
using Entry = Xamarin.Forms.Entry;
using Editor = Xamarin.Forms.Editor;

namespace Android.Tests
{
    [Collection("phone")]
    public class CustomMapRendererTests
    {
        /// <summary>
        /// The home map as a page shows it: its registered renderer, laid out on the phone's screen.
        /// </summary>
        internal static CustomMap Shown(out GoogleMap google, out MapView view)
        {
            var map = new CustomMap();
            var renderer = Registrar.Registered.GetHandler<IVisualElementRenderer>(typeof(CustomMap));
            renderer.SetElement(map);
            // The layout has to come before the map is read from the MapView.
            renderer.View.Layout(0, 0, 1080, 1920);
            view = (MapView)((ViewGroup)renderer.View).GetChildAt(0);
            google = view.Map;
            return map;
        }

        static async Task<Tour> ShowTour(CustomMap map, bool offline)
        {
            var tour = await Global.TourMgr.GetTour(1, true);
            // UseOffline decides between normal Google tiles and a CustomTileProvider overlay, as
            // the two tour tests below show.
            tour.UseOffline = offline;
            // The bounds cover every trackpoint of every track and are set before Tour.
            map.TourBounds = new PlatformMap().BoundsBuilder(tour.Route.Tracks.SelectMany(t => t.Trackpoints).Select(p => p.LatLong).ToList());
            map.Tour = tour;
            return tour;
        }

        [Fact]
        public async Task TourShowsItsTracksAndPostsFittedOnGoogleTiles()
        {
            GoogleMap google;
            MapView view;
            var map = Shown(out google, out view);
            var tour = await ShowTour(map, false);

            // Every track is drawn as one polyline, in track order and with the same points.
            Assert.Equal(tour.Route.Tracks.Select(t => t.Trackpoints.Select(p => (p.LatLong.Lat, p.LatLong.Lng))),
                         google.Polylines.Select(l => l.Options.Points.Select(p => (p.Latitude, p.Longitude))));
            Assert.Equal(new[] { "Headwind out of Tucson" }, google.Markers.Select(m => m.Title));
            // Online tours keep the normal map type and add no tile overlay.
            Assert.Equal((GoogleMap.MapTypeNormal, 0), (google.MapType, google.TileOverlays.Count));
            // BoundsBuilder gives a TourBoundsByCorners here, and its corners are compared with
            // the visible area.
            var corners = (TourBoundsByCorners)map.TourBounds;
            // The visible north-east must be at least as far north and east as the route's, and
            // the south-west at least as far south and west, so the whole route is in view.
            Assert.True(map.State.NE.Lat >= corners.NorthEast.Lat && map.State.NE.Lng >= corners.NorthEast.Lng);
            Assert.True(map.State.SW.Lat <= corners.SouthWest.Lat && map.State.SW.Lng <= corners.SouthWest.Lng);
        }

        [Fact]
        public async Task OfflineTourGetsCycleMapTilesAndStopsAtZoom15()
        {
            GoogleMap google;
            MapView view;
            var map = Shown(out google, out view);
            await ShowTour(map, true);

            // MapTypeNone hides the base map, so only the overlay's tiles show.
            Assert.Equal(GoogleMap.MapTypeNone, google.MapType);
            Assert.IsType<CustomTileProvider>(google.TileOverlays.Single().Options.TileProvider);
            // A request for zoom 18 ends at 15, so the offline map never zooms past 15.
            google.AnimateCamera(CameraUpdateFactory.NewLatLngZoom(new LatLng(32.1, -110.8), 18));
            Assert.Equal(15f, google.CameraPosition.Zoom);
        }

        [Fact]
        public void CameraMoveReportsCentreAndCornersAsState()
        {
            GoogleMap google;
            MapView view;
            var map = Shown(out google, out view);

            google.AnimateCamera(CameraUpdateFactory.NewLatLngZoom(new LatLng(32.1, -110.8), 12));

            var region = google.Projection.VisibleRegion;
            Assert.Equal((32.1, -110.8), (map.State.Center.Lat, map.State.Center.Lng));
            // State takes NE from the visible region's FarRight corner and SW from its NearLeft
            // corner.
            Assert.Equal((region.FarRight.Latitude, region.FarRight.Longitude), (map.State.NE.Lat, map.State.NE.Lng));
            Assert.Equal((region.NearLeft.Latitude, region.NearLeft.Longitude), (map.State.SW.Lat, map.State.SW.Lng));
        }

        [Fact]
        public async Task LongPressesMarkDistancesSnappedToTheRouteAndATapClearsThem()
        {
            GoogleMap google;
            MapView view;
            var map = Shown(out google, out view);
            await ShowTour(map, false);

            // The first long press sets DistPos1 and the second sets DistPos2, each snapped to the
            // nearest route point.
            google.PerformMapLongClick(new LatLng(32.16, -110.83));   // near 32.153, -110.84 on the main track
            google.PerformMapLongClick(new LatLng(32.07, -110.64));   // near 32.065, -110.6338 on the alternate
            // A third press moves DistPos2, not DistPos1, so 32.05, -110.71 ends at 32.0479,
            // -110.712.
            google.PerformMapLongClick(new LatLng(32.05, -110.71));   // the second mark moves here

            Assert.Equal((32.153, -110.84), (map.DistPos1.Latitude, map.DistPos1.Longitude));
            Assert.Equal((32.0479, -110.712), (map.DistPos2.Latitude, map.DistPos2.Longitude));
            // Distance marks are the untitled markers, sorted by latitude from north to south so
            // the order is fixed for comparison.
            Assert.Equal(new[] { (32.153, -110.84), (32.0479, -110.712) },
                         google.Markers.Where(m => m.Title == null).Select(m => (m.Position.Latitude, m.Position.Longitude)).OrderByDescending(p => p.Item1));

            // A plain tap clears both positions and their markers, leaving only the titled post
            // marker.
            google.PerformMapClick(new LatLng(32.1, -110.8));
            Assert.Null(map.DistPos1);
            Assert.Null(map.DistPos2);
            Assert.Equal(new[] { "Headwind out of Tucson" }, google.Markers.Select(m => m.Title));
        }

        [Fact]
        public void ClusterTapZoomsInWhileOtherTapsOpenTheInfoWindowThatSelectsTheMarker()
        {
            GoogleMap google;
            MapView view;
            var map = Shown(out google, out view);
            google.AnimateCamera(CameraUpdateFactory.NewLatLngZoom(new LatLng(32.1, -110.8), 10));
            // The marker titled "cluster" is expected to act as a cluster.
            var cluster = google.AddMarker(new MarkerOptions().SetPosition(new LatLng(32.2, -110.9)).SetTitle("cluster"));
            var vail = google.AddMarker(new MarkerOptions().SetPosition(new LatLng(32.05, -110.71)).SetTitle("Vail"));

            google.PerformMarkerClick(cluster);
            // Tapping the cluster zooms in by one step, from 10 to 11, and shows no info window.
            Assert.Equal((11f, false), (google.CameraPosition.Zoom, cluster.IsInfoWindowShown));

            google.PerformMarkerClick(vail);
            // A normal marker's click opens its info window, and the info-window click is what
            // sets SelectedMarkerPos.
            google.PerformInfoWindowClick(vail);
            Assert.True(vail.IsInfoWindowShown);
            Assert.Equal((32.05, -110.71), (map.SelectedMarkerPos.Latitude, map.SelectedMarkerPos.Longitude));
        }

        [Fact]
        public async Task SearchDetailMapGivenItsPlaceBeforeItsLayoutCentresThereOnceReady()
        {
            var map = new CustomSearchDetailMap();
            var renderer = Registrar.Registered.GetHandler<IVisualElementRenderer>(typeof(CustomSearchDetailMap));
            renderer.SetElement(map);
            // TourBounds and Tour are both given before the view has any layout.
            map.TourBounds = new TourBoundsByCenterAndZoom(new GalleRia.Service.LatLong(31.98, -110.3), 15);
            map.Tour = await Global.TourMgr.GetTour(1, true);

            renderer.View.Layout(0, 0, 1080, 1920);
            var google = ((MapView)((ViewGroup)renderer.View).GetChildAt(0)).Map;
            // Once laid out, the camera is expected at the given centre and zoom 15.
            Assert.Equal((31.98, -110.3, 15f), (google.CameraPosition.Target.Latitude, google.CameraPosition.Target.Longitude, google.CameraPosition.Zoom));
        }
    }

    [Collection("phone")]
    public class TextRendererTests
    {
        [Fact]
        public void EntriesAndEditorsKeepTheTextKeyboardWithTheirCapitals()
        {
            var entry = Registrar.Registered.GetHandler<IVisualElementRenderer>(typeof(Entry));
            entry.SetElement(new Entry());
            var editor = Registrar.Registered.GetHandler<IVisualElementRenderer>(typeof(Editor));
            editor.SetElement(new Editor());

            // Entries keep the text class with words capitalised.
            Assert.Equal(InputTypes.ClassText | InputTypes.TextFlagCapWords, ((EditText)((ViewGroup)entry.View).GetChildAt(0)).InputType);
            // Editors keep the text class, multi-line, with sentences capitalised.
            Assert.Equal(InputTypes.ClassText | InputTypes.TextFlagMultiLine | InputTypes.TextFlagCapSentences, ((EditText)((ViewGroup)editor.View).GetChildAt(0)).InputType);
        }
    }
}
