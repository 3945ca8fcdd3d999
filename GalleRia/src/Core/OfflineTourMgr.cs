/*
 * Prepares and runs offline tile downloads for a tour, and lists the tours already stored offline.
 * A caller first sizes the tour with CalculateSizeInMB, which builds a TourDownload state from the
 * GalleRia zip list or, when that list totals zero bytes, from an OpenCycleMap tile list. The
 * caller then calls DownloadTiles again while More comes back true. PauseDownload and
 * CancelDownload change the same cached state, and the download loops check it between rounds or
 * zip entries. When the completed count reaches the total, the tour is recorded offline and marked
 * as a favorite, and Get later loads those tours with network use switched off.
 */
using System;
using GalleRia.Service;
using System.Net.Http;
using System.Threading.Tasks;

using System.Linq;

using System.Collections.Generic;
using System.IO.Compression;
using System.IO;

namespace GalleRia.Core
{
    /// <summary>
    /// Downloads a tour's tiles for offline use, either as zip batches from GalleRia or as single
    /// OpenCycleMap images. Progress lives in ActiveUser.TourDownload, and all changes to it go
    /// through _locker.
    /// </summary>
    public class OfflineTourMgr : IOfflineTourMgr
    {
        /// <summary>
        /// Supplies the zip lists, zip bytes, the reachability check and the logger.
        /// </summary>
        private IClientAsync _client;
        private readonly ICacheManager _cache;
        private readonly ITourMgr _tourMgr;
        private readonly ITileMgr _tileMgr;
        private readonly IFavoriteMgr _favMgr;
        private readonly ILog _logger;
        /// <summary>
        /// Guards each read, change and save of ActiveUser.TourDownload made by this instance;
        /// readers that skip it, such as TourDownloadInProgress, see whatever state is current.
        /// </summary>
        private object _locker;

        public OfflineTourMgr(IClientAsync client, ICacheManager cache, ITourMgr tourMgr, ITileMgr tileMgr, IFavoriteMgr favMgr)
        {
            _cache = cache;
            _client = client;
            _tourMgr = tourMgr;
            _tileMgr = tileMgr;
            _favMgr = favMgr;
            _logger = client.GetLogger();
            _locker = new object();
        }


        public bool IsAvailableOffline(Tour t)
        {
            return IsAvailableOffline(t.TourID);
        }

        /// <summary>
        /// Returns the active download's name, or an empty string when no download state exists.
        /// </summary>
        public string TourDownloadInProgress()
        {
            if (_cache.ActiveUser.Get().TourDownload == null)
                return "";

            return _cache.ActiveUser.Get().TourDownload.Name;
        }

        /// <summary>
        /// Linear scan of the cached offline tour records by ID.
        /// </summary>
        private bool IsAvailableOffline(int TourID)
        {
            var tours = _cache.OfflineTours.Get().Tours;

            foreach (var t in tours)
            {
                if (t.ID == TourID)
                {
                    return true;
                }
            }

            return false;
        }

        public async Task<int> CalculateSizeInMB(Tour t, TourDownloadStatus status)
        {
            int size = 0;
            // Paused only re-sizes the existing state. Any other status rebuilds the state from
            // scratch, so a call here restarts progress at zero.
            if (status == TourDownloadStatus.Paused)
            {
                var state = _cache.ActiveUser.Get().TourDownload;
                if (state == null) return 0;

                if (state.TileSource == TourDownloadTileSource.GalleRia)
                {
                    // Fetches the zip list again and sums every zip, not only the ones still to
                    // download.
                    List<TourTileZip> uriList = await _client.GetOfflineTilesList(t.TourID);
                    foreach (var u in uriList)
                    {
                        size += u.Length;
                    }
                    // Integer division truncates, so 2,500,000 bytes gives 2 MB and anything under
                    // 1,000,000 gives 0.
                    size /= 1000000;
                }
                else
                {
                    // Example: 120 tiles times 20,000 bytes is 2,400,000, which truncates to 2 MB.
                    size = (state.UriArray.Length * 20000)/1000000; // cycle maps are 10-40K per file
                }
               
            } else
            {
                // Checked before either tile list is requested.
                await _client.EnsureAPIReachable();

                // given a route calculate the size of the image cache needed, based on a bounding box and PixelsPerDegree
                var total = await InitDownloadFromGalleRia(t);
                size = total / 1000000;
                // Only if the GalleRia list is empty does the size fall back to an OpenCycleMap
                // tile list.
                if (total == 0) // nothing returned? default to OCM 
                {
                    var fpTour = await _tourMgr.GetTour(t.TourID, true);
                    InitDownloadFromOCM(fpTour);
                    // Reports 0 MB when no download state exists after the fallback.
                    size = (_cache.ActiveUser.Get().TourDownload != null) ? (_cache.ActiveUser.Get().TourDownload.UriArray.Length * 20000) / 1000000 : 0; // cycle maps are 10-40K per file
                }
            }

            return size;
        }

