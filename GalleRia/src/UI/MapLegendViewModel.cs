using System.Collections.Generic;
using GalleRia.Core;

namespace GalleRia.UI
{
    public enum MapLegendSection {
        CommercialServices, EarthMan
    }

    public class MapLegendSubCat
    {
        public string Tag { get; set; }
        public string Txt { get; set; }
    }

    public class MapLegendItem
    {
        public MapLegendSection Section { get; set; }
        public List<MapLegendSubCat> SubCats { get; set; }
    }

    /// <summary>
    /// The map's symbols by feature; the library has none of its own, apps fill Symbols.
    /// </summary>
    public class MapLegendViewModel
    {
        public Dictionary<FeatureName, MapLegendItem> Symbols;

        public MapLegendViewModel()
        {
            Symbols = new Dictionary<FeatureName, MapLegendItem>();
        }
    }
}
