/*
 * Runs the app's client, tour, favourite, search, offline and tracking managers against a local
 * test server. Each test gets a fresh server on a free port, loaded from its data file. The
 * constructor starts it first, then points the static search and tile hosts at it, then builds the
 * cache, client and tour manager that share one FileIO. Tests that need a signed-in user call
 * SignIn, which stores the ticket and profile in the shared cache the managers read. Dispose stops
 * the server and releases the FileIO after each test.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using GalleRia.Core;
using GalleRia.Core.Search;
using GalleRia.DAL;
using GalleRia.Service;
using GalleRia.Service.V1;
using Geolocator.Plugin;
using Stubs;
using Tests.Shared;
using Xunit;
using Blog = GalleRia.Core.Blog;
using Route = GalleRia.Core.Route;
using Tour = GalleRia.Core.Tour;
using Track = GalleRia.Core.Track;

// SearchMgr.Host and TileMgr.Host are static, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Service.Tests
{
    /// <summary>
    /// The app's jobs through its own client and managers, against the service stand-in on
    /// 127.0.0.1 (a fresh one per test, loaded from its data file).
    /// </summary>
    public class ServiceJobTests : IDisposable
    {
        const string Rider = "rider@tourplatform.example";
        const string RiderPassword = "southern-tier";

        /// <summary>
        /// FreePort gives each test its own port, so a server that was just stopped cannot clash
        /// with the next one.
        /// </summary>
        readonly ServiceStandIn _server = new ServiceStandIn(ServiceStandIn.FreePort());
        /// <summary>
        /// Online is set so that FileIO allows network calls; the tile cache tests elsewhere run
        /// without it.
        /// </summary>
        readonly FileIO _io = new FileIO { Online = true };
        readonly CacheManager _cache;
        readonly ClientAsync _client;
        readonly TourMgr _tourMgr;

        public ServiceJobTests()
        {
            _server.Start();
            // This must come after Start because BaseUrl has to name the running server.
            SearchMgr.Host = TileMgr.Host = _server.BaseUrl;
            _cache = new CacheManager(_io);
            _client = new ClientAsync(_server.BaseUrl, true, _io, _cache);
            _tourMgr = new TourMgr(_client, _cache);
        }

        public void Dispose()
        {
            _server.Stop();
            _io.Dispose();
        }

        /// <summary>
        /// Signs in as the app does: the ticket and the profile go into the active user.
        /// </summary>
        async Task SignIn(string email, string password)
        {
            Assert.True(await _client.LoginAsync(new AuthRequest { Email = email, Password = password }));
            // The profile request is sent after LoginAsync, so it already carries the new ticket.
            _cache.ActiveUser.Save(new ActiveUser { profile = await _client.GetProfileFullByEmail(email), aspxAuthTicket = _client.GetAspxAuthTicket() });
        }

        [Theory]
        [InlineData(RiderPassword, true)]
        [InlineData("northern-tier", false)]
        public async Task SignInChecksThePassword(string password, bool signedIn)
        {
            // The ticket is empty after a refused sign-in. The profile request then fails with
            // HttpRequestException instead of returning an empty profile.
            Assert.Equal(signedIn, await _client.LoginAsync(new AuthRequest { Email = Rider, Password = password }));
            Assert.Equal(signedIn, _client.GetAspxAuthTicket() != "");
            if (signedIn)
                Assert.Equal("Sam Rider", (await _client.GetProfileFullByEmail(Rider)).Name);
            else
                await Assert.ThrowsAsync<HttpRequestException>(() => _client.GetProfileFullByEmail(Rider));
        }

        [Fact]
        public async Task RegistrationSignsInANewRiderAndRefusesATakenEmail()
        {
            var rider = new vwProfileFull { Email = "gulf@tourplatform.example", Password = "gulf-coast", Name = "Gulf Rider", Privacy = ProfilePrivacyType.Friends };
            // Registration also signs in, which is why the profile can be fetched right away
            // without a separate LoginAsync call.
            Assert.Equal("OK", await _client.RegisterAndLoginAsync(rider));
            Assert.Equal(ProfilePrivacyType.Friends, (await _client.GetProfileFullByEmail(rider.Email)).Privacy);

            // A taken email gives a message rather than an exception; the test checks only that it
            // contains "already taken".
            Assert.Contains("already taken", await _client.RegisterAndLoginAsync(new vwProfileFull { Email = Rider, Password = "another-pass", Name = "Copy" }));
        }

        [Fact]
        public async Task TourSearchFiltersRanksByDistanceAndPages()
        {
            await SignIn(Rider, RiderPassword);
            // PageSize 2 splits the three matching local tours into two pages, nearest to the
            // given point first.
            var q = new TourQuery { Tags = "evvelix", IncludeGroupTypeLocal = true, Near_Lat = 32.0479, Near_Lng = -110.712, PageSize = 2 };
            var page = await _tourMgr.GetTours(q);

            // TotalCount counts every match, not just the ones on this page.
            Assert.Equal(3, page.TotalCount);
            Assert.Equal(new[] { "Southern Tier: Tucson to Benson", "Southern Tier: Del Rio to Uvalde" }, page.Results.Select(t => t.Name));
            Assert.True(page.Results[0].Distance < 10);
            // Search results are also put into the tour cache, so tour 1 can be read without
            // calling GetTour.
            Assert.NotNull(_cache.Tours.Get(1, false));

            // PageNum counts from zero, so 1 is the second page, which holds the one remaining
            // tour.
            q.PageNum = 1;
            Assert.Equal(new[] { 3 }, (await _tourMgr.GetTours(q)).Results.Select(t => t.TourID));
            // Asking for the tour group type instead of local finds nothing under the same tag.
            Assert.Equal(0, (await _tourMgr.GetTours(new TourQuery { Tags = "evvelix", IncludeGroupTypeTour = true })).TotalCount);
        }

        [Fact]
        public async Task GetTourBringsTheRouteAndKeepsTheCachedCopyUntilTheServerHasANewerOne()
        {
            await SignIn(Rider, RiderPassword);
            var t = await _tourMgr.GetTour(1, true);
            Assert.Equal(2, t.Route.Tracks.Count);
            // The route graph is built with the tour, so a node already has its intersections
            // filled in.
            Assert.NotEmpty(t.RouteGraph.Nodes[1].Intersects);
            var cave = t.Route.Waypoints.Single(w => w.WaypointID == "w14").Nearby;
            // Each waypoint's Nearby gives the track and point index closest to it, here track 1,
            // point 1.
            Assert.Equal(new[] { 1, 1 }, new[] { cave.Trk, cave.Pt });

            t.Name = "kept in cache";
            _cache.Tours.Save(t, true);
            // Same Updated_on as the server, so the edited cached copy is kept.
            Assert.Equal("kept in cache", (await _tourMgr.GetTour(1, true)).Name);

            // Moving Updated_on back a day makes the server's copy newer, and GetTour replaces the
            // cached one.
            t.Updated_on = t.Updated_on.AddDays(-1);
            _cache.Tours.Save(t, true);
            Assert.Equal("Southern Tier: Tucson to Benson", (await _tourMgr.GetTour(1, true)).Name);
        }

        [Fact]
        public async Task CreatedTourBecomesActiveAndFavouriteThenUpdatesAndDeletes()
        {
            await SignIn(Rider, RiderPassword);
            var track = new Track { Title = "main" };
            track.Trackpoints.Add(new Trackpoint(new LatLong(32.95, -112.72)));
            track.Trackpoints.Add(new Trackpoint(new LatLong(32.99, -112.60)));
            var t = new Tour { Name = "Gila Bend warm-up", GroupType = TourGroupType.Personal, Route = new Route { Tracks = { track } } };

            // CreateTourAsync also makes the new tour the active tour and a favourite, as the
            // checks below read back.
            Assert.True(await _tourMgr.CreateTourAsync(t));
            var created = _cache.ActiveTour.Get();
            Assert.Equal("Gila Bend warm-up", created.Name);
            Assert.True(created.HasRoute && created.CanEdit);
            Assert.True(new FavoriteMgr(_client, _cache, _tourMgr).IsFavorite(created.TourID));

            created.Name = "Gila Bend loop";
            Assert.True(await _tourMgr.UpdateTourAsync(created, true));
            // The cache is cleared so the next GetTour has to fetch from the server, showing that
            // the update reached it.
            _tourMgr.ClearCache();
            Assert.Equal("Gila Bend loop", (await _tourMgr.GetTour(created.TourID)).Name);

            Assert.True(await _tourMgr.DeleteTourAsync(created));
            // A deleted tour makes GetTour return null.
            Assert.Null(await _tourMgr.GetTour(created.TourID));
        }

        [Fact]
        public async Task BlogPostIsAddedUpdatedAndDeletedButOthersPostsStayTheirs()
        {
            await SignIn(Rider, RiderPassword);
            var t = await _tourMgr.GetTour(1, true);

            Assert.True(await _tourMgr.AddBlogAsync(t, new Blog { tourid = 1, title = "Vail by noon", body = "Tailwind at last.", lat = 32.0479, lng = -110.712, postedon = DateTime.Now }));
            // The add also updates the cached tour, and the server fills in the poster's name.
            var posted = _cache.Tours.Get(1, true).Blogs[0];
            Assert.Equal(new[] { "Vail by noon", "Sam Rider" }, new[] { posted.title, posted.postedbyname });
            // CanEdit is set only on the user's own posts.
            Assert.True(posted.CanEdit);

            posted.title = "Vail by one";
            Assert.True(await _tourMgr.UpdateBlogAsync(t, posted));
            Assert.Equal("Vail by one", _cache.Tours.Get(1, true).Blogs[0].title);

            Assert.True(await _tourMgr.DeleteBlogAsync(t, posted));
            // After the delete, the only post left belongs to another user.
            var jos = _cache.Tours.Get(1, true).Blogs.Single();
            jos.title = "Tailwind out of Tucson";
            // Editing a post that is not the user's own is refused: the call returns false and the
            // server keeps its title, as the next line checks.
            Assert.False(await _tourMgr.UpdateBlogAsync(t, jos));
            Assert.Equal("Headwind out of Tucson", (await _client.GetTourAsync(1, true)).tour.Blogs.Single().title);
        }

        [Fact]
        public async Task FavouritesToggleOnTheServer()
        {
            await SignIn(Rider, RiderPassword);
            var favs = new FavoriteMgr(_client, _cache, _tourMgr);
            // Tour 1 is the only favourite in the server's data at the start.
            Assert.Equal(new[] { 1 }, (await favs.GetTours()).Results.Select(t => t.TourID));

            // Each toggle flips one tour: tour 2 is added and tour 1 is removed, and true means
            // the server accepted the change.
            Assert.True(await favs.ToggleFavoriteAsync(2));
            Assert.True(await favs.ToggleFavoriteAsync(1));

            Assert.Equal(new[] { 2 }, (await favs.GetTours()).Results.Select(t => t.TourID));
            // IsFavorite reflects the toggles right away, with no extra fetch.
            Assert.True(favs.IsFavorite(2));
            Assert.False(favs.IsFavorite(1));
        }

        [Fact]
        public async Task PlaceSearchRanksByDistanceAndGivesDetails()
        {
            var search = new SearchMgr("", _client);
            var vail = new LatLong(32.0479, -110.712);

            // Results come nearest first from the given center.
            var camps = await search.SearchAsync(new Query { Center = vail, Categories = { Category.Camping } });
            Assert.Equal(new[] { "Colossal Cave Mountain Park Campground", "Benson RV Park", "Uvalde Park Campground" }, camps.Places.Select(p => p.Title));
            // A word search is matched on the place's text and ranked in the same way.
            Assert.Equal("Tucson Bicycle Works", (await search.SearchAsync(new Query { Center = vail, Words = "bicycle" })).Places[0].Title);

            // Details are looked up by the WaypointID of a search result.
            var detail = await search.GetDetailAsync(camps.Places[0].WaypointID);
            Assert.Equal("(520) 555-0103", detail.formatted_phone_number);
            // The detail's place types go through the same mapping that TextTests checks.
            Assert.Equal(Category.Camping, search.GetCategory(detail.types));
        }

        [Fact]
        public async Task ADecimalCommaLocaleStillFindsPlacesAndPOIsAndKeepsTheCachedTour()
        {
            var culture = CultureInfo.CurrentCulture;
            // A decimal-comma culture would write 32.0479 as "32,0479". The test checks that
            // coordinates sent in searches and POI lookups, and the tour date comparison, are
            // unaffected.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                await SignIn(Rider, RiderPassword);
                var camps = await new SearchMgr("", _client).SearchAsync(new Query { Center = new LatLong(32.0479, -110.712), Categories = { Category.Camping } });
                Assert.Equal("Colossal Cave Mountain Park Campground", camps.Places.Select(p => p.Title).FirstOrDefault());
                // The POI box lookup has to return the one sponsored entry inside these
                // coordinates.
                Assert.Equal(new[] { "Southern Tier Outfitters" }, (await _client.GetPOIs(32.3, -110.9, 32.2, -111.0, "Sponsored")).Select(p => p.Nam));

                var t = await _tourMgr.GetTour(1, true);
                t.Name = "kept in cache";
                _cache.Tours.Save(t, true);
                // The cached copy is kept because the Updated_on comparison still counts the two
                // dates as equal under this culture.
                Assert.Equal("kept in cache", (await _tourMgr.GetTour(1, true)).Name);
            }
            finally
            {
                // The culture is restored in finally so that a failed assertion does not leave
                // later tests running under de-DE.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public async Task OfflineDownloadTakesTheGalleRiaZipsAndMarksTheTourOfflineAndFavourite()
        {
            await SignIn(Rider, RiderPassword);
            var tiles = new TileMgr(_io, _cache, TileProvider.OpenCycleMap, "", true);
            var favs = new FavoriteMgr(_client, _cache, _tourMgr);
            var offline = new OfflineTourMgr(_client, _cache, _tourMgr, tiles, favs);
            var tour = await _tourMgr.GetTour(2, true);

            // Working out the size also records the download job in the active user, including
            // which tile source it uses. That is why the tile source can be read right after.
            Assert.True(await offline.CalculateSizeInMB(tour, TourDownloadStatus.Idle) >= 1);
            Assert.Equal(TourDownloadTileSource.GalleRia, _cache.ActiveUser.Get().TourDownload.TileSource);
            // Each call downloads a share of the files and reports More until none are left, so
            // the loop runs until the job ends.
            while ((await offline.DownloadTiles(100, 4)).More)
            {
            }

            Assert.True(offline.IsAvailableOffline(tour));
            // A finished download also makes the tour a favourite.
            Assert.True(favs.IsFavorite(2));
            Assert.Equal(TourDownloadStatus.Idle, offline.GetStatus());
            var start = tour.Route.Tracks[0].Trackpoints[0].LatLong;
            string uri = tiles.MakeUri(start.Lat, start.Lng, 15);
            // A zoom-15 tile at the track's start must be cached with the same bytes the server
            // serves for it.
            Assert.Equal(await _client.Download(uri), _cache.Images.Get(uri));
        }

        [Fact]
        public async Task TrackingPostsAndReturnsFriendsThenStopDeletesThePosition()
        {
            await SignIn(Rider, RiderPassword);
            _cache.ActiveTour.Save(await _tourMgr.GetTour(1, true));
            var gps = (Geolocator.Plugin.Geolocator)CrossGeolocator.Current;
            var scheduler = new TestScheduler();
            var tracking = new TrackingMgr(_client, _cache, scheduler, gps);
            // A second client signs in as another user, so it can see and be seen as the rider's
            // friend.
            var jo = new ClientAsync(_server.BaseUrl, true, _io, _cache);
            Assert.True(await jo.LoginAsync(new AuthRequest { Email = "jo@tourplatform.example", Password = "desert-wind" }));

            gps.SetPosition(32.1, -110.8);
            // Starting posts the first position at once and schedules further ticks every 60
            // seconds.
            var started = await tracking.Start(_cache.ActiveTour.Get(), TrackingType.Live);
            Assert.Equal(new[] { 2 }, started.FriendPositions.Select(p => p.UserID));
            Assert.Equal(60, scheduler.IntervalSeconds);

            gps.SetPosition(32.05, -110.7);
            // Each tick posts the new position and returns the friends' positions.
            var tick = await tracking.Tick(new Tracking(TrackingType.Live));
            Assert.Equal("Jo Tandem", tick.FriendPositions.Single().Name);
            // The friend's own post returns the position from the tick, 32.05, which shows the
            // tick reached the server.
            Assert.Equal(32.05, (await jo.PostPositionAsync(2, 1, 32.04, -110.69, PositionRequestType.Friends)).FriendPositions.Single(p => p.UserID == 1).Lat);

            // Stopping cancels the scheduler and removes the rider's position from the server, so
            // user 1 is no longer among the friend's results.
            await tracking.Stop();
            Assert.True(scheduler.Cancelled);
            Assert.False(tracking.IsEnabled());
            Assert.DoesNotContain(1, (await jo.PostPositionAsync(2, 1, 32.04, -110.69, PositionRequestType.Friends)).FriendPositions.Select(p => p.UserID));
        }
    }
}
