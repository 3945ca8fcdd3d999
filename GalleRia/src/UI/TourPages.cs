using System.Threading.Tasks;
using GalleRia.Core;
using Xamarin.Forms;

namespace GalleRia.UI
{
    /// <summary>
    /// The tour lists to choose from.
    /// </summary>
    public class TourMenuPage : ScreenPage
    {
        public MenuListViewModel ViewModel { get; private set; }

        public TourMenuPage(RootPage root, string title)
        {
            ViewModel = Global.VMOverrides.Create<MenuListViewModel>(OverrideName.TourMenu, Global.GetClient(true), Global.Cache);
            Show(title, MenuView(ViewModel.Items, item => Navigation.PushAsync(new TourListPage(root, item))));
        }
    }

    /// <summary>
    /// The tours of a tour menu item; a chosen tour, with its route, becomes the active tour and
    /// shows on the home map. With in-app purchasing on, a tour not bought goes to the store instead.
    /// </summary>
    public class TourListPage : ScreenPage
    {
        readonly RootPage _root;
        readonly IPurchaseMgr _purchases;

        public TourListViewModel ViewModel { get; private set; }
        public PreviewListView List { get; private set; }

        public TourListPage(RootPage root, MenuListItem item)
        {
            _root = root;
            IClientAsync client = Global.GetClient(true);
            _purchases = new PurchaseMgr(client, Global.Cache);
            ViewModel = Global.VMOverrides.Create<TourListViewModel>(OverrideName.TourList, Global.TourMgr, new FavoriteMgr(client, Global.Cache, Global.TourMgr),
                _purchases, NewOfflineTourMgr(), item, 20, false);
            List = new PreviewListView { VerticalOptions = LayoutOptions.FillAndExpand };
            List.ItemSelected += (s, e) =>
            {
                int i = List.Items.IndexOf(e.SelectedItem as PreviewListItem);
                if (i >= 0)
                    Start(() => Choose(ViewModel.Tours[i]));
            };
            Show(item.Text, List);
            Start(Load);
        }

        async Task Load()
        {
            await ViewModel.ExecuteLoadItemsCommand();
            foreach (Tour t in ViewModel.Tours)
                List.Items.Add(new PreviewListItem { Name = t.Name, Description = t.Descr, PreviewURL = t.ListPreviewURL?.AbsoluteUri });
            if (ViewModel.Tours.Count == 0)
                Message.Text = "No routes";
        }

        /// <summary>
        /// The store's answer comes back as a message (see RootPage).
        /// </summary>
        async Task Choose(Tour t)
        {
            if (Global.Features.IsEnabled(FeatureName.InAppPurchasing) && !_purchases.IsPurchased(t))
            {
                _purchases.StartPurchase(Global.Keys.GooglePlayStoreLicenseKey, t);
                return;
            }
            Tour full = await Global.TourMgr.GetTour(t.TourID, true);
            if (full == null)
            {
                Message.Text = string.Format("{0} could not be loaded", t.Name);
                return;
            }
            Global.Cache.ActiveTour.Save(full);
            await _root.ShowMap();
        }
    }
}
