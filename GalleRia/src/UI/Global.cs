using System;
using System.Threading.Tasks;
using Geolocator.Plugin.Abstractions;
using GalleRia.Core;
using GalleRia.DAL;
using GalleRia.Service.V1;

namespace GalleRia.UI
{
    /// <summary>
    /// App-wide state, set up once by Init when the app starts.
    /// </summary>
    public static class Global
    {
        public static string ServiceURL;
        public static string WebURL;

        public static CacheManager Cache;
        public static ILog Logger;
        public static Keys Keys;
        public static FeatureList Features;
        public static LayerMgr Layers;
        public static Location Location;
        /// <summary>
        /// Of the type the app gave OverrideFactory.SetTourMgr.
        /// </summary>
        public static ITourMgr TourMgr;
        /// <summary>
        /// The app's view-model types; the screens make their view models through it.
        /// </summary>
        public static OverrideFactory VMOverrides;

        static ClientAsync _client;

        /// <summary>
        /// Every caller gets the one client Init made; usesXam is kept for the callers that name it.
        /// </summary>
        public static IClientAsync GetClient(bool usesXam)
        {
            return _client;
        }

        /// <summary>
        /// Returns the upgrade message the service holds for this package, or an empty one when
        /// offline or on failure.
        /// </summary>
        public static UpgradeMessage Init(CacheManager cache, IPlatformIO io, IGeolocator geo, ILog log, AppConfig config)
        {
            Cache = cache;
            Logger = log;
            Keys = config.Keys;
            Styles.Definition = config.Styles;
            VMOverrides = config.VMOverrides;

            FeatureMgr featureMgr = new FeatureMgr(config.Features);
            featureMgr.LoadStrings();
            Features = featureMgr.Map;
            Layers = new LayerMgr(cache);
            Location = new Location(geo, cache);

            // A host setting, when set, replaces the host named in code.
            ServiceURL = HostSetting(io, SettingKey.serviceURL, ServiceURL);
            WebURL = HostSetting(io, SettingKey.webURL, WebURL);
            SearchMgr.Host = HostSetting(io, SettingKey.searchURL, SearchMgr.Host);
            TileMgr.Host = HostSetting(io, SettingKey.tileURL, TileMgr.Host);

            _client = new ClientAsync(ServiceURL, io.NetworkIsAvailable(), log, cache);
            _client.SetAspxAuthTicket(cache.ActiveUser.Get(true).aspxAuthTicket);
            TourMgr = config.VMOverrides.CreateTourMgr(_client, cache);

            // First start of this version: the app's choice of routes on the map becomes the settings.
            Settings settings = cache.ActiveSettings.Get();
            if (settings.version != config.Package.ToString())
            {
                settings.version = config.Package.ToString();
                settings.showAdventureRoutesOnMap = config.showAdventureRoutesOnMap;
                settings.showEventRoutesOnMap = config.showEventRoutesOnMap;
                settings.showLocalRoutesOnMap = config.showLocalRoutesOnMap;
                settings.showPersonalRoutesOnMap = config.showPersonalRoutesOnMap;
                cache.ActiveSettings.Save(settings);
            }

            try
            {
                if (!_client.UsingNetwork())
                    return new UpgradeMessage();
                // The admin setting UpgradeMessage_<app> holds the message as JSON, where <app> is the
                // last part of the package name (example.tourplatform.evvelix gives evvelix).
                string app = config.Package.Name.Substring(config.Package.Name.LastIndexOf('.') + 1);
                string setting = Task.Run(() => _client.GetSetting("UpgradeMessage_" + app)).Result;
                return (UpgradeMessage)Serialization.StringToObject(setting ?? "", typeof(UpgradeMessage)) ?? new UpgradeMessage();
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("Global.Init: no upgrade message: {0}", ex.Message));
                return new UpgradeMessage();
            }
        }

        static string HostSetting(IPlatformIO io, SettingKey key, string host)
        {
            string setting = io.GetSettingString(key.ToString());
            return string.IsNullOrEmpty(setting) ? host : setting;
        }
    }
}
