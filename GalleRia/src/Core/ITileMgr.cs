/*
 * Declares the map tile cache, filled from a tile URI or from raw bytes, read by tile X, Y and
 * zoom, and cleared. It also builds a URI from a coordinate and a zoom level.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

using GalleRia.DAL;
using GalleRia.Service;

using Xamarin;
using Xamarin.Forms;
using XLabs.Ioc;

namespace GalleRia.Core
{
    /// <summary>
    /// Offline equals OpenCycleMap, so the two compare equal and cannot both appear as case labels
    /// in one switch.
    /// </summary>
    public enum TileProvider {
        Google, OpenCycleMap, OpenCycleMapTranport, Offline = OpenCycleMap
    }

    public interface ITileMgr
    {
		Task<bool> Add2Cache(string tileUri);
		bool Add2Cache(string filename, byte[] bytes);
		string MakeUri(double lat, double lng, int zoom);
		byte[] Get(int tileX, int tileY, int zoom);
		Task<int> Clear();
    }
}
