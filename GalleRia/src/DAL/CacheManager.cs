/*
 * Gathers the app's persistent stores behind one object. Single-object stores hold positions, the
 * active tour, the user, offline tours and purchases, alongside settings, tour, image and
 * info-source caches. Every store is built over the same IPlatformIO, so they all read and write
 * through one storage layer.
 */
using GalleRia.Core;
using GalleRia.Service;
using System.IO.Compression;

namespace GalleRia.DAL
{
    //The CacheManager interacts with the IPlatformIO layer, handling the serialization and deserialization
    public class CacheManager : ICacheManager
    {
        public CachedTourManager Tours { get; set; }
        public CachedImageManager Images { get; set; }
        public SettingsManager ActiveSettings { get; set; }
        public CachedObjectManager<InfoSourceResponse> InfoSources { get; set; }
        public PersistenceManager<OfflineTours> OfflineTours { get; set; }
        public PersistenceManager<Purchased> Purchased { get; set; }
        public PersistenceManager<ActiveUser> ActiveUser { get; set; }
        public PersistenceManager<Core.Tour> ActiveTour { get; set; }
        public PersistenceManager<PositionResponse> ActivePositions { get; set; }

        /// <summary>
        /// Each PersistenceManager names its file after its type argument, so each of these five
        /// stores writes its own separate file.
        /// </summary>
        public CacheManager(IPlatformIO platformIO)
        {
            ActivePositions = new PersistenceManager<PositionResponse>(platformIO);
            ActiveTour = new PersistenceManager<Core.Tour>(platformIO);
            ActiveUser = new PersistenceManager<ActiveUser>(platformIO);
            OfflineTours = new PersistenceManager<OfflineTours>(platformIO);
            Purchased = new PersistenceManager<Purchased>(platformIO);

            ActiveSettings = new SettingsManager(platformIO);


            Tours = new CachedTourManager(platformIO);
            Images = new CachedImageManager(platformIO);

            InfoSources = new CachedObjectManager<InfoSourceResponse>(platformIO);
        }



    }

}
