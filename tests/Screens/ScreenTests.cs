/*
 * Runs the app's screens end to end inside an AppHost. Taps, clicks and map events are simulated
 * the way the platform renderers would report them. Every action starts a job that is exposed as
 * the page's Work task, and tests await it before checking anything. Hosts built with served: true
 * talk to a local test server, and with a user and password they start signed in. Navigation is
 * read from the NavigationPage that is the app's main page.
 */
using System.Linq;
using System.Threading.Tasks;
using GalleRia.Core;
using GalleRia.Service;
using GalleRia.UI;
using Geolocator.Plugin;
using Xamarin.Forms;
using XLabs.Ioc;
using App.Tests;
using Xunit;
using MapPos = Xamarin.Forms.Maps.Position;

namespace Screens.Tests
{
    public class ScreenTests
    {
        const string Rider = "rider@tourplatform.example", Password = "southern-tier";
        static readonly LatLong Vail = new LatLong(32.0479, -110.712);

        /// <summary>
        /// Every test relies on the main page being a NavigationPage; the cast throws otherwise.
        /// </summary>
        static NavigationPage Nav(AppHost host) { return (NavigationPage)host.App.MainPage; }

        /// <summary>
        /// Chooses a menu row as the renderer reports a tap, then waits for the job it started.
        /// </summary>
        static async Task<T> Choose<T>(ScreenPage page, string row) where T : Page
        {
            // Each menu screen is expected to hold exactly one menu list among its layout's
            // children.
            var menu = ((StackLayout)page.Content).Children.OfType<CustomMenuListView>().Single();
            // The row is matched by its Name. First throws if no row has that name.
            menu.NotifyItemSelected(menu.Items.First(i => i.Name == row));
            await page.Work;
            // When the row's job does not push a page, the top of the stack is still the calling
            // page. That is why one test can get the root page back.
            return (T)page.Navigation.NavigationStack.Last();
        }

        static Task<T> Open<T>(AppHost host, string row) where T : Page
        {
            // Menu rows opened this way always start from the root page, whatever is currently
            // shown.
            return Choose<T>((RootPage)Nav(host).RootPage, row);
        }

        /// <summary>
        /// The renderer reports where the map looks once it is ready.
        /// </summary>
        static MapPage Ready(MapPage page, LatLong center)
        {
            // Setting State with only a Center is enough for the screens that read where the map
            // looks, such as the search.
            page.Map.State = new MapState { Center = center };
            return page;
        }

        static void Click(ScreenPage page, string text = null)
        {
            // With no text given, the page must have exactly one button. Otherwise the button is
            // picked by its label.
            var buttons = ((StackLayout)page.Content).Children.OfType<Button>();
            (text == null ? buttons.Single() : buttons.Single(b => b.Text == text)).SendClicked();
        }

        [Theory]
        [InlineData("Home", typeof(EvdeNor.MapViewModelQuery))]
        [InlineData("Online Catalog", typeof(EvdeNor.TourMenuViewModel))]
        [InlineData("Search", typeof(EvdeNor.SearchQueryViewModel))]
        [InlineData("Map Legend", typeof(EvdeNor.MapLegendViewModel))]
        public async Task MenuItemOpensItsScreenWithTheAppsViewModel(string row, System.Type viewModel)
        {
            using (var host = new AppHost())
            {
                // The menu row's name becomes the title of the screen it opens.
                var page = await Open<ScreenPage>(host, row);
                Assert.Equal(row, page.Title);
                // The view model is read through reflection because the test is written for
                // ScreenPage, not for each concrete page type.
                Assert.IsType(viewModel, page.GetType().GetProperty("ViewModel").GetValue(page));
            }
        }

