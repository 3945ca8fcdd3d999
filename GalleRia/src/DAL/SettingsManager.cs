/*
 * Maps the Settings object to and from individual platform settings keyed by SettingKey member
 * names. Get builds a fresh Settings on every call and reads most keys with a default for when
 * they are absent. Save writes the fields back under the same keys, storing the last known
 * position as one comma-joined text value.
 */
using System;
using System.Globalization;
using System.Linq;
using GalleRia.Core;

namespace GalleRia.DAL
{
    public class SettingsManager
    {
        readonly IPlatformIO _platformIO;

        public SettingsManager(IPlatformIO platformIO) 
        {
            _platformIO = platformIO;
        }

        public Settings Get()
        {
            Settings s = new Settings();

            //To Upgrade from version to version, just compare these to the saved version, and modify as needed
            s.version = _platformIO.GetSettingString(SettingKey.version.ToString());
            
            // failedStartupAttempts reads as 0 when the key has never been written.
            s.failedStartupAttempts = _platformIO.GetSettingInt(SettingKey.failedStartupAttempts.ToString(), 0);
            // The default passed is the value a new Settings already holds, so an interval that
            // was never saved keeps the Settings default; the field is stored under the
            // trackingInterval key.
            s.trackingIntervalSeconds = _platformIO.GetSettingInt(SettingKey.trackingInterval.ToString(), s.trackingIntervalSeconds);
            s.moveMapWithMe = _platformIO.GetSettingBool(SettingKey.moveMapWithMe.ToString(), false);

            // Int32.MaxValue as the default matches no case, so a missing value and any unknown
            // stored number both fall through to Google.
            int i = _platformIO.GetSettingInt(SettingKey.tileProvider.ToString(), Int32.MaxValue);
            switch (i)
            {
                case (int)TileProvider.OpenCycleMap:
                    s.tileProvider = TileProvider.OpenCycleMap;
                    break;
                case (int)TileProvider.OpenCycleMapTranport:
                    s.tileProvider = TileProvider.OpenCycleMapTranport;
                    break;
                default:
                    s.tileProvider = TileProvider.Google;
                    break;
            }

            s.debug = _platformIO.GetSettingBool(SettingKey.debug.ToString(), false);
            s.showAdventureRoutesOnMap = _platformIO.GetSettingBool(SettingKey.showAdventureRoutesOnMap.ToString(), false);
            s.showEventRoutesOnMap = _platformIO.GetSettingBool(SettingKey.showEventRoutesOnMap.ToString(), false);
            s.showPersonalRoutesOnMap = _platformIO.GetSettingBool(SettingKey.showPersonalRoutesOnMap.ToString(), false);
            s.showLocalRoutesOnMap = _platformIO.GetSettingBool(SettingKey.showLocalRoutesOnMap.ToString(), false);
            // Ads default to on and every other flag defaults to off when its key is absent.
            s.showAds = _platformIO.GetSettingBool(SettingKey.showAds.ToString(), true);
            s.acceptedTermsAndConditions = _platformIO.GetSettingBool(SettingKey.acceptedTermsAndConditions.ToString(), false);

            string last = _platformIO.GetSettingString(SettingKey.lastKnownLocation.ToString());
            if (!string.IsNullOrEmpty(last))
            {
                // For a stored "47.5,-122.25" the split gives two parts, each parsed with the
                // invariant culture; any other part count or an unparsable number leaves
                // lastKnownPosition as the new Settings had it.
                string[] ss = last.Split(new char[] { ',' });
                double lat, lng;
                if (ss.Length == 2 && double.TryParse(ss[0], NumberStyles.Float, CultureInfo.InvariantCulture, out lat) && double.TryParse(ss[1], NumberStyles.Float, CultureInfo.InvariantCulture, out lng))
                {
                    s.lastKnownPosition = new Position { Latitude = lat, Longitude=lng };
                }
            }

            return s;
        }


        public void Save(Settings s)
        {
            // Keys are written under the same names Get reads, and tileProvider is stored as its
            // enum number, which Get's switch turns back into a member.
            _platformIO.PutSetting(SettingKey.failedStartupAttempts.ToString(), s.failedStartupAttempts);
            _platformIO.PutSetting(SettingKey.trackingInterval.ToString(), s.trackingIntervalSeconds);
            _platformIO.PutSetting(SettingKey.moveMapWithMe.ToString(), s.moveMapWithMe);
            _platformIO.PutSetting(SettingKey.tileProvider.ToString(), (int)s.tileProvider);
            _platformIO.PutSetting(SettingKey.debug.ToString(), s.debug);
            _platformIO.PutSetting(SettingKey.showAdventureRoutesOnMap.ToString(), s.showAdventureRoutesOnMap);
            _platformIO.PutSetting(SettingKey.showEventRoutesOnMap.ToString(), s.showEventRoutesOnMap);
            _platformIO.PutSetting(SettingKey.showPersonalRoutesOnMap.ToString(), s.showPersonalRoutesOnMap);
            _platformIO.PutSetting(SettingKey.showLocalRoutesOnMap.ToString(), s.showLocalRoutesOnMap);
            _platformIO.PutSetting(SettingKey.showAds.ToString(), s.showAds);
            _platformIO.PutSetting(SettingKey.acceptedTermsAndConditions.ToString(), s.acceptedTermsAndConditions);

            _platformIO.PutSetting(SettingKey.version.ToString(), s.version);

            // A null position writes nothing, so the previously stored location stays in place and
            // Get returns it again.
            if (s.lastKnownPosition != null)
            {
                // The R format round-trips, so reading back gives the same position.
                _platformIO.PutSetting(SettingKey.lastKnownLocation.ToString(), string.Format(CultureInfo.InvariantCulture, "{0:R},{1:R}", s.lastKnownPosition.Latitude, s.lastKnownPosition.Longitude));
            }
        }
    }
}
