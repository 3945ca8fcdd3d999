/*
 * Exercises the tile manager: building tile URIs from a point and zoom, keeping tiles in the
 * offline cache, saving tiles that come inside a downloaded zip, and listing the tiles along a
 * tour's track. Each test gets a fresh FileIO, which Dispose releases. Tiles wraps the common way
 * of building a TileMgr on that FileIO and a new cache.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using GalleRia.Core;
using GalleRia.DAL;
using Tests.Shared;
using Xunit;
using Tour = GalleRia.Core.Tour;
using static Core.Tests.Build;

namespace Core.Tests
{
    public class TileTests : IDisposable
    {
        readonly FileIO _io = new FileIO();

        public void Dispose() { _io.Dispose(); }

        /// <summary>
        /// The key defaults to empty, which is the case where the URI carries no apikey query.
        /// </summary>
        TileMgr Tiles(TileProvider provider, string key = "")
        {
            return new TileMgr(_io, new CacheManager(_io), provider, key, false);
        }

        [Theory]
        [InlineData(TileProvider.OpenCycleMap, "k1", 0.0, 0.0, 1, "cycle/1/1/1.png?apikey=k1")]
        [InlineData(TileProvider.OpenCycleMapTranport, "", 0.0, 0.0, 1, "transport/1/1/1.png")]
        [InlineData(TileProvider.OpenCycleMap, "", 32.7157, -111.1, 12, "cycle/12/783/1653.png")]
        public void TileUriNamesTheTileHoldingThePoint(TileProvider provider, string key, double lat, double lng, int zoom, string path)
        {
            // The path is zoom/x/y. For example, at lat 32.7157, lng -111.1 and zoom 12, x =
            // floor((68.9/360)·4096) = 783 and the Mercator y is floor(0.4037·4096) = 1653. At (0,
            // 0) and zoom 1, both x and y are 1.
            Assert.Equal(TileMgr.Host + path, Tiles(provider, key).MakeUri(lat, lng, zoom));
        }

        [Fact]
        public void OfflineTileIsStoredAndReadBack()
        {
            var tiles = Tiles(TileProvider.OpenCycleMap);

            // The cache name is zoom_x_y. Get takes x, y and zoom in that order, so this entry is
            // read back as Get(784, 1636, 12).
            Assert.True(tiles.Add2Cache("12_784_1636.png", new byte[] { 1, 2, 3 }));

            Assert.Equal(new byte[] { 1, 2, 3 }, tiles.Get(784, 1636, 12));
            Assert.Null(tiles.Get(785, 1636, 12));   // not cached and no network
        }

        [Fact]
        public async Task ZippedTileIsSavedWhole()
        {
            var tile = new byte[50000];
            new Random(7).NextBytes(tile);   // a detailed tile hardly compresses
            var zip = new MemoryStream();
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            using (var entry = archive.CreateEntry("12_784_1636.png").Open())
                entry.Write(tile, 0, tile.Length);
            // The fake client answers every download with the zip bytes set on the server.
            var (client, server) = FakeClient.Create(_io);
            server.Bytes = zip.ToArray();
            var cache = new CacheManager(_io);
            // DownloadTiles reads its job from the active user's TourDownload, so the job must be
            // saved in the cache before the call.
            cache.ActiveUser.Save(new ActiveUser { TourDownload = new TourDownload { TileSource = TourDownloadTileSource.GalleRia, TourID = 7, UriArray = new[] { "tiles/7/12.zip", "tiles/7/13.zip" }, TotalFiles = 2 } });
            var tiles = new TileMgr(_io, cache, TileProvider.OpenCycleMap, "", false);

            // The first call reports More. After it, the check that counts is that the full
            // 50,000-byte entry came out of the zip into the tile cache.
            Assert.True((await new OfflineTourMgr(client, cache, null, tiles, null).DownloadTiles(100, 4)).More);

            Assert.Equal(tile, tiles.Get(784, 1636, 12));
        }

        [Fact]
        public void OfflineTourListsTheTilesAlongItsTrack()
        {
            var tiles = Tiles(TileProvider.OpenCycleMap);
            // Two points 11 km apart: the tiles between them are listed too.
            var t = TourOf(Trk(32.70, -111.10, 32.80, -111.10));

            // GetList lists tiles only for zooms 10 to 15, so the /9/ and /16/ check below must
            // hold.
            var uris = new OfflineTourCalc(tiles).GetList(t, 500);

            // Stepping 0.005° along the track checks every tile the line crosses, not just the
            // tiles at the two end points.
            for (int zoom = 10; zoom <= 15; zoom++)
                for (double lat = 32.70; lat <= 32.80; lat += 0.005)
                    Assert.Contains(tiles.MakeUri(lat, -111.10, zoom), uris);
            // At this latitude, 0.004° of longitude is about 93.6 km × 0.004 ≈ 375 m, and 0.02° is
            // about 1.9 km. With 500 passed to GetList, the first tile is listed and the second is
            // not.
            Assert.Contains(tiles.MakeUri(32.75, -111.10 + 0.004, 15), uris);        // 375 m aside
            Assert.DoesNotContain(tiles.MakeUri(32.75, -111.10 + 0.02, 15), uris);   // 1.9 km aside
            Assert.DoesNotContain(uris, u => u.Contains("/9/") || u.Contains("/16/"));
            // A tour with no route gives an empty list rather than an error.
            Assert.Empty(new OfflineTourCalc(tiles).GetList(new Tour(), 500));
        }
    }
}
