/*
 * SearchPage gathers a place query from category switches and a words box bound to
 * SearchQueryViewModel, and runs it through its own search manager. It stores query and results in
 * Global.Layers, then asks the root page to show the map. SearchDetailPage shows one result, looks
 * up more details through a separate manager from NewSearchMgr, and centres a detail map on it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalleRia.Core;
using GalleRia.Core.Search;
using GalleRia.Service;
using Xamarin.Forms;

namespace GalleRia.UI
{
    /// <summary>
    /// The search's categories (those whose feature is on) and words, bound to the view model.
    /// </summary>
    public class SearchPage : ScreenPage
    {
        readonly RootPage _root;
        readonly ISearchMgr _searchMgr;

        public SearchQueryViewModel ViewModel { get; private set; }

        public SearchPage(RootPage root, string title)
        {
            _root = root;
            _searchMgr = NewSearchMgr();
            // The view model shares the search manager that Run uses.
            ViewModel = Global.VMOverrides.Create<SearchQueryViewModel>(OverrideName.Search, _searchMgr, root.MapState);
            // Set before the switches are built, so each binding path below resolves against this
            // view model.
            BindingContext = ViewModel;

            StackLayout choices = new StackLayout();
            Dictionary<FeatureName, string> categories = new Dictionary<FeatureName, string> {
                { FeatureName.MapSearch_Food, nameof(ViewModel.Food) }, { FeatureName.MapSearch_Lodging, nameof(ViewModel.Lodging) },
                { FeatureName.MapSearch_Camping, nameof(ViewModel.Camping) }, { FeatureName.MapSearch_Attractions, nameof(ViewModel.Attractions) },
                { FeatureName.MapSearch_Bikeshops, nameof(ViewModel.Bikeshop) }, { FeatureName.MapSearch_Town, nameof(ViewModel.Town) } };
            // Only enabled categories get a switch; a hidden one keeps its view model value, which
            // Run still reads.
            foreach (KeyValuePair<FeatureName, string> c in categories.Where(c => Global.Features.IsEnabled(c.Key)))
            {
                Switch choice = new Switch();
                choice.SetBinding(Switch.IsToggledProperty, c.Value);
                choices.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { choice, new Label { Text = Global.Features.Get(c.Key).Text } } });
            }
            Entry words = new Entry { Placeholder = "Words" };
            words.SetBinding(Entry.TextProperty, "Words");
            Button run = new Button { Text = title };
            run.Clicked += (s, e) => Start(Run);
            Show(title, choices, words, run);
            ViewModel.IsInitializing = false;
        }

        /// <summary>
        /// Stores the query and its results, merged with the tour's content, for the home map.
        /// </summary>
        async Task Run()
        {
            if (!ViewModel.CanExecuteQuery())
            {
                Message.Text = "Choose what to look for";
                return;
            }
            ViewModel.IsBusy = true;
            try
            {
                // Center is copied once per run, and categories are added in this fixed order
                // whatever order the switches appeared in.
                Query q = new Query { Center = new LatLong(ViewModel.Center.Latitude, ViewModel.Center.Longitude), Words = ViewModel.Words };
                if (ViewModel.Food) q.Categories.Add(Category.Food);
                if (ViewModel.Lodging) q.Categories.Add(Category.Lodging);
                if (ViewModel.Camping) q.Categories.Add(Category.Camping);
                if (ViewModel.Attractions) q.Categories.Add(Category.Attractions);
                if (ViewModel.Bikeshop) q.Categories.Add(Category.BikeShop);
                if (ViewModel.Town) q.Categories.Add(Category.Town);
                // Stored before the search, so if SearchAsync throws, Layers holds the new query
                // beside the previous results.
                Global.Layers.SearchQuery = q;
                Global.Layers.SearchResults = await _searchMgr.SearchAsync(q);
                ViewModel.MergeTourContent();
            }
            finally
            {
                ViewModel.IsBusy = false;
            }
            // Reached only when the search did not throw, and the busy flag is already off when
            // the map shows.
            await _root.ShowMap();
        }
    }

    /// <summary>
    /// A place found: what the place search tells of it, and the place on a map with the active
    /// tour. A tour's own waypoint has no place-search entry.
    /// </summary>
    public class SearchDetailPage : ScreenPage
    {
        public CustomSearchDetailMap Map { get; private set; }
        public Label About { get; private set; }

        /// <summary>
        /// The page opens with the summary's Desc; Load may replace it and then fills the map.
        /// </summary>
        public SearchDetailPage(SummaryResult place)
        {
            Map = new CustomSearchDetailMap { VerticalOptions = LayoutOptions.FillAndExpand };
            About = new Label { Text = place.Desc };
            Show(place.Title, About, Map);
            Start(() => Load(place));
        }

        async Task Load(SummaryResult place)
        {
            if (place.POIType == VPOIType.SearchResult)
            {
                DetailResult d = await NewSearchMgr().GetDetailAsync(place.WaypointID);
                // Keeps the address, phone and website that are present, one per line. A detail
                // with only address and website gives two lines, and one with none empties the
                // label. A null detail leaves Desc.
                if (d != null)
                    About.Text = string.Join("\n", new[] { d.formatted_address, d.formatted_phone_number, d.website }.Where(s => !string.IsNullOrEmpty(s)));
            }
            // Zoom 15 around the place; bounds, tour and result are set in that order.
            Map.TourBounds = new TourBoundsByCenterAndZoom(place.LatLong, 15);
            Map.Tour = Global.Cache.ActiveTour.Get(true);
            Map.ServiceSearchResult = place;
        }
    }
}
