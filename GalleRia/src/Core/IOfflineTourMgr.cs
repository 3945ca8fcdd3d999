/*
 * Declares offline tour handling: listing tours, downloading tiles, sizing a download, pausing or
 * cancelling it, and reporting progress and status.
 */
using System.Threading.Tasks;

using GalleRia.Service;

namespace GalleRia.Core
{
    public interface IOfflineTourMgr
    {
        Task<TourResults> Get();
        /// <summary>
        /// Caps the download by the total tile count and by the number of tiles fetched at once.
        /// </summary>
        Task<DownloadTilesResult> DownloadTiles(int maxTiles, int concurrency);
        Task<int> CalculateSizeInMB(Tour t, TourDownloadStatus status);
        void CancelDownload();
        void PauseDownload();
        bool IsAvailableOffline(Tour t);
        string TourDownloadInProgress();
        double GetPercentComplete();
        TourDownloadStatus GetStatus();
    }
}