        /// <summary>
        /// Builds the tile URL list from the tour and the configured distance from the track. Any
        /// existing state is marked Idle first. A non-empty list then replaces it with fresh
        /// OpenCycleMap state, whose Status is left at the enum default. Returns whether that
        /// happened.
        /// </summary>
        bool InitDownloadFromOCM(Tour t)
        {
            var tc = new OfflineTourCalc(_tileMgr);
            var uriList = tc.GetList(t, _cache.ActiveSettings.Get().OfflineTourDistanceFromTrack);

            SaveState(u =>
                      {
                          u.TourDownload.Status = TourDownloadStatus.Idle;
                      });
            if (uriList.Count == 0) return false;
            InitState(u =>
                      {
                          u.TourDownload.TileSource = TourDownloadTileSource.OpenCycleMap;
                          u.TourDownload.TourID = t.TourID;
                          u.TourDownload.Name = t.Name;
                          u.TourDownload.UriArray = new string[uriList.Count];
                          uriList.CopyTo(u.TourDownload.UriArray);
                          u.TourDownload.FilesCompleted = 0;
                          u.TourDownload.TotalFiles = uriList.Count;
                      });
            return true;
        }

        /// <summary>
        /// Sums the zip lengths in bytes. Only a positive sum replaces the state with GalleRia
        /// state, whose UriArray holds the zip URLs in list order. The byte total is returned, so a
        /// zero tells CalculateSizeInMB to fall back.
        /// </summary>
        public async Task<int> InitDownloadFromGalleRia(Tour t)
        {
            var uriList = await _client.GetOfflineTilesList(t.TourID);

            var total = 0;
            foreach (var u in uriList)
            {
                total += u.Length;
            }

            if (total > 0)
            {
                InitState(u =>
                {
                    u.TourDownload.TileSource = TourDownloadTileSource.GalleRia;
                    u.TourDownload.TourID = t.TourID;
                    u.TourDownload.Name = t.Name;
                    u.TourDownload.UriArray = new string[uriList.Count];
                    var i = 0;
                    foreach (var uri in uriList)
                    {
                        u.TourDownload.UriArray[i++] = uri.Url; 
                    }
                    u.TourDownload.FilesCompleted = 0;
                    u.TourDownload.TotalFiles = uriList.Count;
                });
            }

            return total;
        }

        /// <summary>
        /// Returns a fraction from 0 to 1, not a percentage: 30 of 120 files gives 0.25. The double
        /// divisor avoids integer division, and a zero total returns 0 instead of dividing.
        /// </summary>
        public double GetPercentComplete()
        {
            lock (_locker)
            {
                var user = _cache.ActiveUser.Get();
                if (user.TourDownload == null || user.TourDownload.TotalFiles == 0)
                {
                    return 0;
                }

                double total = user.TourDownload.TotalFiles;
                return user.TourDownload.FilesCompleted / total;
            }
        }

        /// <summary>
        /// Does nothing when no download exists. A running DownloadTiles sees the null state at its
        /// next check and stops.
        /// </summary>
        public void CancelDownload()
        {
            SaveState(u =>
                      {
                          u.TourDownload = null;
                      });
        }

        /// <summary>
        /// DownloadTiles stops at its next status check. Its opening call sets Downloading again,
        /// which is how a paused download resumes.
        /// </summary>
        public void PauseDownload()
        {
            SaveState(u =>
                      {
                          u.TourDownload.Status = TourDownloadStatus.Paused;
                      });
        }

        /// <summary>
        /// Reports Idle whenever no download state exists.
        /// </summary>
        public TourDownloadStatus GetStatus()
        {
            lock (_locker)
            {
                var user = _cache.ActiveUser.Get();
                return user.TourDownload == null ? TourDownloadStatus.Idle : user.TourDownload.Status;
            }
        }

