/*
 * Checks map and route arithmetic on tours built with the Build helpers: how MapCalc frames a tour
 * or picks a segment, how TourMgr joins tracks into a graph and finds shortest paths, and what
 * rights and nearest points TourUtil sets. Points sit a hundredth of a degree apart, so expected
 * distances can be checked by hand.
 */
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using GalleRia.Core;
using GalleRia.DAL;
using GalleRia.Service;
using Tests.Shared;
using Xunit;
using Tour = GalleRia.Core.Tour;
using Blog = GalleRia.Core.Blog;
using static Core.Tests.Build;

namespace Core.Tests
{
    public class RouteTests
    {
        [Fact]
        public void TourBoundsFrameAllTracks()
        {
            // The tracks span latitudes 44.8 to 45.2 and longitudes -100.0 to -98.7; the camp
            // waypoint at 45.3 lifts only the north edge.
            var t = TourOf(Trk(45.0, -100.0, 45.2, -99.5), Trk(44.8, -99.0, 45.1, -98.7));
            t.Route.Waypoints.Add(new Waypoint(new LatLong(45.3, -99.2), "camp", "w1"));

            var b = Assert.IsType<TourBoundsByCorners>(MapCalc.GetTourBounds(t, null, 5));

            Assert.Equal((45.3, -98.7), (b.NorthEast.Lat, b.NorthEast.Lng));
            Assert.Equal((44.8, -100.0), (b.SouthWest.Lat, b.SouthWest.Lng));
        }

        [Fact]
        public void RouteWithOnlyTracksOrOnlyWaypointsIsFramed()
        {
            var tracksOnly = TourOf(Trk(45.0, -100.0, 45.2, -99.5));
            // Each route has one list set to null, which framing must skip rather than fail on.
            tracksOnly.Route.Waypoints = null;
            var waypointsOnly = TourOf();
            waypointsOnly.Route.Tracks = null;
            waypointsOnly.Route.Waypoints.Add(new Waypoint(new LatLong(45.3, -99.2), "camp", "w1"));
            waypointsOnly.Route.Waypoints.Add(new Waypoint(new LatLong(45.1, -99.6), "shop", "w2"));

            var t = Assert.IsType<TourBoundsByCorners>(MapCalc.GetTourBounds(tracksOnly, null, 5));
            var w = Assert.IsType<TourBoundsByCorners>(MapCalc.GetTourBounds(waypointsOnly, null, 5));

            Assert.Equal((45.2, -99.5, 45.0, -100.0), (t.NorthEast.Lat, t.NorthEast.Lng, t.SouthWest.Lat, t.SouthWest.Lng));
            Assert.Equal((45.3, -99.2, 45.1, -99.6), (w.NorthEast.Lat, w.NorthEast.Lng, w.SouthWest.Lat, w.SouthWest.Lng));
        }

        [Fact]
        public void StraightLineIsPaddedAcrossIt()
        {
            // An east-west line has no height, so 0.01 degrees of latitude go on each side.
            var ew = (TourBoundsByCorners)MapCalc.GetTourBounds(TourOf(Trk(45.0, -100.0, 45.0, -99.0)), null, 5);
            // Compared to six places because the padded edges come from floating-point sums.
            Assert.Equal(45.01, ew.NorthEast.Lat, 6);
            Assert.Equal(44.99, ew.SouthWest.Lat, 6);
            Assert.Equal((-99.0, -100.0), (ew.NorthEast.Lng, ew.SouthWest.Lng));

            // A north-south line has no width, so longitude is padded instead.
            var ns = (TourBoundsByCorners)MapCalc.GetTourBounds(TourOf(Trk(45.0, -100.0, 46.0, -100.0)), null, 5);
            Assert.Equal(-99.99, ns.NorthEast.Lng, 6);
            Assert.Equal(-100.01, ns.SouthWest.Lng, 6);
            Assert.Equal((46.0, 45.0), (ns.NorthEast.Lat, ns.SouthWest.Lat));
        }

        [Fact]
        public void TourWithoutRouteOrPostsIsFramedByCentre()
        {
            var here = new LatLong(41.0, -91.0);

            // A stored map centre wins and gets zoom 10; without one the given current position is
            // used, also at zoom 10; with neither the position is null and the zoom 0.
            var stored = (TourBoundsByCenterAndZoom)MapCalc.GetTourBounds(new Tour { Mapcenter_Lat = 40.0, Mapcenter_Long = -90.0 }, here, 5);
            var rider = (TourBoundsByCenterAndZoom)MapCalc.GetTourBounds(new Tour(), here, 5);
            var world = (TourBoundsByCenterAndZoom)MapCalc.GetTourBounds(new Tour(), null, 5);

            Assert.Equal((40.0, -90.0, 10), (stored.Pos.Lat, stored.Pos.Lng, stored.Zoom));
            Assert.Equal((here, 10), (rider.Pos, rider.Zoom));
            Assert.Equal((null, 0), (world.Pos, world.Zoom));
        }

