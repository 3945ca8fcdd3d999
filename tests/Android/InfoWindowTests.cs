/*
 * Tests for map marker info windows. Each test adds one marker to a shared map view the way the
 * app does, taps it, and reads back the visible texts and icons in layout order. Waypoint, weather
 * and hazard windows are checked against expected rows, and post markers must keep the default
 * window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Gms.Maps;
using Android.Views;
using Android.Widget;
using EvbeRix;
using GalleRia.Core;
using GalleRia.Service;
using GalleRia.UI;
using Xunit;
using Marker = Android.Gms.Maps.Model.Marker;

namespace Android.Tests
{
    /// <summary>
    /// Putting these tests in an xUnit collection keeps them from running in parallel with others
    /// in it, which matters because they share map views and global layer state.
    /// </summary>
    [Collection("phone")]
    public class MapInfoWindowTests
    {
        readonly GoogleMap _google;
        readonly MapView _view;

        public MapInfoWindowTests()
        {
            // Fills both fields with a shown map and its view, so every test taps markers on a
            // live map.
            CustomMapRendererTests.Shown(out _google, out _view);
        }

        /// <summary>
        /// Puts the marker on the map as VMap does, taps it and gives back its info window.
        /// </summary>
        View WindowOf(VPOIType type, string title, object context)
        {
            // A string context is passed through as is, and any other context is serialized first,
            // so each test can hand over typed objects.
            var pmarker = new PMarker("m", new LatLong(32.05, -110.71), type, VMapLayerType.Search, title, "Slow going to Vail", context as string ?? Serialization.ObjectToString(context));
            var marker = (Marker)new PlatformMap().AddMarkerToPlatformMap(pmarker, _view);
            // Tapping the marker is what builds its info window, so it must come before InfoWindow
            // is read.
            _google.PerformMarkerClick(marker);
            return marker.InfoWindow;
        }

        /// <summary>
        /// Walks the view tree depth-first, yielding a matching parent before its children. Texts
        /// keep on-screen order this way, and the sequence asserts depend on that order.
        /// </summary>
        static IEnumerable<T> All<T>(View v) where T : View
        {
            var group = v as ViewGroup;
            var children = group == null ? Enumerable.Empty<T>() : Enumerable.Range(0, group.ChildCount).SelectMany(i => All<T>(group.GetChildAt(i)));
            return v is T ? new[] { (T)v }.Concat(children) : children;
        }

        static IEnumerable<string> Texts(View v)
        {
            return All<TextView>(v).Select(t => t.Text);
        }

        [Theory]
        [InlineData(20, "Less than 100 feet from route")]
        [InlineData(100, "Approx 300 feet from route")]
        [InlineData(2000, "Approx 1.2 miles from route")]
        public void WaypointWindowShowsTitleDistanceFromRouteAndTagIcons(int metres, string distance)
        {
            // Only the first tag should give an icon; the unknown tag is expected to add nothing.
            var context = new WaypointContext { WaypointID = "w1", Tags = { "Wind High", "No Such Tag" }, Nearby = new Nearby { Dst = metres, Intersects = new LatLong(32.06, -110.7) } };

            var window = WindowOf(VPOIType.Waypoint, "Colossal Cave", context);

            Assert.Equal(new[] { "Colossal Cave", distance }, Texts(window));
            Assert.Equal(new[] { Resource.Drawable.searchsubcat_wind_high }, All<ImageView>(window).Select(i => i.ImageResource));
        }

        [Fact]
        public void PostMarkerKeepsTheDefaultWindow()
        {
            // A null info window means no custom view was built for a post marker.
            Assert.Null(WindowOf(VPOIType.Blog, "Headwind out of Tucson", "Slow going to Vail"));
        }

        [Fact]
        public void WeatherWindowShowsStationWindGustsAndTemperatureInUsUnits()
        {
            var updated = new DateTime(2024, 3, 4, 15, 0, 0, DateTimeKind.Utc);
            // The window reads its "Updated:" time from this global weather state, not from the
            // marker.
            Global.Layers.CurrentWeather = new CurrentWeather { updatedOn = updated };
            var weather = new Weather { stationID = 5, stationName = "Benson", windspeed = 1, winddeg = 270, windgust = 15, desc = "clear sky", temp = 300, icon = "01d" };

            var window = WindowOf(VPOIType.Wind, "Benson", weather);

            Assert.Equal(new[] { "Benson", "Wind:", "2 mph, from W", "Gusts to:", "34 mph", "Weather:", "clear sky", "Temp:", "80.3 F", "Updated:", Calculations.UTCToShortDateTime(updated) }, Texts(window));
            Assert.Equal(new[] { Resource.Drawable.weather_01d }, All<ImageView>(window).Select(i => i.ImageResource));
        }

        [Theory]
        [InlineData(HazardProvider.NOAAFlood, "Flooding", "Probability:")]
        [InlineData(HazardProvider.NOAASig, "Heavy snow possible", null)]
        [InlineData(HazardProvider.USGSFireData, "Heavy snow", null)]
        public void HazardWindowIsTitledByItsProvider(HazardProvider provider, string title, string probability)
        {
            // Clears shared hazard state left by earlier tests so it cannot change the rows.
            Global.Layers.CurrentHazards = null;
            var poi = new POI { Nam = "Heavy snow", Ref = "https://hazards.example/1", Tags = new List<POITag> { new POITag { n = "Probability", v = "40%" } } };
            var context = new HazardContext { Source = "NOAA", HazardProvider = provider, HazardPOI = new HazardPOI { HazardType = HazardType.HeavySnow, POI = poi } };

            var window = WindowOf(VPOIType.Hazard, "Hazard", context);

            // Only the flood provider shows a probability row, and the fire provider is titled by
            // the POI name.
            var rows = probability == null ? new string[0] : new[] { probability, "40%" };
            Assert.Equal(new[] { title, "Source:", "NOAA" }.Concat(rows).Concat(new[] { "Info:", "https://hazards.example/1" }), Texts(window));
        }
    }
}
