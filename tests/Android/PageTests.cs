/*
 * Drives the app's Xamarin.Forms pages on the phone the way a user would. Open pops the main
 * navigation stack back to its root and picks a menu row. Choose raises the menu's item-selected
 * notification, waits for the page's Work task and returns the page now on top of the stack. The
 * tests use these helpers to check a store-gated route choice and where the post map opens through
 * its registered renderer.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.Gms.Maps;
using Android.Views;
using GalleRia.Core;
using GalleRia.UI;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xamarin.InAppBilling;
using Xunit;

namespace Android.Tests
{
    /// <summary>
    /// The app's screens on the phone, with the head's platform, renderers and store.
    /// </summary>
    [Collection("phone")]
    public class PageTests
    {
        /// <summary>
        /// Chooses a menu row as the renderer reports a tap, then waits for the job it started.
        /// </summary>
        static async Task<T> Choose<T>(ScreenPage page, string row) where T : Page
        {
            // Single throws unless the page content holds exactly one CustomMenuListView, and
            // First throws when no row has the given name.
            var menu = ((StackLayout)page.Content).Children.OfType<CustomMenuListView>().Single();
            menu.NotifyItemSelected(menu.Items.First(i => i.Name == row));
            // The push to the next page happens in the job the selection started, so reading the
            // stack before Work completes could still return the old top page.
            await page.Work;
            return (T)page.Navigation.NavigationStack.Last();
        }

        static async Task<T> Open<T>(string row) where T : Page
        {
            var nav = (NavigationPage)Xamarin.Forms.Application.Current.MainPage;
            // Starting from the root on every call means a test does not depend on where an
            // earlier test left navigation.
            await nav.PopToRootAsync();
            return await Choose<T>((RootPage)nav.RootPage, row);
        }

        [Fact]
        public async Task RouteNotBoughtIsNotChosenUntilTheStoreSaysItIs()
        {
            var list = await Choose<TourListPage>(await Open<TourMenuPage>("Online Catalog"), "");
            // The list loads its items in a job of its own, so Work is awaited again before
            // reading List.Items.
            await list.Work;
            var pensacola = list.List.Items.Single(i => i.Name.Contains("Pensacola"));

            list.List.NotifyItemSelected(pensacola);
            await list.Work;
            Assert.Equal("The route was not bought", list.Message.Text);
            // The refused choice must leave the active tour on a different tour than the route's
            // ID, 3.
            Assert.NotEqual(3, Global.Cache.ActiveTour.Get().TourID);

            // The store handler records the purchase, and the Purchased message tells listeners
            // about it before the second selection.
            InAppBillingHandler.AddPurchase("southern_tier_pensacola");
            MessagingCenter.Send(new Router(), Messaging.Purchased.ToString(), "southern_tier_pensacola");
            list.List.NotifyItemSelected(pensacola);
            await list.Work;
            Assert.Equal(3, Global.Cache.ActiveTour.Get().TourID);
        }

        [Fact]
        public async Task PostMapOpensAtTheRidersPositionWithItsPin()
        {
            ((Geolocator.Plugin.Geolocator)Geolocator.Plugin.CrossGeolocator.Current).SetPosition(29.31, -100.42);
            var post = await Open<PostPage>("Post");

            var renderer = Registrar.Registered.GetHandler<IVisualElementRenderer>(typeof(CustomBlogMap));
            renderer.SetElement(post.Map);
            // The renderer's view needs a layout before the map inside its first-child MapView is
            // read.
            renderer.View.Layout(0, 0, 1080, 525);
            var google = ((MapView)((ViewGroup)renderer.View).GetChildAt(0)).Map;

            // The selected position is expected to be the one given to the geolocator before the
            // page was opened, and the map should hold exactly one pin there.
            Assert.Equal((29.31, -100.42), (post.Map.SelectedMapPos.Latitude, post.Map.SelectedMapPos.Longitude));
            Assert.Equal(new[] { (29.31, -100.42) }, google.Markers.Select(m => (m.Position.Latitude, m.Position.Longitude)));
            Assert.Equal(29.31, google.CameraPosition.Target.Latitude, 0.1);     // within a pixel at zoom 2
            Assert.Equal(-100.42, google.CameraPosition.Target.Longitude, 0.1);
        }
    }
}
