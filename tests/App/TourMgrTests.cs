/*
 * Checks EvdeNor.TourMgr against a faked IClientAsync. Client builds the fake so that GetLogger
 * returns the host's FileIO, UsingNetwork returns true, and every other call goes to the test's
 * answer function, while the fake records call names. The tests check that a cached tour needs no
 * service call. They also check that a fetched route's track titles and waypoint codes are parsed
 * into track types and WaypointContext data, and that CheckForUpdates counts only a tour the
 * service reports as changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalleRia.Core;
using GalleRia.Core.Search;
using GalleRia.Service;
using GalleRia.UI;
using Tests.Shared;
using Xunit;
using Tour = GalleRia.Core.Tour;

namespace App.Tests
{
    public class TourMgrTests
    {
        /// <summary>
        /// An online client whose tour calls the test answers.
        /// </summary>
        public static IClientAsync Client(FileIO io, Func<string, object[], object> answer, out Fake<IClientAsync> fake)
        {
            // The cast to object gives both branches of the inner conditional a common type.
            return Fake<IClientAsync>.Of((name, args) => name == "GetLogger" ? io : name == "UsingNetwork" ? (object)true : answer(name, args), out fake);
        }

        [Fact]
        public async Task CachedTourIsReturnedWithoutAskingTheService()
        {
            using (var host = new AppHost())
            {
                Global.Cache.Tours.Save(new Tour { TourID = 4, Name = "Cached" }, false);
                Fake<IClientAsync> fake;
                // Any call reaching the answer throws with the call's name, so an unexpected
                // service call fails the test.
                var mgr = new EvdeNor.TourMgr(Client(host.IO, (name, args) => throw new InvalidOperationException(name), out fake), Global.Cache);

                Assert.Equal("Cached", (await mgr.GetTour(4)).Name);
                // The cached tour must come back without GetTourAsync being recorded.
                Assert.DoesNotContain("GetTourAsync", fake.Calls);
            }
        }

        /// <summary>
        /// Two points on the same longitude, enough for a track.
        /// </summary>
        static GalleRia.Service.Track Trk(string title, double lng)
        {
            var trk = new GalleRia.Service.Track { Title = title };
            trk.Trackpoints.Add(new Trackpoint(new LatLong(35, lng)));
            trk.Trackpoints.Add(new Trackpoint(new LatLong(35.1, lng)));
            return trk;
        }

        static GalleRia.Service.Waypoint Wpt(string title, string sym)
        {
            // The title is passed twice, and Sym holds the raw symbol that the parsed context
            // later replaces.
            return new GalleRia.Service.Waypoint(new LatLong(35, -110), title, title) { Sym = sym };
        }

        [Fact]
        public async Task FetchedRouteHasItsCodesParsedIntoWaypointContexts()
        {
            using (var host = new AppHost())
            {
                var route = new GalleRia.Service.Route();
                // The MAIN title is expected to give TrackType.Main, and the spur
                // TrackType.Alternate.
                route.Tracks.Add(Trk("Southern Tier MAIN", -110.0));
                route.Tracks.Add(Trk("Spur to Globe", -111.0));
                // The code before '-' becomes tags, here HOS and CG, with title "Desert Inn",
                // category Lodging, subcategories Lodging and Camping, and primary subtag HOS.
                route.Waypoints.Add(Wpt("HOS/?CG-Desert Inn", "Lodging"));
                route.Waypoints.Add(Wpt("G,R-Diner", ""));
                // XYZ is kept as a tag, LS is added, and the category is Town with primary subtag
                // LS.
                route.Waypoints.Add(Wpt("XYZ-Ocotillo", "Navaid, Amber"));
                // With no code before '-', the title stays as given, the category is Unknown and
                // the primary subtag is "".
                route.Waypoints.Add(Wpt("-Van Horn", ""));
                Fake<IClientAsync> fake;
                var client = Client(host.IO, (name, args) => Task.FromResult(new TourResult { tour = new GalleRia.Service.Tour {
                    TourID = 5, Name = "Southern Tier", HasRoute = true, Route = route } }), out fake);

                Tour t = await new EvdeNor.TourMgr(client, Global.Cache).GetTour(5, true);

                Assert.Equal(new[] { TrackType.Main, TrackType.Alternate }, t.Route.Tracks.Select(k => k.TrackType));
                Assert.Equal(new[] { "Desert Inn", "Diner", "Ocotillo", "-Van Horn" }, t.Route.Waypoints.Select(w => w.Title));
                // After parsing, Sym holds a serialized WaypointContext, which is read back with
                // Serialization.StringToObject.
                var contexts = t.Route.Waypoints.Select(w => (WaypointContext)Serialization.StringToObject(w.Sym, typeof(WaypointContext))).ToList();
                Assert.Equal(new[] { Category.Lodging, Category.Food, Category.Town, Category.Unknown }, contexts.Select(c => c.GalleRiaCategory));
                Assert.Equal(new[] { "HOS", "G", "LS", "" }, contexts.Select(c => c.PrimarySubTag));
                Assert.Equal(new[] { "HOS", "CG" }, contexts[0].Tags);
                Assert.Equal(new[] { Category.Lodging, Category.Camping }, contexts[0].Subcategories);
                Assert.Equal(new[] { "XYZ", "LS" }, contexts[2].Tags);
                // The fetched tour is also saved in the tour cache.
                Assert.NotNull(Global.Cache.Tours.Get(5, true));
            }
        }

        [Fact]
        public async Task CheckForUpdatesCountsAChangedTourOnce()
        {
            using (var host = new AppHost())
            {
                var old = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                Global.Cache.Tours.Save(new Tour { TourID = 1, Name = "Changed", Updated_on = old }, true);
                Global.Cache.Tours.Save(new Tour { TourID = 2, Name = "Same", Updated_on = old }, true);
                Fake<IClientAsync> fake;
                // Tour 1 comes back with a fresh Updated_on, and every other request answers
                // useCached.
                var client = Client(host.IO, (name, args) => Task.FromResult((int)args[0] == 1
                    ? new TourResult { tour = new GalleRia.Service.Tour { TourID = 1, Name = "Changed", Updated_on = DateTime.UtcNow } }
                    : new TourResult { useCached = true }), out fake);

                TourUpdateStatus status = await new EvdeNor.TourMgr(client, Global.Cache).CheckForUpdates();

                // Both cached tours are checked, and only the changed one counts as updated.
                Assert.Equal((2, 1), (status.Checked, status.Updated));
                Assert.Equal(4, fake.Calls.Count(c => c == "GetTourSinceAsync"));   // summary and route, each tour
            }
        }
    }
}