        /// <summary>
        /// Runs one batch of work and sets More when the caller should call again. For
        /// OpenCycleMap, maxTiles limits the tiles fetched and concurrency sets the tiles per
        /// round; GalleRia handles one zip per call.
        /// </summary>
        public async Task<DownloadTilesResult> DownloadTiles(int maxTiles, int concurrency)
        {
            // More stays false on every early return and is set true only at the end.
            var res = new DownloadTilesResult { More = false, Speed = 0 };

            var downloadedTiles = 0;
            await _client.EnsureAPIReachable();

            // Marks the state Downloading before the loops, which run only while that status
            // holds; with no state this is a no-op and the check below returns.
            SaveState(u => u.TourDownload.Status = TourDownloadStatus.Downloading);

            TourDownloadTileSource tds;
            lock (_locker)
            {
                var user = _cache.ActiveUser.Get();
                if (user.TourDownload == null)
                {
                    return res;
                }
                // The source is read once under the lock, and only that branch runs for this call.
                tds = user.TourDownload.TileSource;
            }



            var continueFromOpenCycleMap = true;
            if (tds == TourDownloadTileSource.OpenCycleMap)
            {
                // Rounds continue while files remain, the status stays Downloading and fewer than
                // maxTiles have been queued. With maxTiles 10 and concurrency 4 the rounds queue
                // 4, 4 and 4, so up to concurrency minus one extra tiles can be fetched.
                while (continueFromOpenCycleMap && GetStatus() == TourDownloadStatus.Downloading && downloadedTiles < maxTiles)
                {
                    var all = new List<Task<Boolean>>();
                    var queued = 0;

                    // Queues the tiles that follow FilesCompleted: with 40 done and concurrency 4,
                    // UriArray indexes 40 to 43.
                    while (queued < concurrency)
                    {
                        lock (_locker)
                        {
                            var user = _cache.ActiveUser.Get();
                            if (user.TourDownload != null)
                            {
                                if (user.TourDownload.FilesCompleted + queued >= user.TourDownload.TotalFiles)
                                {
                                    // Leaves the queuing loop before queued is incremented, so the
                                    // last round counts only the tiles that exist.
                                    break;
                                }
                                all.Add(_tileMgr.Add2Cache(user.TourDownload.UriArray[user.TourDownload.FilesCompleted + queued]));
                            }
                        }

                        queued++;
                    }

                    // Blocks this thread for up to one second while the round's tile tasks run.
                    Task.WaitAll(all.ToArray(), new TimeSpan(0, 0, 1));

                    // Adds the round to FilesCompleted and decides whether tiles remain. With 118
                    // of 120 done and concurrency 4, two tiles are queued, the count reaches 120
                    // and the loop ends.
                    SaveState(u =>
                              {
                                  u.TourDownload.FilesCompleted += queued;
                                  _cache.ActiveUser.Save(u);
                                  continueFromOpenCycleMap = u.TourDownload.FilesCompleted < u.TourDownload.TotalFiles;
                              });

                    downloadedTiles += queued;
                }
            }

            if (tds == TourDownloadTileSource.GalleRia)
            {
                string zipUri;

                lock (_locker)
                {
                    var user = _cache.ActiveUser.Get();
                    if (user.TourDownload != null)
                    {
                        // The next zip to fetch is the one at index FilesCompleted.
                        zipUri = user.TourDownload.UriArray[user.TourDownload.FilesCompleted];
                    }
                    else
                    {
                        return res;
                    }
                }
                var startTime = DateTime.Now;
                var zipBits = await _client.Download(zipUri);
                var elapsedSec = (DateTime.Now - startTime).TotalSeconds;
                // Bytes per second for this zip; 0 when it came within the clock's resolution.
                res.Speed = elapsedSec > 0 ? zipBits.Length / elapsedSec : 0;


                // The whole zip is held in memory and read entry by entry.
                using (var zipStream = new MemoryStream(zipBits))
                {
                    using (var archive = new ZipArchive(zipStream))
                    {
                        foreach (ZipArchiveEntry entry in archive.Entries)
                        {
                            lock (_locker)
                            {
                                var user = _cache.ActiveUser.Get();
                                // Returning here leaves FilesCompleted unchanged, so a resumed
                                // download fetches this zip again from the start.
                                if (user.TourDownload == null || user.TourDownload.Status == TourDownloadStatus.Paused)
                                {
                                    return res;
                                }
                            }

                            // The buffer is sized to the entry's uncompressed length.
                            // Convert.ToInt32 throws for lengths above int.MaxValue.
                            var b = new Byte[entry.Length];
                            using (var fs = entry.Open())
                            {
                                await fs.ReadExactlyAsync(b, 0, Convert.ToInt32(entry.Length));
                                // Each tile is cached under its entry name inside the zip.
                                _tileMgr.Add2Cache(entry.Name, b);
                                _logger.Info(String.Format("saved image {0}", entry.Name));
                            }
                        }
                        SaveState(u =>
                                  {
                                      // In GalleRia mode FilesCompleted counts zips, not tiles.
                                      u.TourDownload.FilesCompleted += 1;
                                  });

                        // A pause that lands after the zip is done ends the call with More still
                        // false.
                        if (GetStatus() == TourDownloadStatus.Paused)
                        {
                            return res;
                        }
                    }
                }
            }

            // Shared completion step for both sources, run after either branch.
            var user2 = _cache.ActiveUser.Get();
            if (user2.TourDownload != null && user2.TourDownload.FilesCompleted >= user2.TourDownload.TotalFiles)
            {
                // A tour already recorded offline only has its download state cleared.
                if (IsAvailableOffline(user2.TourDownload.TourID))
                {
                    SaveState(u => { u.TourDownload = null; });
                    return res;
                }

                var offlineTours = _cache.OfflineTours.Get();

                // Records the tour as offline with the current time, saves the list and marks the
                // tour a favorite.
                offlineTours.Tours.Add(new OfflineTour
                                       {
                                           ID = user2.TourDownload.TourID,
                                           DownloadedOn = DateTime.Now
                                       });
                _cache.OfflineTours.Save(offlineTours);
                await _favMgr.SetFavoriteAsync(user2.TourDownload.TourID, true);

                SaveState(u => { u.TourDownload = null; });
                _tourMgr.GetTour(user2.TourDownload.TourID, true);
                return res;
            }

            // Reached when the state is missing or still has files left.
            res.More = true;
            return res;
        }

