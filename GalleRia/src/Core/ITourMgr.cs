/*
 * Declares tour management: querying, fetching and caching tours, creating, updating, copying and
 * deleting them, handling their blogs, checking for updates, and finding routes on a tour's graph.
 * It also defines the tile source and the download states shared with offline handling.
 */
using System;
using System.Collections.Generic;

using GalleRia.DAL;
using GalleRia.Service;
using System.Threading.Tasks;
using System.Net.Http;

using Xamarin;
using Xamarin.Forms;
using System.Net.Http.Headers;

using XLabs.Ioc;

using Newtonsoft.Json;

namespace GalleRia.Core
{
    public enum TourDownloadTileSource {
        GalleRia,
        OpenCycleMap
    }
    /// <summary>
    /// IOfflineTourMgr.GetStatus reports one of these states.
    /// </summary>
    public enum TourDownloadStatus {
        Idle, Downloading, Calculating, Paused
    }

    public interface ITourMgr
    {
        Task<TourResults> GetTours(TourQuery tq);
        Task<Tour> GetTour(int id, bool includeRoute = false);
        Task<Tour> GetCachedFullTour(int TourID);
        /// <summary>
        /// Takes the ID, the route flag and the update time instead of a Tour, so callers can ask
        /// without loading the tour first.
        /// </summary>
        bool IsAvailableOffline(int ID, bool includeRoute, DateTime updatedOn);
        Task<bool> CreateTourAsync(Tour t);
        Task<bool> UpdateTourAsync(Tour t, bool includeRoute);
        Task<bool> DeleteTourAsync(Tour t);
        Task<bool> CopyTourAsync(int srcTourID, Tour t);

        Task<bool> AddBlogAsync(Tour t, Blog b);
        Task<bool> UpdateBlogAsync(Tour t, Blog b);
        Task<bool> DeleteBlogAsync(Tour fullTour, Blog b);

        Task<TourUpdateStatus> CheckForUpdates();
        /// <summary>
        /// Returns calculated points between two coordinates on the given tour's route graph, which
        /// BuildRouteGraph constructs.
        /// </summary>
        List<CalcPt> FindShortestPath(Tour t, LatLong start, LatLong end);
        void BuildRouteGraph(Tour t);
        void ClearCache();
        void UseNetwork(bool use);
        bool NetworkIsAvailable();
    }
}
