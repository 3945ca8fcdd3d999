/*
 * Android entry activity that sets up a service container, initializes Xamarin.Forms and its
 * plugins, and starts the shared EvveLix app with package and key details read from string
 * resources. Billing has two paths. Purchase results from Google Play arrive in OnActivityResult,
 * where they are verified and announced through MessagingCenter. A broadcast receiver, live only
 * between OnResume and OnPause, reloads purchased items whenever Play reports that purchases
 * changed.
 */
using System;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.Net;
using Android.Content.PM;
using Android.Content.Res;
using System.Linq;
using Xamarin.Forms;
using Xamarin.InAppBilling;
using XLabs.Forms;
using XLabs.Ioc;
using XLabs.Platform.Device;
using XLabs.Platform.Mvvm;
using GalleRia.Android;
using EvveLix;


namespace EvbeRix
{
    /// <summary>
    /// Because orientation and screen-size changes are listed here, rotating the device calls
    /// OnConfigurationChanged instead of recreating the activity and rerunning OnCreate.
    /// </summary>
    [Activity(Label = "EvveLix Southern Tier", MainLauncher = false, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize )]
    public class MainActivity : XFormsApplicationDroid
    {
        /// <summary>
        /// A new instance is created on every OnResume and unregistered in OnPause.
        /// </summary>
        private InAppBillingReceiver _inAppBillingReceiver;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate (savedInstanceState);

            HockeyApp.Android.CrashManager.Register (this, "YOUR_HOCKEYAPP_APP_ID");

            // Resolver is static, so it can already be set when the activity is recreated in the
            // same process; then the existing container is reused and only its app context is
            // pointed at this new activity.
            if (!XLabs.Ioc.Resolver.IsSet)
            {
                SetIoc();
            }
            else
            {
                // The `as` cast gives null when the registered app is not of this generic type,
                // and in that case the context is left unchanged.
                XLabs.Platform.Mvvm.IXFormsApp<XLabs.Forms.XFormsApplicationDroid> app = XLabs.Ioc.Resolver.Resolve<XLabs.Platform.Mvvm.IXFormsApp>() as XLabs.Platform.Mvvm.IXFormsApp<XLabs.Forms.XFormsApplicationDroid>;
                if (app != null) {
                    app.AppContext = this;
                }
                
            }

            // Forms and its plugins are initialized before LoadApplication below, which builds the
            // Forms app.
            Xamarin.Forms.Forms.Init (this, savedInstanceState);
            Xamarin.FormsMaps.Init (this, savedInstanceState);
            Refractored.Xam.Forms.Vibrate.Droid.Vibrate.Init ();
            Acr.UserDialogs.UserDialogs.Init (this);

            // Name comes from the package resource, MajorVersion from the installed VersionName
            // and MinorVersion from VersionCode; for example, versionName "2.1" with versionCode
            // 14 gives "2.1" and "14".
            GalleRia.Core.PackageDef def = new GalleRia.Core.PackageDef(){
                Name = Resources.GetString(Resource.String.package),
                MajorVersion = PackageManager.GetPackageInfo(Resources.GetString(Resource.String.package),0).VersionName.ToString(),
                MinorVersion = PackageManager.GetPackageInfo(Resources.GetString(Resource.String.package),0).VersionCode.ToString(),
                Prefix = Resources.GetString(Resource.String.packageprefix)
            };
            GalleRia.Core.Keys keys = new GalleRia.Core.Keys()
            {
                AppStoreID = Resources.GetString(Resource.String.package),
                GooglePlayStoreLicenseKey = Resources.GetString(Resource.String.googleplaystorelicensekey),
                OpenCycleMapLicenseKey = Resources.GetString(Resource.String.opencyclemaplicensekey),
                u = "U8/Z0duo4tOLDBwVLwp2I0akgZRqd/meXfGHQSvy9Pc=", p = "amLh365NLP7/aUCGeXNkKw=="
            };

            // Runs after the resolver is set and Forms is initialized, so the app is built with
            // the services registered above.
            LoadApplication(new EvveLix.App(def, keys));

            //load purchased items
            InitPurchaseManager( Resources.GetString(Resource.String.googleplaystorelicensekey));

            //init client cache
            UrlImageViewHelper.BitmapHelper.Init(GalleRia.UI.Global.Cache, GalleRia.UI.Global.Logger);
        }

        /// <summary>
        /// Only forwards to the base class; together with ConfigurationChanges, this keeps the
        /// current activity alive across rotation.
        /// </summary>
        public override void OnConfigurationChanged(Configuration newConfig) {             base.OnConfigurationChanged (newConfig);        }

