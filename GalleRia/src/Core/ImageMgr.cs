/*
 * Hands out image bytes by URI and downloads only when network use was allowed at construction.
 * One HttpClient with a 30-second timeout serves every instance, Get blocks on GetAsync, and Clear
 * wraps the cache's immediate count in a finished task.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace GalleRia.Core
{
    /// <summary>
    /// Images by URI: the image cache first, then a download when the network is in use, which
    /// is saved to the cache.
    /// </summary>
    public class ImageMgr : IImageMgr
    {
        static readonly HttpClient _http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        bool _useNetwork;
        ILog _logger;
        ICacheManager _cache;

        public ImageMgr(bool useNetwork, ILog logger, ICacheManager cache)
        {
            _useNetwork = useNetwork;
            _logger = logger;
            _cache = cache;
        }

        public async Task<byte[]> GetAsync(string uri)
        {
            var bytes = _cache.Images.Get(uri);
            // An empty array counts as a miss; with the network off, the cache's own answer, null
            // or empty, is returned as is.
            if ((bytes != null && bytes.Length > 0) || !_useNetwork)
                return bytes;
            try
            {
                // A failed or timed-out download, or a failed save, is logged and gives null, and
                // nothing is cached for it.
                bytes = await _http.GetByteArrayAsync(uri);
                Put(uri, bytes);
                return bytes;
            }
            catch (Exception ex)
            {
                _logger.Error(string.Format("ImageMgr download failed {0}: {1}", uri, ex.Message));
                return null;
            }
        }

        public byte[] Get(string uri)
        {
            return Task.Run(() => GetAsync(uri)).Result;
        }

        public void Put(string absoluteUri, byte[] bytes)
        {
            _cache.Images.Save(absoluteUri, bytes);
        }

        public Task<int> Clear(string site)
        {
            return Task.FromResult(_cache.Images.Clear(site));
        }
    }
}
