/*
 * Checks PlatformMap against a real MapView laid out at phone-screen size. Each test adds a
 * marker, track or area through PlatformMap and reads back the options the Google Maps object was
 * given. It then removes the item, so the view is left empty for the next assertion. Icon reduces
 * a marker's picture to a short string, so the theories can compare icons as text. The bounds test
 * moves the camera itself and compares PlatformMap's reported corners and zoom with the
 * projection's visible region.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using EvbeRix;
using GalleRia.Core;
using Xunit;
using LatLong = GalleRia.Service.LatLong;
using Trackpoint = GalleRia.Service.Trackpoint;

namespace Android.Tests
{
    /// <summary>
    /// Sharing the "phone" collection keeps xUnit from running these tests in parallel with the
    /// other phone test classes.
    /// </summary>
    [Collection("phone")]
    public class PlatformMapTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own PlatformMap and an
        /// empty MapView.
        /// </summary>
        readonly PlatformMap _platformMap = new PlatformMap();
        readonly MapView _view = new MapView(Application.Context);

        public PlatformMapTests()
        {
            // Gives the map a fixed 1080 by 1920 viewport before any test reads its projection or
            // camera.
            _view.Layout(0, 0, 1080, 1920);
        }

        /// <summary>
        /// A marker's picture as "hue H", "bitmap W" (its width) or "none".
        /// </summary>
        internal static string Icon(Marker m)
        {
            // A marker added with no icon reports "none".
            var icon = m.Options.Icon;
            // A bitmap is checked before the hue, so a bitmap of width 24 gives "bitmap 24" even
            // when a hue is also set.
            return icon == null ? "none" : icon.Bitmap != null ? "bitmap " + icon.Bitmap.Width : "hue " + icon.Hue;
        }

        /// <summary>
        /// Each row is a marker type, the context string stored with it, and the icon string Icon
        /// should report for it.
        /// </summary>
        [Theory]
        [InlineData(VPOIType.Route, "Event", "hue 60")]
        [InlineData(VPOIType.Notification, "Tour", "hue 240")]
        [InlineData(VPOIType.Route, "Ride", "hue 0")]
        [InlineData(VPOIType.Blog, null, "bitmap 48")]                                       // drawn at twice the asset's size
        [InlineData(VPOIType.Waypoint, "{\"PrimarySubTag\":\"Bike Shop\"}", "bitmap 24")]    // markersubcat_bike_shop.png
        [InlineData(VPOIType.Waypoint, "{\"GalleRiaCategory\":\"Lodging\"}", "hue 0")]     // no asset for the category
        [InlineData(VPOIType.Hazard, "not a hazard", "none")]
        public void EachMarkerTypeGetsItsIcon(VPOIType type, string context, string icon)
        {
            // The context is the last PMarker argument, and AddMarkerToPlatformMap returns the
            // platform object, which is why it is cast to Marker.
            var marker = (Marker)_platformMap.AddMarkerToPlatformMap(new PMarker("m", new LatLong(32.1, -110.8), type, VMapLayerType.Search, "Vail", "", context), _view);

            Assert.Equal(icon, Icon(marker));
            Assert.Equal((32.1, -110.8, "Vail"), (marker.Position.Latitude, marker.Position.Longitude, marker.Title));
            Assert.Contains(marker, _view.Map.Markers);
            // Removal is driven only by PlatformObject on an otherwise empty PMarker, so it does
            // not depend on name or position.
            _platformMap.RemoveMarkerFromPlatformMap(new PMarker { PlatformObject = marker });
            Assert.Empty(_view.Map.Markers);
        }

        [Fact]
        public void WindArrowTurnsWithTheWindAndLiesFlat()
        {
            // A winddeg of 270 is expected to come out as a marker rotation of 90, which is half a
            // turn from the reported direction (270 - 180).
            var weather = "{\"stationID\":5,\"windspeed\":1.0,\"winddeg\":270.0}";
            var marker = (Marker)_platformMap.AddMarkerToPlatformMap(new PMarker("w", new LatLong(32.1, -110.8), VPOIType.Wind, VMapLayerType.Search, "Vail", "", weather), _view);

            Assert.Equal("bitmap 24", Icon(marker));   // marker_wind_low.png: under 5 mph
            // A flat marker anchored at its centre (0.5, 0.5) turns about its middle. The raw
            // weather JSON is passed through unchanged as the snippet.
            Assert.Equal((90f, true, 0.5f, 0.5f, weather), (marker.Options.Rotation, marker.Options.IsFlat, marker.Options.AnchorU, marker.Options.AnchorV, marker.Snippet));
        }

        /// <summary>
        /// Each track type has its own expected colour integer, while width and z-index are the
        /// same for every type.
        /// </summary>
        [Theory]
        [InlineData(TrackType.Main, 0x7F0000FF)]
        [InlineData(TrackType.Planning, 0x7FFF00FF)]
        public void TracksAreDrawnThroughTheirPointsInTheirTypesColour(TrackType type, int colour)
        {
            var track = new Track { TrackType = type, Trackpoints = new List<Trackpoint> { new Trackpoint(new LatLong(32.22, -110.93)), new Trackpoint(new LatLong(32.15, -110.84)) } };
            var line = (Polyline)_platformMap.AddTrackToPlatformMap(track, _view);

            // The polyline keeps the trackpoints in their original order.
            Assert.Equal(new[] { (32.22, -110.93), (32.15, -110.84) }, line.Options.Points.Select(p => (p.Latitude, p.Longitude)));
            Assert.Equal((colour, 10f, 1f), (line.Options.Color, line.Options.Width, line.Options.ZIndex));
            // Removal takes the Polyline that the add call returned.
            _platformMap.RemoveTrackFromPlatformMap(line);
            Assert.Empty(_view.Map.Polylines);
        }

        [Theory]
        [InlineData(GalleRia.Service.HazardType.High, 0x7F1565C0)]
        [InlineData(GalleRia.Service.HazardType.Closed, 0x7FC70039)]
        [InlineData(GalleRia.Service.HazardType.Fire, 0x7FFF00FF)]
        public void AreasAreFilledInTheirHazardsColour(GalleRia.Service.HazardType hazard, int colour)
        {
            // Three corners with no repeated first point; the polygon is expected to keep exactly
            // these three points.
            var outline = new List<Trackpoint> { new Trackpoint(new LatLong(32, -111)), new Trackpoint(new LatLong(32.2, -111)), new Trackpoint(new LatLong(32.1, -110.8)) };
            // HazardType on the PArea picks the fill colour, and the stroke width stays 1 for
            // every hazard.
            var area = (Polygon)_platformMap.AddAreaToPlatformMap(new PArea("a", outline, VPOIType.Hazard, VMapLayerType.Search) { HazardType = hazard }, _view);

            Assert.Equal(3, area.Options.Points.Count);
            Assert.Equal((colour, 1f), (area.Options.FillColor, area.Options.StrokeWidth));
            _platformMap.RemoveAreaFromPlatformMap(area);
            Assert.Empty(_view.Map.Polygons);
        }

        [Fact]
        public void BoundsAreTheCornersTheCameraShows()
        {
            // Centres at zoom 10, so the checks below can expect the centre inside the bounds and
            // a zoom of 10.
            _view.Map.AnimateCamera(CameraUpdateFactory.NewLatLngZoom(new LatLng(32.1, -110.8), 10));
            var shown = _view.Map.Projection.VisibleRegion.LatLngBounds;

            // NorthEast and SouthWest are expected to match the corners of the projection's
            // LatLngBounds.
            var bounds = _platformMap.GetCurrentMapBounds(_view);
            Assert.Equal((shown.Northeast.Latitude, shown.Northeast.Longitude), (bounds.NorthEast.Lat, bounds.NorthEast.Lng));
            Assert.Equal((shown.Southwest.Latitude, shown.Southwest.Longitude), (bounds.SouthWest.Lat, bounds.SouthWest.Lng));
            Assert.InRange(32.1, bounds.SouthWest.Lat, bounds.NorthEast.Lat);
            Assert.Equal(10, _platformMap.GetZoom(_view));
            // Anything that is not a map gives bounds whose NorthEast is null rather than an
            // exception.
            Assert.Null(_platformMap.GetCurrentMapBounds("not a map").NorthEast);
        }
    }
}