        [Fact]
        public void TourWithPostsOnlyIsFramedByThePosts()
        {
            // With no route, HasPosts lets the blog positions frame the tour.
            var t = new Tour { HasPosts = true };
            t.Blogs.Add(new Blog { lat = 45.0, lng = -100.0 });
            t.Blogs.Add(new Blog { lat = 45.5, lng = -99.0 });

            var b = Assert.IsType<TourBoundsByCorners>(MapCalc.GetTourBounds(t, null, 5));

            Assert.Equal((45.5, -99.0, 45.0, -100.0), (b.NorthEast.Lat, b.NorthEast.Lng, b.SouthWest.Lat, b.SouthWest.Lng));
        }

        [Fact]
        public void ShortestPathCrossesTwoJoinedTracks()
        {
            // Track 0 runs east and ends where track 1 starts, which then runs north.
            var t = TourOf(Trk(45.0, -100.0, 45.0, -99.99, 45.0, -99.98), Trk(45.0, -99.98, 45.01, -99.98, 45.02, -99.98));
            var mgr = new TourMgr();

            TourUtil.SetTourProperties(new ActiveUser(), t, mgr);   // builds the graph
            var path = mgr.FindShortestPath(t, new LatLong(45.0, -100.0), new LatLong(45.02, -99.98));

            var link = Assert.Single(t.RouteGraph.Nodes[0].Intersects);
            // Node 0 has one link, from its last point at index 2 to the first point of track 1.
            Assert.Equal((2, 1, 0), (link.FromRouteIndex, link.ToRoute, link.ToRouteIndex));
            Assert.Single(t.RouteGraph.Nodes[1].Intersects);
            // The junction point is counted once.
            Assert.Equal(new[] { -100.0, -99.99, -99.98, -99.98, -99.98 }, path.Select(p => p.Lng));
            Assert.Equal(new[] { 45.0, 45.0, 45.0, 45.01, 45.02 }, path.Select(p => p.Lat));
            // ChartIndex runs on without a gap across the junction.
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, path.Select(p => p.ChartIndex));
            double legs = 0;
            for (int i = 1; i < path.Count; i++)
                legs += Calculations.DistanceMeters(new LatLong(path[i - 1].Lat, path[i - 1].Lng), new LatLong(path[i].Lat, path[i].Lng));
            // Dst on the last point is the running total of the legs. At latitude 45, 0.02 degrees
            // of longitude is about 1575 m and 0.02 degrees of latitude about 2224 m, about 3800 m
            // in all.
            Assert.Equal(legs, path.Last().Dst);
            Assert.InRange(legs, 3700, 3850);
        }

        [Fact]
        public void ShortestPathTakesTheShorterOfTwoWays()
        {
            // From A, track 1 goes straight to B; tracks 2 and 3 go round by the north.
            var t = TourOf(Trk(45.0, -100.0, 45.0, -99.99),
                           Trk(45.0, -99.99, 45.0, -99.98),
                           Trk(45.0, -99.99, 45.05, -99.99),
                           Trk(45.05, -99.99, 45.0, -99.98));
            var mgr = new TourMgr();
            // BuildRouteGraph alone prepares the graph the search needs here.
            mgr.BuildRouteGraph(t);

            var path = mgr.FindShortestPath(t, new LatLong(45.0, -100.0), new LatLong(45.0, -99.98));

            // Every point staying at latitude 45.0 shows the path took track 1, about 790 m, not
            // the detour through 45.05, about 11 km.
            Assert.Equal(new[] { 45.0, 45.0, 45.0 }, path.Select(p => p.Lat));
        }

        [Fact]
        public void ShortestPathReachesAnEndThatLiesOnTwoTracks()
        {
            // Track 0 runs east into track 2. Track 1 crosses track 2 mid-way, at the end point,
            // without joining it, so only track 2 leads there.
            var t = TourOf(Trk(45.0, -100.0, 45.0, -99.99),
                           Trk(44.99, -99.97, 45.0, -99.97, 45.01, -99.97),
                           Trk(45.0, -99.99, 45.0, -99.98, 45.0, -99.97, 45.0, -99.96));
            var mgr = new TourMgr();
            mgr.BuildRouteGraph(t);

            // Only track 2 is joined to track 0, so the end is reached along it even though track
            // 1 also passes through that point.
            var path = mgr.FindShortestPath(t, new LatLong(45.0, -100.0), new LatLong(45.0, -99.97));

            Assert.Equal(new[] { -100.0, -99.99, -99.98, -99.97 }, path.Select(p => p.Lng));
        }

