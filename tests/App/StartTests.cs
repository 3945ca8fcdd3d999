using System.Linq;
using GalleRia.Core;
using GalleRia.UI;
using Xamarin.Forms;
using Xunit;

namespace App.Tests
{
    public class StartTests
    {
        [Fact(Skip = "needs the service stand-in (stubs/Service) from main")]
        public void AppStartsSignedInWithItsMenu()
        {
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
