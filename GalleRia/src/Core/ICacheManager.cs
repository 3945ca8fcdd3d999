/*
 * Groups the app's stores behind one object: typed persistence managers for positions, the active
 * tour, the user and offline tours, plus cached managers for info sources, tours, images and
 * settings. Every store has a setter, so each one can be replaced.
 */
using GalleRia.DAL;
using GalleRia.Service;

namespace GalleRia.Core
{
    public interface ICacheManager
    {
        PersistenceManager<PositionResponse> ActivePositions { get; set; }
        PersistenceManager<Tour> ActiveTour { get; set; }
        PersistenceManager<ActiveUser> ActiveUser { get; set; }
        PersistenceManager<OfflineTours> OfflineTours { get; set; }
        CachedObjectManager<InfoSourceResponse> InfoSources { get; set; }
        CachedTourManager Tours { get; set; }
        CachedImageManager Images { get; set; }
        SettingsManager ActiveSettings { get; set; }
    }
}