        [Fact]
        public async Task LegendShowsTheAppsSymbolsBySection()
        {
            using (var host = new AppHost())
            {
                var page = await Open<LegendPage>(host, "Map Legend");
                // The legend's labels sit in a StackLayout inside a ScrollView, which is the first
                // child of the page's own StackLayout.
                var rows = ((StackLayout)((ScrollView)((StackLayout)page.Content).Children[0]).Content).Children.Cast<Label>().Select(l => l.Text).ToList();
                Assert.Equal("CommercialServices", rows[0]);
                // Each section name is followed by its symbol rows, each an abbreviation and its
                // meaning.
                Assert.Equal(new[] { "CampGround", "CG  Campground", "COC  Cyclist-only campground" }, rows.SkipWhile(r => r != "CampGround").Take(3));
                // Everything from the "EarthMan" heading to the end must match exactly, so that
                // section has to be the last one.
                Assert.Equal(new[] { "EarthMan", "MountainPass", "MountíanFerry" }, rows.Skip(rows.IndexOf("EarthMan")));
            }
        }

        [Fact]
        public async Task AboutTopicShowsTheAppsHtml()
        {
            using (var host = new AppHost())
            {
                // The About screen is itself a menu, so the same Choose helper opens its topic
                // row.
                var topic = await Choose<AboutTopicPage>(await Open<AboutPage>(host, "About this App"), "How To...");
                // The topic page loads its HTML in a separate job, so its own Work is awaited as
                // well.
                await topic.Work;

                Assert.IsType<EvveLix.AboutContentViewModel>(topic.ViewModel);
                // The HTML shown must be exactly what the view model's LoadHtml returns.
                Assert.Equal(await topic.ViewModel.LoadHtml(), ((HtmlWebViewSource)topic.Html.Source).Html);
                Assert.Contains("<html", ((HtmlWebViewSource)topic.Html.Source).Html);
            }
        }

        [Fact]
        public async Task RowWhoseRequirementIsNotMetGivesAMessage()
        {
            using (var host = new AppHost())
            {
                var root = (RootPage)Nav(host).RootPage;
                // This host has no signed-in user, so choosing Post pushes nothing and the root
                // page stays on top.
                Assert.Same(root, await Open<Page>(host, "Post"));
                Assert.Equal("Post needs Authentication", root.Message.Text);
            }
        }

        [Fact]
        public async Task ChosenTourBecomesTheActiveTourOnTheMap()
        {
            using (var host = new AppHost(served: true, user: Rider, password: Password))
            {
                // Choosing the catalog row with the empty name opens the tour list.
                var list = await Choose<TourListPage>(await Open<TourMenuPage>(host, "Online Catalog"), "");
                // The list fills in its own job after it opens, so Work is awaited before reading
                // the items.
                await list.Work;
                Assert.IsType<EvveLix.TourListViewModel>(list.ViewModel);
                Assert.Equal(new[] { "Southern Tier: Tucson to Benson", "Southern Tier: Del Rio to Uvalde", "Southern Tier: Pensacola to DeFuniak Springs" },
                             list.List.Items.Select(i => i.Name));

                // Picking the second item, which is tour 2, saves it as the active tour and pushes
                // the map page.
                list.List.NotifyItemSelected(list.List.Items[1]);
                await list.Work;
                // Ready runs after the navigation because the map page only exists once the
                // selection's job has ended.
                var map = Ready((MapPage)Nav(host).CurrentPage, Vail).Map;

                Assert.Equal(2, Global.Cache.ActiveTour.Get().TourID);
                Assert.Equal(2, map.Tour.TourID);
                Assert.NotEmpty(map.Tour.Route.Tracks);
                // The map is framed by the tour's corner bounds.
                Assert.IsType<TourBoundsByCorners>(map.TourBounds);
            }
        }

