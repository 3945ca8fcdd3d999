using GalleRia.Core;
using Xamarin.Forms;

namespace GalleRia.UI
{
    /// <summary>
    /// The start of the UI: the menu of the enabled features that have a screen.
    /// </summary>
    public class RootPage : ContentPage
    {
        /// <summary>
        /// A non-empty upgrade message shows above the menu.
        /// </summary>
        public RootPage(string upgradeMessage)
        {
            Title = "Menu";

            MenuListViewModel menu = new MenuListViewModel();
            FeatureUtil.AddMenuListItem(menu.Items, FeatureName.Map, Require.None);
            FeatureUtil.AddMenuListItem(menu.Items, FeatureName.Tours, Require.None);
            FeatureUtil.AddMenuListItem(menu.Items, FeatureName.MapSearch, Require.None);
            FeatureUtil.AddMenuListItem(menu.Items, FeatureName.PostBlog, Require.Authentication);
            FeatureUtil.AddMenuListItem(menu.Items, FeatureName.Tracking, Require.Authentication);
            FeatureUtil.AddMenuListItem(menu.Items, FeatureName.TourDownloadStatus, Require.None);
            FeatureUtil.AddMenuListItem(menu.Items, FeatureName.MapLegend, Require.None);
            FeatureUtil.AddMenuListItem(menu.Items, FeatureName.About, Require.None);

            DataTemplate row = new DataTemplate(typeof(ImageCell));
            row.SetBinding(TextCell.TextProperty, "Text");
            row.SetBinding(ImageCell.ImageSourceProperty, "Icon");
            row.SetBinding(Cell.IsEnabledProperty, "IsEnabled");

            StackLayout layout = new StackLayout();
            if (!string.IsNullOrEmpty(upgradeMessage))
                layout.Children.Add(new Label { Text = upgradeMessage });
            layout.Children.Add(new ListView { ItemsSource = menu.Items, ItemTemplate = row });
            Content = layout;
        }
    }
}
