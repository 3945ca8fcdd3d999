/*
 * Declares an image byte cache keyed by URI, with both async and blocking reads, a write, and
 * clearing by site.
 */
using System.Net.Http;
using System.Net.Http.Headers;

using GalleRia.DAL;
using GalleRia.Service;
using System.Threading.Tasks;
using XLabs.Ioc;

namespace GalleRia.Core
{
    public interface IImageMgr
    {
		Task<byte[]> GetAsync(string uri);
		byte[] Get(string uri);
		void Put(string absoluteUri, byte[] bytes);
		/// <summary>
		/// Returns an int count as the result of clearing one site.
		/// </summary>
		Task<int> Clear(string site);
    }
}
