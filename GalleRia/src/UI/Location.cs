using System.Threading.Tasks;
using Geolocator.Plugin.Abstractions;
using GalleRia.Core;
using GalleRia.Service;

namespace GalleRia.UI
{
    /// <summary>
    /// Where the device is: the geolocator's position when it has one, else the last one saved.
    /// </summary>
    public class Location
    {
        IGeolocator _geo;
        ICacheManager _cache;

        public Location(IGeolocator geo, ICacheManager cache)
        {
            _geo = geo;
            _cache = cache;
        }

        /// <summary>
        /// A fix is saved in the settings for the next start; with none ever known this is 0,0.
        /// </summary>
        public LatLong GetLastKnownPosition()
        {
            Settings settings = _cache.ActiveSettings.Get();
            Task<Geolocator.Plugin.Abstractions.Position> fix = _geo?.GetPositionAsync(0);
            if (fix != null && fix.Status == TaskStatus.RanToCompletion && fix.Result != null)
            {
                settings.lastKnownPosition = new Core.Position { Latitude = fix.Result.Latitude, Longitude = fix.Result.Longitude };
                _cache.ActiveSettings.Save(settings);
            }
            if (settings.lastKnownPosition == null)
                return new LatLong(0, 0);
            return new LatLong(settings.lastKnownPosition.Latitude, settings.lastKnownPosition.Longitude);
        }
    }
}
