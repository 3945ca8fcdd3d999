/*
 * Exercises the file-backed cache managers against one FileIO per test, which xUnit creates with
 * each test's class instance and disposes afterwards. Persistence is shown by writing through one
 * manager and reading through a fresh one over the same FileIO, so no value can come from a
 * manager's memory. The favourite tests wire FavoriteMgr to a FakeClient that records each server
 * call and logs to the FileIO, so refused calls can be counted in its Errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using GalleRia.Core;
using GalleRia.Core.Search;
using GalleRia.DAL;
using GalleRia.Service;
using Tests.Shared;
using Xunit;
using Tour = GalleRia.Core.Tour;
using Position = GalleRia.Core.Position;
using static Core.Tests.Build;

namespace Core.Tests
{
    public class CacheTests : IDisposable
    {
        readonly FileIO _io = new FileIO();

        public void Dispose() { _io.Dispose(); }

        [Fact]
        public void TourCacheKeepsSummaryAndDetailFiles()
        {
            var tours = new CachedTourManager(_io);
            var t = TourOf(Trk(45.0, -100.0, 45.1, -100.0));
            t.Blogs.Add(new GalleRia.Core.Blog { key = "b1" });

            // Saving with true keeps both the detail file, with route and blogs, and the summary,
            // which has no route.
            tours.Save(t, true);

            var detail = tours.Get(7, true);
            var summary = tours.Get(7, false);
            Assert.Equal(2, detail.Route.Tracks[0].Trackpoints.Count);
            Assert.Single(detail.Blogs);
            Assert.Equal("Southern Tier", summary.Name);
            Assert.Null(summary.Route);
            Assert.NotNull(t.Route);   // the caller's tour keeps its route
            Assert.Equal(new[] { 7 }, tours.Get().Select(x => x.TourID));
            // Exists compares the cached copy's time with the time given: a minute before the save
            // is satisfied, a minute after is not.
            Assert.True(tours.Exists(7, true, DateTime.UtcNow.AddMinutes(-1)));
            Assert.False(tours.Exists(7, true, DateTime.UtcNow.AddMinutes(1)));   // cached copy older

            // Delete removes both files and drops the tour from the summary list.
            tours.Delete(7);

            Assert.Null(tours.Get(7, true));
            Assert.Null(tours.Get(7, false));
            Assert.Empty(tours.Get());
        }

        [Fact]
        public void SavedObjectsOutliveTheManager()
        {
            new PersistenceManager<Tour>(_io).Save(new Tour { TourID = 12, Name = "Active" });

            var reread = new PersistenceManager<Tour>(_io);
            Assert.Equal("Active", reread.Get().Name);

            reread.Delete();
            // Once deleted, Get does not return null but a default tour whose ID is
            // EXPLORING_TOUR_ID.
            Assert.Equal(Tour.EXPLORING_TOUR_ID, new PersistenceManager<Tour>(_io).Get().TourID);
        }

        [Fact]
        public void SettingsRoundTrip()
        {
            var s = new Settings { version = "1.2", trackingIntervalSeconds = 30, tileProvider = TileProvider.OpenCycleMapTranport, showAds = false,
                                   lastKnownPosition = new Position { Latitude = 32.71574, Longitude = -117.16108 } };

            new SettingsManager(_io).Save(s);
            var back = new SettingsManager(_io).Get();

            Assert.Equal(("1.2", 30, TileProvider.OpenCycleMapTranport, false), (back.version, back.trackingIntervalSeconds, back.tileProvider, back.showAds));
            Assert.Equal((32.71574, -117.16108), (back.lastKnownPosition.Latitude, back.lastKnownPosition.Longitude));
        }

        /// <summary>
        /// Two URIs that differ only in a query value, or that name the same thing in query and in
        /// path form, must still be stored separately.
        /// </summary>
        [Theory]
        [InlineData("https://service.example/api/Tour?Ref=A", "https://service.example/api/Tour?Ref=B")]
        [InlineData("https://service.example/api/tour?id=1", "https://service.example/api/tour/id/1")]
        public void CachedObjectsOfDifferentUrisKeepTheirOwnFiles(string uri, string other)
        {
            var objects = new CachedObjectManager<Tour>(_io);
            objects.Save(uri, new Tour { TourID = 1, Name = "first" });
            objects.Save(other, new Tour { TourID = 2, Name = "second" });

            Assert.Equal("first", objects.Get(uri).Name);
            Assert.Equal("second", objects.Get(other).Name);
        }

        [Fact]
        public void ClearDeletesTheSitesSavedImages()
        {
            var images = new CachedImageManager(_io);
            images.Save("https://tiles.example/cycle/15/1/2.png", new byte[] { 1 });
            images.Save("https://tiles.example/cycle/15/1/3.png", new byte[] { 2 });
            images.Save("https://other.example/a.png", new byte[] { 3 });

            // Clear returns how many images it removed under the given prefix, here the two tile
            // images; the image from the other site stays.
            Assert.Equal(2, images.Clear("https://tiles.example/"));
            Assert.Null(images.Get("https://tiles.example/cycle/15/1/2.png"));
            Assert.Equal(new byte[] { 3 }, images.Get("https://other.example/a.png"));
        }

        [Fact]
        public void SettingsDefaultsWhenNothingIsStoredOrValuesAreBad()
        {
            // 99 is outside the TileProvider values and the location is stored in a form the
            // manager does not read, so the provider, the never-set interval and the ads flag get
            // their defaults and the position stays null.
            _io.PutSetting(SettingKey.tileProvider.ToString(), 99);
            _io.PutSetting(SettingKey.lastKnownLocation.ToString(), "32.7;-117.1");

            var s = new SettingsManager(_io).Get();

            Assert.Equal((TileProvider.Google, 60, true), (s.tileProvider, s.trackingIntervalSeconds, s.showAds));
            Assert.Null(s.lastKnownPosition);
        }

        [Fact]
        public void LayersAreKeptWithTheActiveUser()
        {
            var q = new Query { Words = "bike shop", Center = new LatLong(32.7, -117.1) };
            q.Categories.Add(Category.BikeShop);

            // The query is set through one LayerMgr and read through another built on a new
            // CacheManager, so it must have been written to the FileIO; TourQuery was never set
            // and stays null.
            new LayerMgr(new CacheManager(_io)).SearchQuery = q;
            var layers = new LayerMgr(new CacheManager(_io));

            Assert.Equal("bike shop", layers.SearchQuery.Words);
            Assert.Equal(new[] { Category.BikeShop }, layers.SearchQuery.Categories);
            Assert.Null(layers.TourQuery);

            // ClearAll removes the stored copy too, as a third LayerMgr finds no search query.
            layers.ClearAll();
            Assert.Null(new LayerMgr(new CacheManager(_io)).SearchQuery);
        }

        (FavoriteMgr, FakeClient, CacheManager) Favorites(bool signedIn)
        {
            // The signed-out case gets its own FileIO so it never sees the user saved in _io; the
            // same FileIO becomes the fake client's logger, which is where failed calls are
            // counted.
            var io = signedIn ? _io : new FileIO();
            var cache = new CacheManager(io);
            if (signedIn)
                cache.ActiveUser.Save(new ActiveUser { profile = new vwProfileFull { UserID = 3 } });
            var (client, fake) = FakeClient.Create(io);
            return (new FavoriteMgr(client, cache, null), fake, cache);
        }

        [Fact]
        public async Task FavouritesAreAddedAndRemoved()
        {
            var (fm, server, cache) = Favorites(true);
            cache.Tours.Save(new Tour { TourID = 7 }, false);

            Assert.True(await fm.ToggleFavoriteAsync(7));
            Assert.True(fm.IsFavorite(7));
            Assert.True(cache.Tours.Get(7, false).IsFavorite);
            Assert.False(await fm.SetFavoriteAsync(7, true));   // already on: no call

            Assert.True(await fm.SetFavoriteAsync(7, false));
            Assert.False(fm.IsFavorite(7));
            Assert.False(cache.Tours.Get(7, false).IsFavorite);
            Assert.Equal(new[] { "7:add", "7:remove" }, server.Calls);
        }

        [Fact]
        public async Task FirstFavouriteStartsAListNotYetFetched()
        {
            var (fm, server, cache) = Favorites(true);
            // A null favourites list must be started by the first add rather than fetched first.
            cache.ActiveUser.Save(new ActiveUser { profile = new vwProfileFull { UserID = 3 }, favorites = null });

            Assert.True(await fm.ToggleFavoriteAsync(7));
            Assert.True(fm.IsFavorite(7));
            Assert.Equal(new[] { "7:add" }, server.Calls);
        }

        [Fact]
        public async Task FavouriteFailsWhenTheServerRefusesOrNoOneIsSignedIn()
        {
            var (fm, server, _) = Favorites(true);
            server.Status = HttpStatusCode.Forbidden;
            Assert.False(await fm.ToggleFavoriteAsync(7));
            // The Forbidden answer shows up as exactly one error logged to _io.
            Assert.Single(_io.Errors);

            var (signedOut, server2, _) = Favorites(false);
            // With nobody signed in the toggle fails before any call reaches the server.
            Assert.False(await signedOut.ToggleFavoriteAsync(8));
            Assert.Empty(server2.Calls);
        }
    }
}
