/*
 * Runs the tile provider and the scheduled live-tracking service on the phone against the test
 * server the Phone object supplies. The tile test fills the tile cache the way an offline download
 * would. It then checks which tiles CustomTileProvider returns while the active tour is offline
 * and online. The tracking theory sets the rider's profile and tracking window and moves the fake
 * geolocator. It then starts the scheduler and polls until either tracking is cleared or a second
 * account sees the posted position.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using EvbeRix;
using GalleRia.Core;
using GalleRia.Service;
using GalleRia.Service.V1;
using GalleRia.UI;
using Geolocator.Plugin;
using XLabs.Ioc;
using Xunit;

namespace Android.Tests
{
    [Collection("phone")]
    public class TileAndTrackingTests
    {
        /// <summary>
        /// Gives the server address that the second client logs in to.
        /// </summary>
        readonly Phone _phone;

        public TileAndTrackingTests(Phone phone)
        {
            _phone = phone;
        }

        [Fact]
        public async Task OfflineTourGetsItsCachedTilesOnlyAndOnlineOnesAreFetched()
        {
            var tour = await Global.TourMgr.GetTour(1, true);
            tour.UseOffline = true;
            // The provider checks the active tour's UseOffline, and clearing the flag on the same
            // object later changes its answers.
            Global.Cache.ActiveTour.Save(tour);
            var png = new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 1, 2, 3 };
            // Cache names are zoom, x, y, so "12_781_1651.png" is read back by GetTile(781, 1651,
            // 12).
            new TileMgr(Global.Logger, Global.Cache, TileProvider.OpenCycleMap, "", false).Add2Cache("12_781_1651.png", png);   // as an offline download unpacks it

            var provider = new CustomTileProvider(TileProvider.OpenCycleMap);
            var tile = provider.GetTile(781, 1651, 12);
            // Tiles are 256 by 256, and the cached bytes come back unchanged.
            Assert.Equal((256, 256), (tile.Width, tile.Height));
            Assert.Equal(png, tile.Data);
            // While offline, an uncached tile gives null instead of being fetched.
            Assert.Null(provider.GetTile(782, 1651, 12));

            tour.UseOffline = false;
            // Once online, the same uncached tile is fetched.
            Assert.NotNull(provider.GetTile(782, 1651, 12));
        }

        [Theory]
        [InlineData(true, 12, false)]   // posts and keeps tracking
        [InlineData(false, 12, true)]   // the service answers StopPolling
        [InlineData(true, -1, true)]    // the scheduled end has passed
        public async Task ScheduledTickPostsThePositionUntilStopPollingOrTheEndDate(bool liveTracking, int endInHours, bool stops)
        {
            var client = Global.GetClient(true);
            var user = Global.Cache.ActiveUser.Get(false);
            user.profile.LiveTracking = liveTracking;
            await client.UpdateProfile(user.profile);
            user.Layers.Tracking = new Tracking(TrackingType.Live) { StartDate = DateTime.Now, ScheduledEndDate = DateTime.Now.AddHours(endInHours) };
            Global.Cache.ActiveUser.Save(user);
            // Each row posts a different latitude, so one row's position cannot satisfy another:
            // (true, 12) gives 32.12, (false, 12) gives 32.62 and (true, -1) gives 31.99.
            double lat = 32 + endInHours / 100.0 + (liveTracking ? 0 : 0.5);
            ((Geolocator.Plugin.Geolocator)CrossGeolocator.Current).SetPosition(lat, -110.7);
            var jo = new ClientAsync(_phone.Server.BaseUrl, true, Global.Logger, Global.Cache);
            Assert.True(await jo.LoginAsync(new AuthRequest { Email = "jo@tourplatform.example", Password = "desert-wind" }));
            // The second account posts its own position with a Friends request and looks for the
            // rider's UserID at exactly this latitude.
            Func<Task<bool>> joSeesRider = async () => (await jo.PostPositionAsync(2, 0, 32.04, -110.69, PositionRequestType.Friends)).FriendPositions.Any(p => p.UserID == user.profile.UserID && p.Lat == lat);

            var scheduler = Resolver.Resolve<IPlatformScheduler>();
            scheduler.SetTimer(3600);   // the alarm starts GalleRiaService now, then hourly
            try
            {
                // Polls at most 100 times, 100 ms apart. When a stop is expected it waits for
                // Tracking to be cleared; otherwise it waits for the position to be seen.
                for (int i = 0; i < 100 && (stops ? Global.Cache.ActiveUser.Get(false).Layers.Tracking != null : !await joSeesRider()); i++)
                    await Task.Delay(100);
                Assert.Equal(stops, Global.Cache.ActiveUser.Get(false).Layers.Tracking == null);
                Assert.Equal(!stops, await joSeesRider());
            }
            finally
            {
                // Cancelling in finally keeps later tests from getting hourly ticks, even when an
                // assertion fails.
                scheduler.CancelTimer();
            }
        }
    }
}