        /// <summary>
        /// Applies the change and saves only when a download exists, so updates with no active
        /// download are silent no-ops.
        /// </summary>
        private void SaveState(Action<ActiveUser> action)
        {
            lock (_locker)
            {
                var user = _cache.ActiveUser.Get();
                if (user.TourDownload != null)
                {
                    action(user);
                    _cache.ActiveUser.Save(user);
                }
            }
        }

        /// <summary>
        /// Always discards any current download state and its progress before applying the new
        /// values.
        /// </summary>
        private void InitState(Action<ActiveUser> action)
        {
            lock (_locker)
            {
                var user = _cache.ActiveUser.Get();
                user.TourDownload = new TourDownload();
                action(user);
                _cache.ActiveUser.Save(user);
            }
        }

       /// <summary>
       /// Builds a single page from every offline tour that loads from the cache.
       /// </summary>
       public async Task<TourResults> Get()
        {
            var res = new TourResults { Results = new List<Tour>() };
            // The current network setting is saved here and restored in finally, even when loading
            // fails.
            var networkState = _tourMgr.NetworkIsAvailable();
            try
            {
                var list = _cache.OfflineTours.Get();
                await Task.Run(async () =>
                               {
                                   // Forces GetTour to work without the network while the offline
                                   // tours load.
                                   _tourMgr.UseNetwork(false);
                                   foreach (var t in list.Tours)
                                   {
                                       var tour = await _tourMgr.GetTour(t.ID, false);
                                       // Tours that fail to load are left out, so TotalCount can
                                       // be less than the number of offline records.
                                       if (tour != null)
                                       {
                                           res.Results.Add(tour);
                                       }
                                   }
                                   res.TotalCount = res.Results.Count;
                                   res.PageNum = 1;
                                   res.PageSize = res.TotalCount;
                               });

            } catch (Exception e)
            {
                 // Errors are logged, and whatever tours were gathered before the failure are
                 // still returned.
                 _logger.Error(String.Format("GetTours failed:{0}", e.Message));
            }
            finally
            {
                _tourMgr.UseNetwork(networkState);
            }
            return res;
        }
    }

    /// <summary>
    /// The result of one DownloadTiles call. Speed is filled only on the GalleRia path.
    /// </summary>
    public class DownloadTilesResult
    {
        public Boolean More;
        public Double Speed; // bps
    }
}
