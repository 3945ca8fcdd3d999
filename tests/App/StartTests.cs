/*
 * Starts the shared app through AppHost, optionally signed in to a served test backend, and checks
 * what start-up leaves behind. The checks cover the signed-in user and its ticket, the root menu,
 * refreshed cached tours, per-account favourites, settings kept or reset by version, and the
 * feature list SetupFeatures builds. Using blocks dispose each host at the end of its test. The
 * version theory passes one host's IO to a second host so the second start sees the stored
 * settings.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using GalleRia.DAL;
using Tests.Shared;
using GalleRia.Core;
using GalleRia.UI;
using Xamarin.Forms;
using Xunit;

namespace App.Tests
{
    public class StartTests
    {
        const string Rider = "rider@tourplatform.example", Password = "southern-tier";

        [Fact]
        public void AppStartsSignedInWithItsMenu()
        {
            using (var host = new AppHost(served: true, user: "rider@tourplatform.example", password: "southern-tier"))
            {
                Assert.Equal("rider@tourplatform.example", Global.Cache.ActiveUser.Get(true).profile.Email);
                // The client carries the same ticket as the cached user, so the signed-in session
                // is the one the client uses.
                Assert.Equal(Global.Cache.ActiveUser.Get(true).aspxAuthTicket, Global.GetClient(true).GetAspxAuthTicket());

                var root = (RootPage)((NavigationPage)host.App.MainPage).CurrentPage;
                var shown = ((StackLayout)root.Content).Children;
                // The root page shows a message label first and the menu second.
                Assert.Equal("A new version of EvveLix with updated Southern Tier maps is available.", ((Label)shown[0]).Text);
                var menu = ((CustomMenuListView)shown[1]).Items;
                Assert.Equal(new[] { "Home", "Online Catalog", "Search", "Post", "Live Tracking", "Offline Maps", "Map Legend", "About this App" },
                             menu.Select(i => i.Name));
                Assert.All(menu, i => Assert.True(i.IsEnabled));   // Post and Live Tracking need the sign-in
            }
        }

        [Fact]
        public async Task CachedTourChangedOnTheServiceIsUpdatedAfterStart()
        {
            var io = new FileIO();
            // The tour is cached with an old Updated_on in the same FileIO the host is given, so
            // start-up finds it already stored.
            new CacheManager(io).Tours.Save(new Tour { TourID = 1, Name = "Old name", Updated_on = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc) }, false);

            using (var host = new AppHost(served: true, user: Rider, password: Password, io: io))
            {
                // Awaiting the root page's Work waits for the start-up job that refreshes cached
                // tours.
                await ((RootPage)((NavigationPage)host.App.MainPage).RootPage).Work;
                Assert.Equal("Southern Tier: Tucson to Benson", Global.Cache.Tours.Get(1, false).Name);
            }
        }

        [Fact]
        public async Task ARidersFavouritesGoWhenSignedOutOrAnotherSignsIn()
        {
            using (var host = new AppHost(served: true, user: Rider, password: Password))
            {
                var favorites = new FavoriteMgr(Global.GetClient(true), Global.Cache, Global.TourMgr);
                var account = new AccountMgr(Global.GetClient(true), Global.Cache, null);
                // ToggleFavoriteAsync returns true when the tour becomes a favourite.
                Assert.True(await favorites.ToggleFavoriteAsync(3));

                Assert.True(await account.LogIn("jo@tourplatform.example", "desert-wind"));
                // Signing in as another account drops the first account's favourites.
                Assert.False(favorites.IsFavorite(3));
                Assert.True(await favorites.ToggleFavoriteAsync(2));

                account.LogOut();
                // Signing out clears the current account's favourites too.
                Assert.False(favorites.IsFavorite(2));
            }
        }

        [Theory]
        [InlineData("1.0", true)]    // same version: the rider's choice stays
        [InlineData("1.1", false)]   // first start of a new version: the app's choice
        public void RouteChoicesForTheMapResetOnlyOnANewVersion(string nextVersion, bool kept)
        {
            var first = new AppHost();
            var settings = Global.Cache.ActiveSettings.Get();
            // The first host stores a changed choice, and the second start then reads it from the
            // same IO.
            settings.showAdventureRoutesOnMap = true;
            Global.Cache.ActiveSettings.Save(settings);

            using (new AppHost(io: first.IO, version: nextVersion))
                Assert.Equal(kept, Global.Cache.ActiveSettings.Get().showAdventureRoutesOnMap);
        }

        [Theory]
        [InlineData(FeatureName.TourDetail, false, null, null)]
        [InlineData(FeatureName.DownloadMap, false, null, null)]     // renamed too, still left out
        [InlineData(FeatureName.Tours, true, "Online Catalog", "menucatalog.png")]
        [InlineData(FeatureName.TermsAndConditionsMessage, true, "Welcome aboard", null)]
        [InlineData(FeatureName.NavigatedView, true, "", "tourlistdownloaded.png")]
        [InlineData(FeatureName.Map, true, "", null)]
        public void SetupFeaturesLeavesOutDisabledAndRenames(FeatureName name, bool listed, string text, string icon)
        {
            // Find returns null for a feature that was left out, which is what the listed flag
            // checks.
            var feature = EvdeNor.App.SetupFeatures("Welcome aboard").Find(f => f.Name == name);

            Assert.Equal(listed, feature != null);
            if (listed)
                Assert.Equal((true, text, icon), (feature.Enabled, feature.Text, feature.Icon));
        }
    }
}