        [Fact]
        public void TracksMoreThan50MetresApartAreNotJoined()
        {
            // The gap of 0.001 degrees of latitude is about 111 m, beyond the joining distance.
            var t = TourOf(Trk(45.0, -100.0, 45.0, -99.99), Trk(45.001, -99.99, 45.01, -99.99));
            var mgr = new TourMgr();

            mgr.BuildRouteGraph(t);

            Assert.All(t.RouteGraph.Nodes, n => Assert.Empty(n.Intersects));
            // With no joins the two tracks stay apart, so no path is found.
            Assert.Empty(mgr.FindShortestPath(t, new LatLong(45.0, -100.0), new LatLong(45.01, -99.99)));
            // An end that is not a trackpoint gives no path either.
            Assert.Empty(mgr.FindShortestPath(t, new LatLong(45.0, -100.0), new LatLong(45.5, -99.99)));
        }

        [Theory]
        [InlineData(3, TourAccessType.Private, false, true)]    // the owner
        [InlineData(4, TourAccessType.Public, false, true)]
        [InlineData(4, TourAccessType.Private, true, true)]     // invited
        [InlineData(4, TourAccessType.Private, false, false)]
        [InlineData(0, TourAccessType.Public, false, false)]    // signed out
        public void WhoMayPostToATour(int userID, TourAccessType posting, bool invited, bool canPost)
        {
            // UserID 0 means signed out, with no profile at all; tour 7 is among the favourites,
            // so IsFavorite follows sign-in alone.
            var u = new ActiveUser { profile = userID == 0 ? null : new vwProfileFull { UserID = userID } };
            u.favorites.Add(new GalleRia.Core.TourFavorite { TourID = 7 });
            // User 3 owns the tour, which lets that user post even when posting is private and
            // makes CanEdit true for that user only.
            var t = new Tour { TourID = 7, Owner_UserID = 3, Posting = posting };
            if (invited)
                t.TourAccessUsers.Add(new User { ID = userID });

            TourUtil.SetTourProperties(u, t, new TourMgr());

            Assert.Equal(canPost, t.CanPost);
            Assert.Equal((userID == 3, userID != 0), (t.CanEdit, t.IsFavorite));
        }

        [Fact]
        public void NearestTrackpointIsFoundAcrossTracks()
        {
            var r = TourOf(Trk(45.0, -100.0, 45.1, -100.0), Trk(46.0, -100.0, 46.1, -100.0, 46.2, -100.0)).Route;

            // The point lies 0.001 degrees of longitude west of the middle point of track 1; at
            // latitude 46.1 that is about 77 m, hence the 70 to 90 range.
            var near = TourUtil.CalcTracksNearbyWaypoints(r, new LatLong(46.1, -100.001));

            Assert.Equal((1, 1), (near.Trk, near.Pt));
            Assert.InRange(near.Dst, 70, 90);
        }

        [Fact]
        public async Task FailedTourUpdateKeepsTheBlogs()
        {
            using (var io = new FileIO())
            {
                var (client, server) = FakeClient.Create(io);
                server.Status = HttpStatusCode.InternalServerError;
                var t = new Tour { TourID = 7 };
                t.Blogs.Add(new Blog { key = "b1", title = "Colossal Cave" });

                // The fake answers the update with a server error, so it reports false, and the
                // blogs must still be attached to the tour afterwards.
                Assert.False(await new TourMgr(client, new CacheManager(io)).UpdateTourAsync(t, false));

                Assert.Equal("b1", Assert.Single(t.Blogs).key);
            }
        }

        // One trackpoint every 0.01 degrees of latitude (1112 m) for 40 points. The segment
        // runs out from the nearest point until it covers more than 10 km, or 5 times the distance
        // to the track when that is more, or until the track ends.
        [Theory]
        [InlineData(20, 0.0, 11, 29)]     // on the track: 9 steps of 1112 m pass 10 km
        [InlineData(20, 0.03, 9, 31)]     // 2352 m away: 11 steps pass 11.76 km
        [InlineData(2, 0.0, 0, 11)]       // near the start: cut at the first point
        public void RouteSegmentAroundTheNearestPoint(int index, double lngOffset, int start, int end)
        {
            // Trk() with no values gives an empty track, filled here with 40 points running north.
            var trk = Trk();
            for (int i = 0; i < 40; i++)
                trk.Trackpoints.Add(new Trackpoint(new LatLong(45.0 + i * 0.01, -100.0)));
            var r = TourOf(trk).Route;
            // The nearest trackpoint found here is the point GetRouteSegment grows the segment
            // from.
            var ctx = new WaypointContext { Nearby = TourUtil.CalcTracksNearbyWaypoints(r, new LatLong(45.0 + index * 0.01, -100.0 + lngOffset)) };

            int s, e;
            MapCalc.GetRouteSegment(r, ctx, out s, out e);

            // The nearest point is the one at index, even with the sideways offset.
            Assert.Equal(index, ctx.Nearby.Pt);
            Assert.Equal((start, end), (s, e));
        }
    }
}
