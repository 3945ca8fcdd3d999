/*
 * Declares live or recorded position tracking for a tour: it starts, stops, sends ticks and
 * reports whether tracking is enabled.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

using GalleRia.DAL;
using GalleRia.Service;

using Xamarin;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace GalleRia.Core
{
    /// <summary>
    /// Live and Record are the two modes passed to Start.
    /// </summary>
    public enum TrackingType { Live, Record };

    public interface ITrackingMgr
    {
		Task<GeoPostingResponse> Start(Tour tour, TrackingType t);
		Task<HttpResponseMessage> Stop();
		Task<GeoPostingResponse> Tick(Tracking t);
		/// <summary>
		/// This overload takes an explicit Position in addition to the tracking state.
		/// </summary>
		Task<GeoPostingResponse> Tick(Tracking tracking, Position pos);
		bool IsEnabled();
    }
}
