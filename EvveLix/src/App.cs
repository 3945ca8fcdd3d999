/*
 * Builds the application at startup. The constructor collects feature definitions and registers
 * view-model overrides that swap library screens for this app's subclasses. It packs these with
 * the keys, styles, package and disabled route-layer flags into a config. GlobalInit sets base
 * URLs and hands platform services and that config to Global.Init, whose upgrade message is later
 * shown on the root page. An account manager then logs in with decrypted credentials, and the
 * platform-specific main page is created.
 */
using System;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using XLabs.Ioc;
using GalleRia.Core;
using GalleRia.UI;
using GalleRia.DAL;
using GalleRia.Service;
using EvdeNor;
using Geolocator.Plugin;
using Geolocator.Plugin.Abstractions;

namespace EvveLix
{
	public class App : Application
	{
		internal readonly MethodInfo GetDependency;

		public App (PackageDef package, Keys keys)
		{
			// Single throws unless DependencyService exposes exactly one runtime method named Get.
			GetDependency = typeof(DependencyService).GetRuntimeMethods().Single(method => method.Name.Equals("Get"));

			var features = EvdeNor.App.SetupFeatures("Welcome to EvveLix's Southern Tier, powered by GalleRia");

			OverrideFactory vmFactory = new OverrideFactory();
			vmFactory.Add (OverrideName.TourList, typeof(TourListViewModel));
			vmFactory.Add (OverrideName.AboutMenu, typeof(AboutContentViewModel));
			vmFactory.Add (OverrideName.TourMenu, typeof(EvdeNor.TourMenuViewModel));
			vmFactory.Add (OverrideName.GeoMap, typeof(EvdeNor.MapViewModelQuery));
			vmFactory.Add (OverrideName.Search, typeof(EvdeNor.SearchQueryViewModel));
			vmFactory.Add (OverrideName.MapLegend, typeof(EvdeNor.MapLegendViewModel));
			vmFactory.SetTourMgr (typeof(EvdeNor.TourMgr));

			var config = new AppConfig {
				Features = features,
				VMOverrides = vmFactory,
				Keys = keys,
				Styles = new StyleDefinition(),
				Package = package,
				showAdventureRoutesOnMap = false,
				showLocalRoutesOnMap = false,
				showPersonalRoutesOnMap = false,
				showEventRoutesOnMap = false,
			};
			// The account login and page setup below run only after this initialization returns.
			var upgradeMessage = GlobalInit (config);

			AccountMgr mgr = new AccountMgr(Global.GetClient(usesXam: true), Global.Cache, Resolver.Resolve<IPlatformApps>());
			IPlatformIO io = Resolver.Resolve<IPlatformIO> ();
			// Credentials are kept encrypted in the keys and decrypted with the shared passphrase
			// before login.
			mgr.LogInIfNeeded(io.Decrypt(config.Keys.u, config.Keys.passphrase),io.Decrypt(config.Keys.p, config.Keys.passphrase));
			// iOS shows the root page directly while Android wraps it in a navigation page; the
			// upgrade text appears only if flagged for that platform and non-empty.
			Device.OnPlatform (
				() => MainPage = new RootPage(upgradeMessage.iOS && !String.IsNullOrEmpty(upgradeMessage.Message) ? upgradeMessage.Message : ""),
				() => MainPage = new NavigationPage(new RootPage(upgradeMessage.Android && !String.IsNullOrEmpty(upgradeMessage.Message) ? upgradeMessage.Message : ""))
			);
		}

		public UpgradeMessage GlobalInit(AppConfig config)
		{
			var io = Resolver.Resolve<IPlatformIO>();
			var log = Resolver.Resolve<ILog>();
			var cache = new CacheManager(io);
			var geo = CrossGeolocator.Current;

			Global.ServiceURL = "https://api.tourplatform.example/";
			Global.WebURL = "https://www.tourplatform.example/";

			return Global.Init(cache, io, geo, log, config);
		}
	}
}
