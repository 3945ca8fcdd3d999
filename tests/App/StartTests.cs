using System.Linq;
using GalleRia.Core;
using GalleRia.UI;
using Xamarin.Forms;
using Xunit;

namespace App.Tests
{
    public class StartTests
    {
        [Fact]
        public void AppStartsSignedInWithItsMenu()
        {
            using (var host = new AppHost(served: true, user: "rider@tourplatform.example", password: "southern-tier"))
            {
                Assert.Equal("rider@tourplatform.example", Global.Cache.ActiveUser.Get(true).profile.Email);
                Assert.Equal(Global.Cache.ActiveUser.Get(true).aspxAuthTicket, Global.GetClient(true).GetAspxAuthTicket());

                var root = (RootPage)((NavigationPage)host.App.MainPage).CurrentPage;
                var shown = ((StackLayout)root.Content).Children;
                Assert.Equal("A new version of EvveLix with updated Southern Tier maps is available.", ((Label)shown[0]).Text);
                var menu = ((CustomMenuListView)shown[1]).Items;
                Assert.Equal(new[] { "Home", "Online Catalog", "Search", "Post", "Live Tracking", "Offline Maps", "Map Legend", "About this App" },
                             menu.Select(i => i.Name));
                Assert.All(menu, i => Assert.True(i.IsEnabled));   // Post and Live Tracking need the sign-in
            }
        }

        [Theory]
        [InlineData("1.0", true)]    // same version: the rider's choice stays
        [InlineData("1.1", false)]   // first start of a new version: the app's choice
        public void RouteChoicesForTheMapResetOnlyOnANewVersion(string nextVersion, bool kept)
        {
            var first = new AppHost();
            var settings = Global.Cache.ActiveSettings.Get();
            settings.showAdventureRoutesOnMap = true;
            Global.Cache.ActiveSettings.Save(settings);

            using (new AppHost(io: first.IO, version: nextVersion))
                Assert.Equal(kept, Global.Cache.ActiveSettings.Get().showAdventureRoutesOnMap);
        }

        [Theory]
        [InlineData(FeatureName.TourDetail, false, null, null)]
        [InlineData(FeatureName.MapSearch_Town, false, null, null)]
        [InlineData(FeatureName.DownloadMap, false, null, null)]     // renamed too, still left out
        [InlineData(FeatureName.Tours, true, "Online Catalog", "menucatalog.png")]
        [InlineData(FeatureName.TermsAndConditionsMessage, true, "Welcome aboard", null)]
        [InlineData(FeatureName.NavigatedView, true, "", "tourlistdownloaded.png")]
        [InlineData(FeatureName.Map, true, "", null)]
        public void SetupFeaturesLeavesOutDisabledAndRenames(FeatureName name, bool listed, string text, string icon)
        {
            var feature = EvdeNor.App.SetupFeatures("Welcome aboard").Find(f => f.Name == name);

            Assert.Equal(listed, feature != null);
            if (listed)
                Assert.Equal((true, text, icon), (feature.Enabled, feature.Text, feature.Icon));
        }
    }
}
