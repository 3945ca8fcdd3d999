/*
 * Checks the core text helpers against fixed inputs and expected outputs. These are the
 * place-category lookup, the feature menu strings and access checks, the preview URL rewriting and
 * the phone and web address finders. No test keeps state, so each one builds its own objects and
 * they can run in any order.
 */
using System.Collections.Generic;
using GalleRia.Core;
using GalleRia.Core.Search;
using Xunit;

namespace Core.Tests
{
    public class TextTests
    {
        /// <summary>
        /// With no types at all (the last case), the params array is empty and the result is still
        /// Unknown. A list holding only generic types falls through in the same way.
        /// </summary>
        [Theory]
        [InlineData(Category.Food, "restaurant")]
        [InlineData(Category.Camping, "point_of_interest", "rv_park", "lodging")]   // first known type wins
        [InlineData(Category.Unknown, "point_of_interest", "establishment")]
        [InlineData(Category.Unknown)]
        public void PlaceTypesMapToACategory(Category expected, params string[] types)
        {
            // The params array is copied into a new List because GetCategory takes a list.
            Assert.Equal(expected, new SearchMgr().GetCategory(new List<string>(types)));
        }

        [Fact]
        public void NoPlaceTypesIsUnknown()
        {
            // A null list must not throw; it gives the same Unknown result as an empty one.
            Assert.Equal(Category.Unknown, new SearchMgr().GetCategory(null));
        }

        [Fact]
        public void EnabledFeaturesGetTheirDefaultStrings()
        {
            // Only Tours gets its own text ("Southern Tier"). Its null third argument still ends
            // with the default icon, as the assertion on its icon shows.
            var fm = new FeatureMgr(new List<Feature>
            {
                new Feature(FeatureName.Map) { Enabled = true },
                new Feature(FeatureName.Tours, "Southern Tier", null) { Enabled = true },
                new Feature(FeatureName.Friends) { Enabled = false },
            });

            // LoadStrings must run before Map.Get gives any Text or Icon; building the manager
            // alone fills none of them.
            fm.LoadStrings();

            Assert.Equal(("Home", "home.png"), (fm.Map.Get(FeatureName.Map).Text, fm.Map.Get(FeatureName.Map).Icon));
            Assert.Equal(("Southern Tier", "routes.png"), (fm.Map.Get(FeatureName.Tours).Text, fm.Map.Get(FeatureName.Tours).Icon));
            // A disabled feature gets no default string, so its Text stays null after loading.
            Assert.Null(fm.Map.Get(FeatureName.Friends).Text);
            Assert.True(fm.CanAccess(FeatureName.Map));
            Assert.False(fm.CanAccess(FeatureName.Friends));
            Assert.False(fm.CanAccess(FeatureName.Subscription));   // not listed
        }

        [Fact]
        public void PreviewUrlsAreDerivedFromTheMapPreview()
        {
            const string img = "https://x.example/img/";
            // The thumbnail rule drops the extension whatever its case, adds T and ends in .jpg:
            // "map42.PNG" becomes "map42T.jpg". A file under markers/ is returned unchanged.
            Assert.Equal(img + "map42T.jpg", Urls.MakeThumbnailPreviewUrl(img + "map42.PNG"));
            Assert.Equal(img + "markers/m.png", Urls.MakeThumbnailPreviewUrl(img + "markers/m.png"));
            // Null input gives an empty string, not null.
            Assert.Equal("", Urls.MakeThumbnailPreviewUrl(null));
            // The purchased form swaps a trailing T for P ("map42T.jpg" to "map42P.jpg"). A .png
            // gains P and .jpg. A .jpg with no T is left as it is.
            Assert.Equal(img + "map42P.jpg", Urls.MakePurchasedPreviewUrl(img + "map42T.jpg"));
            Assert.Equal(img + "logo_7P.jpg", Urls.MakePurchasedPreviewUrl(img + "logo_7.png"));
            Assert.Equal(img + "logo_7.jpg", Urls.MakePurchasedPreviewUrl(img + "logo_7.jpg"));
            // The full form removes the T and restores .png. A .gif already counts as full and
            // passes through.
            Assert.Equal(img + "map42.png", Urls.MakeFullPreviewUrl(img + "map42T.jpg"));
            Assert.Equal(img + "map42.gif", Urls.MakeFullPreviewUrl(img + "map42.gif"));
        }

        [Theory]
        [InlineData("Call (555) 123-4567 today", true, "(555) 123-4567")]
        [InlineData("Open 9 to 5", false, "")]
        [InlineData(null, false, "")]
        public void PhoneNumbersAreFound(string text, bool ok, string expected)
        {
            string found;
            // The out value is always set: a miss, including null text, leaves it as an empty
            // string.
            Assert.Equal(ok, Parse.FindPhoneNumber(text, out found));
            Assert.Equal(expected, found);
        }

        [Theory]
        [InlineData("See https://www.bikes.example/shop for hours", true, "https://www.bikes.example/shop")]
        [InlineData("Visit www.bikes.example today", true, "http://www.bikes.example")]
        [InlineData("Maps at https://bikes.example/routes now", true, "https://bikes.example/routes")]
        [InlineData("No site here", false, "")]
        public void WebAddressesAreFound(string text, bool ok, string expected)
        {
            string found;
            Assert.Equal(ok, Parse.FindWebAddress(text, out found));
            Assert.Equal(expected, found);
        }
    }
}
