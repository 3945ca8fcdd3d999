/*
 * Checks the app's view models inside an AppHost scope, reading and writing the shared state
 * reached through Global: the cache, the network client, the map and search layers, and the
 * enabled features. Helpers either seed the tour cache directly or build service-side tours for a
 * fake client, so lists can be loaded from either source. Each test builds a view model and runs
 * its load or query step. It then asserts on the items produced, the query left in Global.Layers,
 * or a yes/no answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalleRia.Core;
using GalleRia.Core.Search;
using GalleRia.Service;
using GalleRia.UI;
using Xunit;
using Tour = GalleRia.Core.Tour;
using Route = GalleRia.Core.Route;

namespace App.Tests
{
    public class ViewModelTests
    {
        /// <summary>
        /// Builds a fresh tour menu on each call and returns one item; as the first test asserts,
        /// index 0 is the all-routes item, 1 is Purchased and 2 is Downloaded Routes.
        /// </summary>
        static MenuListItem TourMenuItem(int index)
        {
            return new EvdeNor.TourMenuViewModel(Global.GetClient(true), Global.Cache).Items[index];
        }

        /// <summary>
        /// Seeds the tour cache with a tour carrying an order tag and, when storeID is given, a
        /// playstoreid tag; a tour with no playstoreid counts as free, so it is listed as purchased
        /// without being bought.
        /// </summary>
        static Tour CachedTour(int id, string order, string storeID = null)
        {
            var t = new Tour { TourID = id, Name = "Route " + id, Tags = new List<TagValue> { new TagValue { Name = "order", Value = order } } };
            if (storeID != null)
                t.Tags.Add(new TagValue { Name = "playstoreid", Value = storeID });
            Global.Cache.Tours.Save(t, false);
            return t;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TourMenuEnablesAllRoutesOnlyWhenSignedIn(bool signedIn)
        {
            using (var host = new AppHost())
            {
                // Saving an ActiveUser with an auth ticket is what makes the menu treat the user
                // as signed in.
                if (signedIn)
                    Global.Cache.ActiveUser.Save(new ActiveUser { aspxAuthTicket = "ticket" });

                var menu = new EvdeNor.TourMenuViewModel(Global.GetClient(true), Global.Cache);

                Assert.Equal(new[] { FeatureName.filter_all_lorrolio, FeatureName.Purchased, FeatureName.Downloaded }, menu.Items.Select(i => i.Name));
                Assert.Equal(new[] { "", "Purchased", "Downloaded Routes" }, menu.Items.Select(i => i.Text));
                // Only the all-routes item follows the sign-in state; Purchased and Downloaded
                // stay enabled either way.
                Assert.Equal(new[] { signedIn, true, true }, menu.Items.Select(i => i.IsEnabled));
            }
        }

        [Fact]
        public async Task AllRoutesAreTheAppsTagSortedByOrderWithPreviewUrls()
        {
            using (var host = new AppHost())
            {
                TourQuery asked = null;
                Fake<IClientAsync> fake;
                // The fake answers each call by keeping args[0] as the tour query, so the tag
                // asked for can be checked, and returns five service tours in mixed order.
                var client = TourMgrTests.Client(host.IO, (name, args) =>
                {
                    asked = (TourQuery)args[0];
                    return Task.FromResult(new GalleRia.Service.TourResults { results = new List<GalleRia.Service.Tour> {
                        Svc(1, "3", logo: "http://img.example/logo_1.png"),
                        Svc(4, null),
                        Svc(2, "1", preview: "http://img.example/map2.png"),
                        Svc(3, "2", storeID: "st.full"),
                        Svc(5, "none") } });
                }, out fake);
                var list = new EvveLix.TourListViewModel(new EvdeNor.TourMgr(client, Global.Cache), null, new PurchaseMgr(client, Global.Cache), null,
                    TourMenuItem(0), 20, false);

                await list.ExecuteLoadItemsCommand();

                Assert.Equal("evvelix", asked.Tags);
                // Integer orders 3, 1 and 2 on tours 1, 2 and 3 sort them to 2, 3, 1; tours 4 and
                // 5 follow in the order they arrived. In the previews, a map preview or logo keeps
                // its name with P added and a .jpg ending, and tours with neither fall back to the
                // default image.
                Assert.Equal(new[] { 2, 3, 1, 4, 5 }, list.Tours.Select(t => t.TourID));   // no or no integer order tag: both kept, last
                // Free routes count as purchased and get the purchased preview; the unbought one keeps the thumbnail.
                Assert.Equal(new[] { "http://img.example/map2P.jpg", "http://www.routeguide.example/images/noroute_150t.jpg",
                                     "http://img.example/logo_1P.jpg", "http://www.routeguide.example/images/noroute_150P.jpg",
                                     "http://www.routeguide.example/images/noroute_150P.jpg" },
                             list.Tours.Select(t => t.ListPreviewURL.AbsoluteUri));
                Assert.False(list.CanLoadMore);
            }
        }

        /// <summary>
        /// Builds a service-side tour, the type the client returns, not the Core Tour the view
        /// models list; order and storeID add tags only when not null, so Svc(4, null) has no order
        /// tag at all.
        /// </summary>
        static GalleRia.Service.Tour Svc(int id, string order, string logo = null, string preview = null, string storeID = null)
        {
            var t = new GalleRia.Service.Tour { TourID = id, Name = "Route " + id, LogoURL = logo, MapPreviewURL = preview, Tags = new List<TagValue>() };
            if (order != null)
                t.Tags.Add(new TagValue { Name = "order", Value = order });
            if (storeID != null)
                t.Tags.Add(new TagValue { Name = "playstoreid", Value = storeID });
            return t;
        }

        [Theory]
        [InlineData(1, new[] { 1, 3 })]   // purchased: free and bought routes
        [InlineData(2, new[] { 2 })]      // downloaded: the offline pack list
        public async Task PurchasedAndDownloadedListsComeFromTheCache(int menuItem, int[] expected)
        {
            using (var host = new AppHost())
            {
                CachedTour(1, "1");
                CachedTour(2, "2", "st.east");
                CachedTour(3, "3", "st.west");
                var purchases = new PurchaseMgr(Global.GetClient(true), Global.Cache);
                // Buying st.west makes tour 3 purchased, while tour 2 stays unbought and is left
                // out of the purchased list; tour 1 has no store ID and counts as free.
                purchases.FinishPurchase("st.west");
                // Only tour 2 is recorded as an offline pack, which is why the downloaded list
                // holds just 2 although three tours are cached.
                Global.Cache.OfflineTours.Save(new OfflineTours { Tours = { new OfflineTour { ID = 2 } } });
                var offline = new OfflineTourMgr(Global.GetClient(true), Global.Cache, Global.TourMgr, null, null);
                var list = new EvveLix.TourListViewModel(Global.TourMgr, null, purchases, offline, TourMenuItem(menuItem), 20, false);

                await list.ExecuteLoadItemsCommand();

                Assert.Equal(expected, list.Tours.Select(t => t.TourID));
            }
        }

        [Theory]
        [InlineData(false, false, false, null)]
        [InlineData(true, false, true, "ncn,lcn")]
        [InlineData(false, true, false, "rcn")]
        public async Task MapAsksForTheRouteKindsSwitchedOn(bool adventure, bool local, bool personal, string tags)
        {
            using (var host = new AppHost())
            {
                // The three OnMap switches choose which route kinds the query asks for, and they
                // are saved to the cache before the query runs.
                var settings = Global.Cache.ActiveSettings.Get();
                settings.showAdventureRoutesOnMap = adventure;
                settings.showLocalRoutesOnMap = local;
                settings.showPersonalRoutesOnMap = personal;
                Global.Cache.ActiveSettings.Save(settings);
                var vMap = new VMap(null);
                // One tour marker is already on the map; its ID "7" comes back as 7 in the stored
                // query's CachedTours.
                vMap.Markers.Add(new PMarker("7", new LatLong(35.1, -110.2), VPOIType.Route, VMapLayerType.Tour));

                var res = await new EvdeNor.MapViewModelQuery(Global.TourMgr, Global.Cache).GetToursNearCenter(new LatLong(35, -110), vMap);

                // The returned results are empty in every row; the test checks the TourQuery left
                // in Global.Layers, which is absent when no route kind is on and otherwise carries
                // the tags, the centre passed in and the marker IDs.
                Assert.Empty(res.Results);
                if (tags == null)
                {
                    Assert.Null(Global.Layers.TourQuery);
                }
                else
                {
                    Assert.Equal((tags, 35.0, -110.0), (Global.Layers.TourQuery.Tags, Global.Layers.TourQuery.Near_Lat, Global.Layers.TourQuery.Near_Lng));
                    Assert.Equal(new[] { 7 }, Global.Layers.TourQuery.CachedTours);
                }
            }
        }

        /// <summary>
        /// Tracing the rows: with no active route and no network nothing can be searched, even for
        /// food; an active route offline suffices for a food search; online words need no route;
        /// with route and network but neither words nor a category there is nothing to look for; a
        /// busy view model refuses even with a category.
        /// </summary>
        [Theory]
        [InlineData(false, false, "", true, false, false)]   // offline and no route cached
        [InlineData(true, false, "", true, false, true)]     // the active route's places
        [InlineData(false, true, "inn", false, false, true)] // online words
        [InlineData(true, true, "", false, false, false)]    // nothing to look for
        [InlineData(true, true, "", true, true, false)]      // busy
        public void SearchRunsOnlyWithSomethingToSearchAndSomewhereToLook(bool activeTour, bool online, string words, bool food, bool busy, bool expected)
        {
            using (var host = new AppHost())
            {
                if (activeTour)
                    Global.Cache.ActiveTour.Save(new Tour { TourID = 9 });
                Global.GetClient(true).UseNetwork(online);
                var search = new EvdeNor.SearchQueryViewModel(new SearchMgr("", Global.GetClient(true)), null);
                search.Words = words;
                search.Food = food;
                search.IsBusy = busy;

                Assert.Equal(expected, search.CanExecuteQuery());
            }
        }

        /// <summary>
        /// Builds a route stop whose Sym holds a serialized WaypointContext with its category, one
        /// tag and any subcategories; the merge test relies on this context to decide which stops
        /// match.
        /// </summary>
        static Waypoint Stop(string title, Category category, string tag, params Category[] subcats)
        {
            var context = new WaypointContext { GalleRiaCategory = category, Tags = { tag } };
            context.Subcategories.AddRange(subcats);
            return new Waypoint(new LatLong(35, -110), title, title) { Sym = Serialization.ObjectToString(context) };
        }

        [Fact]
        public void MergePutsTheActiveRoutesMatchingStopsInTheResults()
        {
            using (var host = new AppHost())
            {
                var route = new Route();
                route.Waypoints.AddRange(new[] {
                    Stop("Grocer", Category.Food, "G"),
                    Stop("Town AS", Category.Town, "AS"),
                    Stop("Town LS food", Category.Town, "LS", Category.Food),
                    Stop("Town LS beds", Category.Town, "LS", Category.Lodging),
                    Stop("Motel", Category.Lodging, "M"),
                    new Waypoint(new LatLong(35, -110), "No context", "x") { Sym = "Flag, Blue" } });
                Global.Cache.ActiveTour.Save(new Tour { TourID = 9, HasRoute = true, Route = route });
                Global.Layers.SearchQuery = new Query { Categories = { Category.Food } };
                // The existing results hold one search result and one entry typed as a waypoint;
                // after the merge only the search result is left ahead of the route stops.
                Global.Layers.SearchResults = new Results { Places = {
                    new SummaryResult { Title = "Cafe nearby", POIType = VPOIType.SearchResult },
                    new SummaryResult { Title = "Earlier stop", POIType = VPOIType.Waypoint } } };

                new EvdeNor.SearchQueryViewModel(new SearchMgr("", Global.GetClient(true)), null).MergeTourContent();

                var places = Global.Layers.SearchResults.Places;
                // Against a Food search, Grocer matches by category, Town AS is kept though it has
                // no subcategory, Town LS food is kept through its Food subcategory, while Town LS
                // beds, Motel and the stop with a plain symbol and no context are left out.
                Assert.Equal(new[] { "Cafe nearby", "Grocer", "Town AS", "Town LS food" }, places.Select(p => p.Title));
                Assert.Equal(new[] { Category.Food }, Global.Layers.SearchResults.Categories);
            }
        }

        [Theory]
        [InlineData(FeatureName.Using, "<h1>Using EvveLix</h1>")]         // ships in the app
        [InlineData(FeatureName.MapUpdate, "Map updates by section:")]    // from the web
        [InlineData(FeatureName.Privacy, "")]                             // not a topic here
        public async Task AboutTopicsLoadTheirPage(FeatureName topic, string expected)
        {
            using (var host = new AppHost(served: true))
            {
                string html = await new EvveLix.AboutContentViewModel(new MenuListItem { Name = topic }).LoadHtml();

                // An empty expected value is compared exactly, because Assert.Contains with an
                // empty string would pass for any page.
                if (expected == "")
                    Assert.Equal("", html);
                else
                    Assert.Contains(expected, html);
            }
        }

        [Fact]
        public void LegendSymbolsAreEnabledFeaturesInTwoSections()
        {
            using (var host = new AppHost())
            {
                var legend = new EvdeNor.MapLegendViewModel();

                // Every legend key must be a feature that Global.Features has enabled.
                Assert.All(legend.Symbols.Keys, name => Assert.True(Global.Features.IsEnabled(name)));
                Assert.Equal(new[] { FeatureName.MapLegendMountainPass, FeatureName.MapLegendMountíanFerry },
                             legend.Symbols.Where(s => s.Value.Section == MapLegendSection.EarthMan).Select(s => s.Key));
                // The town symbol lists its subcategories by tag in the order AS, LS, NS.
                Assert.Equal(new[] { "AS", "LS", "NS" }, legend.Symbols[FeatureName.MapLegendTown].SubCats.Select(c => c.Tag));
            }
        }
    }
}
