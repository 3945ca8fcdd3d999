/*
 * Builds the About menu from three features and, for a chosen topic, a page whose HTML is loaded
 * by a view model that Global.VMOverrides may replace.
 */
using GalleRia.Core;
using Xamarin.Forms;
using XLabs.Ioc;

namespace GalleRia.UI
{
    /// <summary>
    /// The About topics.
    /// </summary>
    public class AboutPage : ScreenPage
    {
        public AboutPage(string title)
        {
            MenuListViewModel topics = new MenuListViewModel();
            FeatureUtil.AddMenuListItem(topics.Items, FeatureName.Using, Require.None);
            FeatureUtil.AddMenuListItem(topics.Items, FeatureName.AboutExtra1, Require.None);
            // MapUpdate has no entry in FeatureMgr's defaults, so its label is only what the
            // feature list supplies.
            FeatureUtil.AddMenuListItem(topics.Items, FeatureName.MapUpdate, Require.None);
            Show(title, MenuView(topics.Items, item => Navigation.PushAsync(new AboutTopicPage(item))));
        }
    }

    /// <summary>
    /// A topic's HTML above the app's policy links, which carry the welcome text.
    /// </summary>
    public class AboutTopicPage : ScreenPage
    {
        public AboutContentViewModel ViewModel { get; private set; }
        public WebView Html { get; private set; }

        public AboutTopicPage(MenuListItem item)
        {
            ViewModel = Global.VMOverrides.Create<AboutContentViewModel>(OverrideName.AboutMenu, item);
            Html = new WebView { VerticalOptions = LayoutOptions.FillAndExpand };
            // The ?. passes null instead of links when Resolve gives no IPolicyLinks.
            Show(item.Text, Html, Resolver.Resolve<IPolicyLinks>()?.Get(Global.Features.Get(FeatureName.TermsAndConditionsMessage).Text));
            // The page is shown first with an empty WebView, which fills in once LoadHtml
            // completes.
            Start(async () => Html.Source = new HtmlWebViewSource { Html = await ViewModel.LoadHtml() });
        }
    }
}
