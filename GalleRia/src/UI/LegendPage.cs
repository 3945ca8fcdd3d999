/*
 * Builds the legend once, in the constructor, from the Symbols of a view model that
 * Global.VMOverrides may replace, filtered by the global feature switches. A section with no
 * enabled symbols still shows its heading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalleRia.Core;
using Xamarin.Forms;

namespace GalleRia.UI
{
    /// <summary>
    /// The map's symbols of the enabled features, section by section: the feature, then each
    /// symbol's tag and text.
    /// </summary>
    public class LegendPage : ScreenPage
    {
        public MapLegendViewModel ViewModel { get; private set; }

        public LegendPage(string title)
        {
            ViewModel = Global.VMOverrides.Create<MapLegendViewModel>(OverrideName.MapLegend);
            StackLayout rows = new StackLayout();
            foreach (MapLegendSection section in Enum.GetValues(typeof(MapLegendSection)))
            {
                rows.Children.Add(new Label { Text = section.ToString(), FontAttributes = FontAttributes.Bold });
                // Symbols keep their own order within a section, and a feature switched on later
                // appears only on a new page.
                foreach (KeyValuePair<FeatureName, MapLegendItem> symbol in ViewModel.Symbols.Where(s => s.Value.Section == section && Global.Features.IsEnabled(s.Key)))
                {
                    string text = Global.Features.Get(symbol.Key).Text;
                    // Without feature text the key's name stands in with "MapLegend" removed, so a
                    // key named MapLegendCamps would show as "Camps".
                    rows.Children.Add(new Label { Text = string.IsNullOrEmpty(text) ? symbol.Key.ToString().Replace("MapLegend", "") : text, FontAttributes = FontAttributes.Italic });
                    foreach (MapLegendSubCat sub in symbol.Value.SubCats)
                        rows.Children.Add(new Label { Text = string.Format("{0}  {1}", sub.Tag, sub.Txt) });
                }
            }
            Show(title, new ScrollView { Content = rows, VerticalOptions = LayoutOptions.FillAndExpand });
        }
    }
}