        [Fact]
        public async Task SearchRunShowsTheResultsOnTheMapAndAResultOpensItsDetail()
        {
            using (var host = new AppHost(served: true))
            {
                // The map is opened and given a center, then popped, before the search opens, so
                // the search has a position to look around.
                Ready(await Open<MapPage>(host, "Home"), Vail);   // the search looks around where the map looked
                await Nav(host).PopAsync();
                var search = await Open<SearchPage>(host, "Search");
                // At least one category has to be chosen; the next test shows what a search with
                // none does.
                search.ViewModel.Camping = true;
                Click(search);
                await search.Work;
                var map = Ready((MapPage)Nav(host).CurrentPage, Vail);

                Assert.Equal("Colossal Cave Mountain Park Campground", map.Map.ServiceSearchResults.Places[0].Title);
                await map.Work;
                Assert.Null(map.Map.TourSearchResults);   // no tours near the centre: nothing clears the places drawn

                var place = map.Map.ServiceSearchResults.Places[0];
                // Setting SelectedMarkerPos to a result's position acts as a tap on that marker
                // and opens its detail page.
                map.Map.SelectedMarkerPos = new MapPos(place.LatLong.Lat, place.LatLong.Lng);
                await map.Work;
                var detail = (SearchDetailPage)Nav(host).CurrentPage;
                // The detail text is fetched in the detail page's own job, so that job is awaited
                // before its text is checked.
                await detail.Work;
                Assert.Contains("(520) 555-0103", detail.About.Text);
                // The detail page gets the same result object the map holds, not a copy.
                Assert.Same(place, detail.Map.ServiceSearchResult);
            }
        }

        [Fact]
        public async Task SearchWithNothingToLookForSaysSo()
        {
            using (var host = new AppHost())
            {
                var search = await Open<SearchPage>(host, "Search");
                Click(search);
                await search.Work;

                Assert.Equal("Choose what to look for", search.Message.Text);
                // No page is pushed, so the search screen stays on top.
                Assert.Same(search, Nav(host).CurrentPage);
            }
        }

        [Fact]
        public async Task SavedPostIsOnTheTourBlogOfTheService()
        {
            using (var host = new AppHost(served: true, user: Rider, password: Password))
            {
                // A route must be the active tour before Post is opened, or the post is refused as
                // the test below shows.
                Global.Cache.ActiveTour.Save(await Global.TourMgr.GetTour(1, true));
                var post = await Open<PostPage>(host, "Post");
                // SelectedMapPos gives the post its position; the lat and lng checked below come
                // from here.
                post.Map.SelectedMapPos = new MapPos(32.05, -110.7);   // a long press on the map
                post.PostTitle.Text = "Colossal Cave";
                post.Body.Text = "Cool inside.";
                Click(post);
                await post.Work;

                Assert.Equal("Posted", post.Message.Text);
                // The post is read back from the server through a fresh client call, not from the
                // cache.
                var blog = (await Global.GetClient(true).GetTourAsync(1, true)).tour.Blogs[0];
                // postedby is the signed-in user's ID, 1 in the server's data.
                Assert.Equal(("Colossal Cave", "Cool inside.", 32.05, -110.7, 1), (blog.title, blog.body, blog.lat, blog.lng, blog.postedby));
            }
        }

        [Fact]
        public async Task ScreensOfTheActiveTourAskForOneFirst()
        {
            using (var host = new AppHost(served: true, user: Rider, password: Password))
            {
                var post = await Open<PostPage>(host, "Post");
                // The Post screen shows its message only when the button is clicked.
                Click(post);
                await post.Work;
                Assert.Equal("Choose a route first", post.Message.Text);

                await Nav(host).PopAsync();
                // The Offline Maps screen shows the same message as soon as it opens.
                Assert.Equal("Choose a route first", (await Open<OfflinePage>(host, "Offline Maps")).Message.Text);
            }
        }

