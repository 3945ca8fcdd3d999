/*
 * Drives VMap, which keeps the markers and tour content for each layer and draws only what falls
 * inside the bounds onto the map it wraps. A RecordingMap stands in for that map and records each
 * drawn item as "Type:id" in Drawn. The assertions show that Drawn is rebuilt on each
 * DrawMapContent call. The tests cover visibility by bounds, clustering by zoom and removing a
 * layer.
 */
using System.Collections.Generic;
using System.Linq;
using GalleRia.Core;
using GalleRia.Service;
using Xunit;
using static Core.Tests.Build;

namespace Core.Tests
{
    public class VMapTests
    {
        readonly RecordingMap _map = new RecordingMap();
        readonly VMap _vmap;

        public VMapTests()
        {
            _vmap = new VMap(_map);
        }

        /// <summary>
        /// The arguments are south, west, north and east, but TourBoundsByCorners takes the
        /// north-east corner first and then the south-west one.
        /// </summary>
        static TourBoundsByCorners Box(double s, double w, double n, double e)
        {
            return new TourBoundsByCorners(new LatLong(n, e), new LatLong(s, w));
        }

        /// <summary>
        /// Takes flat lat, lng pairs. The integer i / 2 numbers the waypoints wp0, wp1 and so on,
        /// in the order they are given.
        /// </summary>
        void AddWaypoints(params double[] latLng)
        {
            var wps = new List<Waypoint>();
            for (int i = 0; i < latLng.Length; i += 2)
                wps.Add(new Waypoint(new LatLong(latLng[i], latLng[i + 1]), "wp" + i / 2, "wp" + i / 2));
            _vmap.AddWaypointsToVMap(wps, VMapLayerType.Tour);
        }

        [Fact]
        public void ContentIsShownInsideTheBoundsAndHiddenOutside()
        {
            var t = TourOf(Trk(45.0, -100.0, 45.1, -100.0));
            _vmap.AddTourContentToVMap(t);
            // wp0 lies inside the first box, wp1 is a degree north of it, wp2 has both signs
            // flipped from wp0, and wp3 lies just off 0,0.
            AddWaypoints(45.0, -100.0, 46.0, -100.0, -45.0, 100.0, 0.5, -0.5);
            // This marker reuses the ID wp1. The Single lookup further down shows it replaces the
            // earlier waypoint instead of being added beside it.
            _vmap.AddMarkerToVMap(new PMarker("wp1", new LatLong(46.0, -99.0), VPOIType.Waypoint, VMapLayerType.Tour, "moved"));

            _vmap.DrawMapContent(Box(44.9, -100.1, 45.2, -99.9), null);
            // Both lists are sorted because the order of drawing is not part of the contract.
            Assert.Equal(new[] { "Waypoint:wp0", "track:" + t.Route.Tracks[0].TrackID }.OrderBy(x => x), _map.Drawn.OrderBy(x => x));

            // With no corner bounds the map's own view is used.
            _map.Bounds = new MapBounds(new LatLong(46.5, -98.5), new LatLong(45.5, -99.5));
            _vmap.DrawMapContent(null, null);
            // Only the moved wp1 at (46, -99) lies between the map's own corners (45.5 to 46.5,
            // -99.5 to -98.5).
            Assert.Equal(new[] { "Waypoint:wp1" }, _map.Drawn);
            Assert.Equal("moved", _vmap.Markers.Single(m => m.MarkerID == "wp1").Title);

            // A box across the equator and the prime meridian holds its own points, not their mirror.
            _vmap.DrawMapContent(Box(-1.0, -1.0, 1.0, 1.0), null);
            Assert.Equal(new[] { "Waypoint:wp3" }, _map.Drawn);
        }

        [Fact]
        public void CloseMarkersAreClusteredAtLowZoom()
        {
            // wp0 and wp1 are 0.001° apart, close enough to merge at zoom 10. wp2 is half a degree
            // away and stays on its own.
            AddWaypoints(45.0, -100.0, 45.001, -100.001, 45.5, -99.0);
            _map.Zoom = 10;

            _vmap.DrawMapContent(Box(44.0, -101.0, 46.0, -98.0), null);

            var cluster = _vmap.Markers.Single(m => m.LayerType == VMapLayerType.Cluster);
            // The cluster's Desc is the number of markers it holds.
            Assert.Equal((VPOIType.Cluster, "cluster", "2"), (cluster.MarkerType, cluster.Title, cluster.Desc));
            // The cluster sits at the mean position: (45.0 + 45.001) / 2 = 45.0005, checked to 6
            // decimals.
            Assert.Equal(45.0005, cluster.LatLong.Lat, 6);
            Assert.Equal(new[] { "Cluster:" + cluster.MarkerID, "Waypoint:wp2" }, _map.Drawn.OrderBy(x => x));

            // Zoomed in, the markers stand apart again and the cluster goes.
            _map.Zoom = 18;
            _vmap.DrawMapContent(Box(44.0, -101.0, 46.0, -98.0), null);
            // The cluster marker is dropped from Markers, not just left undrawn.
            Assert.DoesNotContain(_vmap.Markers, m => m.LayerType == VMapLayerType.Cluster);
            Assert.Equal(new[] { "Waypoint:wp0", "Waypoint:wp1", "Waypoint:wp2" }, _map.Drawn.OrderBy(x => x));
        }

        [Fact]
        public void RemovingALayerTakesOnlyItsMarkersOffTheMap()
        {
            AddWaypoints(45.0, -100.0);
            _vmap.AddMarkerToVMap(new PMarker("s1", new LatLong(45.01, -100.0), VPOIType.SearchResult, VMapLayerType.Search));
            _vmap.DrawMapContent(Box(44.9, -100.1, 45.2, -99.9), null);

            // The draw just before this puts both the waypoint and the search result on the map,
            // so the removal has something drawn to take away.
            _vmap.RemoveLayerFromMap(VMapLayerType.Search);

            Assert.Equal(new[] { "wp0" }, _vmap.Markers.Select(m => m.MarkerID));
            // The recording map ends up holding only the tour layer's waypoint, so the removal
            // also updates what is drawn.
            Assert.Equal(new[] { "Waypoint:wp0" }, _map.Drawn);
        }
    }
}
