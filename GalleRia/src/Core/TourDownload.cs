/*
 * State of one tour tile download, stored in ActiveUser and updated by OfflineTourMgr. UriArray
 * lists the files in download order and is indexed by FilesCompleted.
 */
using GalleRia.Service;
using System.Xml.Serialization;




namespace GalleRia.Core
{
    public class TourDownload
    {
        public string[] UriArray;
        public int TourID;
        public string Name;
        public int Distance;
        /// <summary>
        /// Counts tiles for OpenCycleMap and zips for GalleRia.
        /// </summary>
        public int FilesCompleted;
        public int TotalFiles;
        public TourDownloadTileSource TileSource;
        public TourDownloadStatus Status;

        public TourDownload()
        {
        }
    }
}