        [Fact]
        public async Task LiveTrackingGoesOnWithFriendsOnTheMapAndOff()
        {
            using (var host = new AppHost(served: true, user: Rider, password: Password))
            {
                Fake<IPlatformScheduler> timer;
                // The resolver is replaced before the tracking screen opens. Its scheduler is a
                // fake that records each call by name in timer.Calls and returns null.
                Resolver.SetResolver(new SimpleContainer().Register<IPlatformIO>(host.IO).Register<ILog>(host.IO)
                    .Register(Fake<IPlatformScheduler>.Of((name, args) => null, out timer)).GetResolver());
                ((Geolocator.Plugin.Geolocator)CrossGeolocator.Current).SetPosition(32.1, -110.8);
                Global.Cache.ActiveTour.Save(await Global.TourMgr.GetTour(1, true));
                var tracking = await Open<TrackingPage>(host, "Live Tracking");

                Click(tracking);
                await tracking.Work;
                // The first click switches tracking on and changes the button's label.
                Assert.True(tracking.Tracking.IsEnabled());
                Assert.Equal("Stop sharing my position", tracking.OnOff.Text);
                await Nav(host).PopAsync();
                // User 2 is the friend the server returns near this position.
                Assert.Equal(new[] { 2 }, Ready(await Open<MapPage>(host, "Home"), Vail).Map.FriendPositions.Select(p => p.UserID));

                await Nav(host).PopAsync();
                // The tracking screen is reopened from the menu, and a second click switches
                // tracking off.
                tracking = await Open<TrackingPage>(host, "Live Tracking");
                Click(tracking);
                await tracking.Work;
                Assert.False(tracking.Tracking.IsEnabled());
                // A full on-and-off cycle makes exactly one timer and cancels it, with no other
                // scheduler calls.
                Assert.Equal(new[] { "SetTimer", "CancelTimer" }, timer.Calls);
            }
        }

        [Fact]
        public async Task TrackingThatCannotPostItsPositionSaysSo()
        {
            using (var host = new AppHost(served: true, user: Rider, password: Password))
            {
                Resolver.SetResolver(new SimpleContainer().Register<IPlatformIO>(host.IO).Register<ILog>(host.IO)
                    .Register(Fake<IPlatformScheduler>.Of((name, args) => null, out _)).GetResolver());
                ((Geolocator.Plugin.Geolocator)CrossGeolocator.Current).SetPosition(32.1, -110.8);
                Global.Cache.ActiveTour.Save(await Global.TourMgr.GetTour(1, true));
                var tracking = await Open<TrackingPage>(host, "Live Tracking");
                // The server is stopped after the screen has opened, so only the position post on
                // the click fails.
                host.Server.Stop();   // the service can't be reached

                Click(tracking);
                await tracking.Work;

                Assert.Equal("Error posting location", tracking.Message.Text);
            }
        }

        [Fact]
        public async Task TrackingWithoutAFixSaysTheGpsIsUnavailable()
        {
            using (var host = new AppHost())
            {
                // This geolocator has never been given a position, and no scheduler is passed
                // because Tick is called directly.
                var mgr = new TrackingMgr(Global.GetClient(true), Global.Cache, null, new Geolocator.Plugin.Geolocator());
                Assert.Equal("GPS unavailable", (await mgr.Tick(new Tracking(TrackingType.Live))).Status);
            }
        }

        [Fact]
        public async Task OfflineDownloadCompletesForTheActiveTour()
        {
            using (var host = new AppHost(served: true, user: Rider, password: Password))
            {
                var tour = await Global.TourMgr.GetTour(2, true);
                Global.Cache.ActiveTour.Save(tour);
                var offline = await Open<OfflinePage>(host, "Offline Maps");
                await offline.Work;
                // The size label is a whole number of megabytes, at least 1, with no leading zero.
                Assert.Matches("^[1-9][0-9]* MB$", offline.Size.Text);

                // The Download button is clicked directly because the page has more than one
                // button.
                offline.Download.SendClicked();
                await offline.Work;

                Assert.True(offline.Offline.IsAvailableOffline(tour));
                Assert.Equal("Available offline", offline.Message.Text);
                // The download state goes back to Idle once every tile is in.
                Assert.Equal(TourDownloadStatus.Idle, offline.Offline.GetStatus());
            }
        }
    }
}
