/*
 * Builds map tile URLs for the configured provider and stores or fetches tile images through an
 * ImageMgr it creates. Both Add2Cache overloads and Get name a tile by the URL MakeUri builds, so
 * provider and key must match for a stored tile to be found again. Clear removes the images under
 * Host and empties the cached offline tour list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalleRia.Core
{
    public class TileMgr : ITileMgr
    {
        /// <summary>
        /// The tile host; Global.Init replaces it when the tileURL setting is set.
        /// </summary>
        public static string Host = "http://tile.thunderforest.com/";
        IImageMgr _imageMgr;
        Dictionary<string, byte[]> _cachedTiles;
        TileProvider _tileProvider;
        string _tileProviderKey;
        ICacheManager _cache;
        public TileMgr(ILog logger, ICacheManager cache, TileProvider tileProvider, string tileProviderKey, bool useNetwork)
        {
            _imageMgr = new ImageMgr(useNetwork, logger, cache);
            _cachedTiles = new Dictionary<string, byte[]>();
            _tileProvider = tileProvider;
            _tileProviderKey = tileProviderKey;
            _cache = cache;
        }

        /// <summary>
        /// True after ImageMgr.GetAsync has run for the URL, false when the URL is already listed
        /// in _cachedTiles.
        /// </summary>
        public async Task<bool> Add2Cache(string tileUri)
        {
            if (_cachedTiles.ContainsKey(tileUri))
                return false;

            await _imageMgr.GetAsync(tileUri);
            return true;
        }

        public bool Add2Cache(string filename, byte[] bytes)
        {
            // The name before the first dot is read as zoom_x_y, e.g. "12_654_1583.png" gives zoom
            // 12, x 654, y 1583; fewer parts or non-numeric parts throw.
            var split = filename.Split(new char[] { '.' })[0].Split(new char[] { '_' });
            string tileUri = MakeUri(Convert.ToInt32(split[1]), Convert.ToInt32(split[2]), Convert.ToInt32(split[0]));
            if (_cachedTiles.ContainsKey(tileUri))
                return false;

            _imageMgr.Put(tileUri, bytes);
            return true;
        }

        public byte[] Get(int tileX, int tileY, int zoom)
        {
            string  tileUri = MakeUri(tileX, tileY, zoom);
            return _imageMgr.Get(tileUri);
        }

        /// <summary>
        /// Turns a position into tile numbers with the Web Mercator tile formulas below, then
        /// builds the URL.
        /// </summary>
        public string MakeUri(double lat, double lng, int zoom)
        {
            int tileX = long2tileX(lng, zoom);
            int tileY = lat2tileY(lat, zoom);
            return MakeUri(tileX, tileY, zoom);
        }

        /// <summary>
        /// Always returns 0.
        /// </summary>
        public async Task<int> Clear()
        {
            await _imageMgr.Clear(Host);
            OfflineTours offlineTours = _cache.OfflineTours.Get(true);
            offlineTours.Tours.Clear();
            _cache.OfflineTours.Save(offlineTours);

            return 0;
        }

        /// <summary>
        /// Only the two OpenCycleMap providers have a URL form; any other provider, including the
        /// Google default in Settings, gives null. A key, when set, is appended as an apikey query.
        /// For example, zoom 12, x 654 and y 1583 without a key give Host +
        /// "cycle/12/654/1583.png".
        /// </summary>
        string MakeUri(int tileX, int tileY, int zoom)
        {
            switch (_tileProvider)
            {
                case TileProvider.OpenCycleMap:
                    return string.Format(Host + "cycle/{0}/{1}/{2}.png{3}",
                        zoom, tileX, tileY,
                        string.IsNullOrEmpty(_tileProviderKey) ? "" : string.Format("?apikey={0}", _tileProviderKey));

                case TileProvider.OpenCycleMapTranport:
                    return string.Format(Host + "transport/{0}/{1}/{2}.png{3}",
                        zoom, tileX, tileY,
                        string.IsNullOrEmpty(_tileProviderKey) ? "" : string.Format("?apikey={0}", _tileProviderKey));

                default:
                    return null;
            }
        }

        /// <summary>
        /// Splits 360 degrees of longitude into 2^z columns, e.g. longitude 0 at zoom 1 gives 0.5 *
        /// 2 = column 1.
        /// </summary>
        static int long2tileX(double lon, int z)
        {
            return (int)(Math.Floor((lon + 180.0) / 360.0 * Math.Pow(2.0, z)));
        }

        /// <summary>
        /// Web Mercator row: at latitude 0, tan 0 + 1/cos 0 = 1 and log 1 = 0, so zoom 1 gives (1 -
        /// 0) / 2 * 2 = row 1; rows grow southward.
        /// </summary>
        static int lat2tileY(double lat, int z)
        {
            return (int)Math.Floor((1 - Math.Log(Math.Tan(lat * Math.PI / 180) + 1 / Math.Cos(lat * Math.PI / 180)) / Math.PI) / 2 * Math.Pow(2.0, z));
        }

    }
}
