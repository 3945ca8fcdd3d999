/*
 * Lets the user turn live position sharing for the active tour on and off with one button whose
 * label follows ITrackingMgr.IsEnabled. The page builds its own TrackingMgr from the global
 * client, the cache, the platform scheduler and the geolocator.
 */
using System.Threading.Tasks;
using GalleRia.Core;
using Geolocator.Plugin;
using Xamarin.Forms;
using XLabs.Ioc;

namespace GalleRia.UI
{
    /// <summary>
    /// Live tracking on the active tour, on and off; a start that went wrong tells why.
    /// </summary>
    public class TrackingPage : ScreenPage
    {
        public ITrackingMgr Tracking { get; private set; }
        public Button OnOff { get; private set; }

        public TrackingPage(string title)
        {
            Tracking = new TrackingMgr(Global.GetClient(true), Global.Cache, Resolver.Resolve<IPlatformScheduler>(), CrossGeolocator.Current);
            OnOff = new Button();
            OnOff.Clicked += (s, e) => Start(Switch);
            Show(title, OnOff);
            ShowState();
        }

        async Task Switch()
        {
            if (Tracking.IsEnabled())
                await Tracking.Stop();
            else
                Message.Text = (await Tracking.Start(Global.Cache.ActiveTour.Get(true), TrackingType.Live)).Status;
            // The label is read again after the await, so it shows the manager's actual state;
            // Stop leaves Message as it was.
            ShowState();
        }

        void ShowState()
        {
            OnOff.Text = Tracking.IsEnabled() ? "Stop sharing my position" : "Share my position";
        }
    }
}