        /// <summary>
        /// This is only called when this library is not built with an IOC.
        /// It shows how resolutions are made platform dependency
        /// </summary>
        private void SetIoc()
        {
            // Each registration binds a GalleRia.Core or GalleRia.UI interface to an Android or
            // EvbeRix implementation.
            var container = new XLabs.Ioc.SimpleContainer();

            XFormsAppDroid app = new XFormsAppDroid();
            app.Init(this, true);

            container.Register<GalleRia.Core.IPlatformApps>(new EvbeRix.PlatformApps());
            container.Register<GalleRia.Core.IPlatformMap>(new EvbeRix.PlatformMap());
            container.Register<GalleRia.Core.IPlatformIO>(new GalleRia.Android.PlatformIO());
            container.Register<GalleRia.Core.ILog>(new GalleRia.Android.Log());
            container.Register<GalleRia.Core.IPlatformScheduler>(new GalleRia.Android.PlatformScheduler());
            container.Register<GalleRia.Core.IPlatformMedia>(new GalleRia.Android.PlatformMedia());
            // IDevice resolves to the current device, and IDisplay is resolved through IDevice on
            // each request.
            container.Register<IDevice>(t => AndroidDevice.CurrentDevice).Register<IDisplay>(t => t.Resolve<IDevice>().Display);
            container.Register<GalleRia.UI.IPolicyLinks>(new EvdeNor.PolicyLinks());
            // After this, Resolver.IsSet is true, so a later OnCreate takes the else branch.
            Resolver.SetResolver(container.GetResolver());
        }

        protected override void OnResume ()
        {
            base.OnResume ();

            // The license key is passed so that the receiver can reload purchases on its own.
            this._inAppBillingReceiver = new InAppBillingReceiver (Resources.GetString(Resource.String.googleplaystorelicensekey));

            // Listens for Play's purchases-updated broadcast only while the activity is in the
            // foreground.
            this.RegisterReceiver (this._inAppBillingReceiver, new IntentFilter ("com.android.vending.billing.PURCHASES_UPDATED"));
        }

        protected override void OnPause ()
        {
            // Pairs with the registration made in OnResume.
            this.UnregisterReceiver (this._inAppBillingReceiver);
            base.OnPause ();
        }

        private void InitPurchaseManager(string psk)
        {
            // The `as` cast yields null if Global.Cache is not a CacheManager.
            GalleRia.Core.PurchaseMgr mgr = new GalleRia.Core.PurchaseMgr(GalleRia.UI.Global.GetClient(true), GalleRia.UI.Global.Cache as GalleRia.DAL.CacheManager);
            mgr.LoadPurchasedItems(psk);
        }

        //used to receive purshes form google play on a subscription or in-app item which is processed by the billing service
        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
            // The store connection comes from the registered IPlatformApps; the explicit cast
            // throws InvalidCastException if it is another type.
            InAppBillingServiceConnection service = (InAppBillingServiceConnection)XLabs.Ioc.Resolver.Resolve<GalleRia.Core.IPlatformApps>().GetStoreConnection();

            if(resultCode == Android.App.Result.Canceled)
            {
                // The message name is the enum member's name as text, here "PurchaseCanceled".
                Xamarin.Forms.MessagingCenter.Send(new GalleRia.Core.Router(), Enum.GetName(typeof(GalleRia.Core.Messaging), GalleRia.Core.Messaging.PurchaseCanceled));
            }

            // An Ok result counts as a purchase only when the extras carry INAPP_PURCHASE_DATA.
            if (resultCode == Android.App.Result.Ok && data.Extras.KeySet().Contains("INAPP_PURCHASE_DATA"))
            {
                string purchaseData = data.GetStringExtra("INAPP_PURCHASE_DATA");
                string dataSignature = data.GetStringExtra("INAPP_DATA_SIGNATURE");
                // The data is deserialized and Purchased is sent with its product id only when the
                // signature checks out against the license key.
                if (Xamarin.InAppBilling.Utilities.Security.VerifyPurchase(Resources.GetString(Resource.String.googleplaystorelicensekey), purchaseData, dataSignature))
                {
                    Purchase purchase = (Purchase)GalleRia.Core.Serialization.StringToObject(purchaseData, typeof(Purchase));
                    Xamarin.Forms.MessagingCenter.Send(new GalleRia.Core.Router(), Enum.GetName(typeof(GalleRia.Core.Messaging), GalleRia.Core.Messaging.Purchased), purchase.ProductId);
                }
            }

            // Whichever branch ran, the result is also passed on to the billing handler when one
            // exists.
            if(service.BillingHandler!=null)
                service.BillingHandler.HandleActivityResult(requestCode,resultCode,data);
        }
       
	}
    //need this receiver to detect any purchase of items that didnt get the purchase id and verification that is done on success
    public class InAppBillingReceiver : BroadcastReceiver
    {
        private string _psk;

        public InAppBillingReceiver(string psk)
        {
            _psk = psk;
        }

        /// <summary>
        /// Any received broadcast triggers a full reload of purchased items; the intent's contents
        /// are not read.
        /// </summary>
        public override void OnReceive (Context context, Intent intent) 
        {
            GalleRia.Core.PurchaseMgr mgr = new GalleRia.Core.PurchaseMgr(GalleRia.UI.Global.GetClient(true), GalleRia.UI.Global.Cache as GalleRia.DAL.CacheManager);
            mgr.LoadPurchasedItems(_psk);
        }

    }
}
