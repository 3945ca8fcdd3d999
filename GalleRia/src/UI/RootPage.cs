using System.Linq;
using System.Threading.Tasks;
using GalleRia.Core;
using Xamarin.Forms;

namespace GalleRia.UI
{
    /// <summary>
    /// The start of the UI: the menu of the enabled features that have a screen; choosing one
    /// opens its screen.
    /// </summary>
    public class RootPage : ScreenPage
    {
        /// <summary>
        /// Where the home map last looked; the search looks around its centre.
        /// </summary>
        public MapState MapState { get; set; }

        /// <summary>
        /// A non-empty upgrade message shows above the menu.
        /// </summary>
        public RootPage(string upgradeMessage)
        {
            MenuListViewModel menu = new MenuListViewModel();
            FeatureUtil.AddMenuListItem(menu.Items, FeatureName.Map, Require.None);
            FeatureUtil.AddMenuListItem(menu.Items, FeatureName.Tours, Require.None);
            FeatureUtil.AddMenuListItem(menu.Items, FeatureName.MapSearch, Require.None);
            FeatureUtil.AddMenuListItem(menu.Items, FeatureName.PostBlog, Require.Authentication);
            FeatureUtil.AddMenuListItem(menu.Items, FeatureName.Tracking, Require.Authentication);
            FeatureUtil.AddMenuListItem(menu.Items, FeatureName.TourDownloadStatus, Require.None);
            FeatureUtil.AddMenuListItem(menu.Items, FeatureName.MapLegend, Require.None);
            FeatureUtil.AddMenuListItem(menu.Items, FeatureName.About, Require.None);

            Show("Menu", string.IsNullOrEmpty(upgradeMessage) ? null : new Label { Text = upgradeMessage }, MenuView(menu.Items, Open));

            // The store's answer to a purchase: a bought product is kept, a cancelled one is told
            // on the page that asked.
            MessagingCenter.Subscribe<Router, string>(this, Messaging.Purchased.ToString(), (s, id) => new PurchaseMgr(Global.GetClient(true), Global.Cache).FinishPurchase(id));
            MessagingCenter.Subscribe<Router>(this, Messaging.PurchaseCanceled.ToString(), s => ((ScreenPage)Navigation.NavigationStack.Last()).Message.Text = "The route was not bought");

            // Cached tours are brought up to date in the background, once the app has signed in.
            if (Global.Features.IsEnabled(FeatureName.CheckForUpdates))
                Start(() => Task.Run(Global.TourMgr.CheckForUpdates));
        }

        Task Open(MenuListItem item)
        {
            Page page;
            switch (item.Name)
            {
                case FeatureName.Map:
                    return ShowMap();
                case FeatureName.Tours:
                    page = new TourMenuPage(this, item.Text);
                    break;
                case FeatureName.MapSearch:
                    page = new SearchPage(this, item.Text);
                    break;
                case FeatureName.PostBlog:
                    page = new PostPage(item.Text);
                    break;
                case FeatureName.Tracking:
                    page = new TrackingPage(item.Text);
                    break;
                case FeatureName.TourDownloadStatus:
                    page = new OfflinePage(item.Text);
                    break;
                case FeatureName.MapLegend:
                    page = new LegendPage(item.Text);
                    break;
                default:
                    page = new AboutPage(item.Text);
                    break;
            }
            return Navigation.PushAsync(page);
        }

        /// <summary>
        /// Opens the home map, showing the active tour.
        /// </summary>
        public Task ShowMap()
        {
            return Navigation.PushAsync(new MapPage(this, Global.Features.Get(FeatureName.Map).Text));
        }
    }
}
