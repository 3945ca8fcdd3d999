/*
 * Fills the legend table that the base MapLegendViewModel exposes through Symbols. It maps each
 * legend FeatureName to the section it appears in and to the tag and caption pairs shown under it.
 * Everything is set once in the constructor, which replaces any Symbols dictionary already
 * assigned, so the legend content is the same for every instance. Each sub-entry pairs a short Tag
 * with its display Txt, and items with an empty SubCats list carry only their section. Every item
 * goes under CommercialServices except the last two, which go under EarthMan.
 */
namespace EvdeNor
{
    using GalleRia.UI;
    using GalleRia.Core;

    public class MapLegendViewModel : GalleRia.UI.MapLegendViewModel
    {
        /// <summary>
        /// Dictionary.Add throws if a FeatureName is added twice, so a new legend item reusing an
        /// existing key fails at construction instead of overwriting the old one.
        /// </summary>
        public MapLegendViewModel() 
        {
            Symbols = new System.Collections.Generic.Dictionary<FeatureName, MapLegendItem>();

            // The BikeShop key holds the motel, hostel and cyclist-only lodging tags, while the
            // Lodging key further down is given no sub-entries.
            Symbols.Add(FeatureName.MapLegendBikeShop, new MapLegendItem() 
                {
                Section = MapLegendSection.CommercialServices,
                SubCats = new System.Collections.Generic.List<MapLegendSubCat>() 
                    {
                    new MapLegendSubCat() { Tag = "M", Txt = "Motel" },
                    new MapLegendSubCat() { Tag = "HOS", Txt = "Hostel"},
                    new MapLegendSubCat() { Tag = "COL", Txt ="Cyclist-only lodging"}
                    }                 
                });

            Symbols.Add(FeatureName.MapLegendCampGround, new MapLegendItem() { Section = MapLegendSection.CommercialServices,
                SubCats = new System.Collections.Generic.List<MapLegendSubCat>() 
                    {
                    new MapLegendSubCat () { Tag ="CG", Txt = "Campground"},
                    new MapLegendSubCat () { Tag = "COC", Txt = "Cyclist-only campground"}
                    }
            });

            Symbols.Add(FeatureName.MapLegendFoodGrocer, new MapLegendItem() { Section = MapLegendSection.CommercialServices,
                SubCats = new System.Collections.Generic.List<MapLegendSubCat>() 
                    {
                    new MapLegendSubCat() { Tag = "G", Txt = "Groceries"},
                    new MapLegendSubCat() { Tag = "R", Txt = "Resturant"},
                    new MapLegendSubCat() { Tag = "CS", Txt = "Convenience Store"}
                    }
            });

            Symbols.Add(FeatureName.MapLegendLodging, new MapLegendItem() { Section = MapLegendSection.CommercialServices, SubCats = new System.Collections.Generic.List<MapLegendSubCat>() });

            // The "AS" and "LS" tags here are the same strings that
            // SearchQueryViewModel.MergeTourContent checks in a waypoint's context tags when
            // deciding whether a town matches Food or Lodging.
            Symbols.Add(FeatureName.MapLegendTown, new MapLegendItem() { Section = MapLegendSection.CommercialServices,
                SubCats = new System.Collections.Generic.List<MapLegendSubCat>() 
                    {
                    new MapLegendSubCat () { Tag = "AS", Txt = "All services (food, lodging)"},
                    new MapLegendSubCat() { Tag = "LS", Txt = "Limited services"},
                    new MapLegendSubCat() { Tag = "NS", Txt = "No services"}
                    }
            });

            Symbols.Add(FeatureName.MapLegendOther, new MapLegendItem() { Section = MapLegendSection.CommercialServices,
                SubCats = new System.Collections.Generic.List<MapLegendSubCat>()
                    {
                    new MapLegendSubCat() { Tag = "LIB", Txt = "Library"},
                    new MapLegendSubCat() { Tag = "POI", Txt = "Point of Interest"}
                    }
            });

            // The wind and weather Tag values are lowercase words rather than the short uppercase
            // codes used by the entries above.
            Symbols.Add(FeatureName.MapLegendWind, new MapLegendItem()
            {
                Section = MapLegendSection.CommercialServices,
                SubCats = new System.Collections.Generic.List<MapLegendSubCat>()
                {
                    new MapLegendSubCat() {Tag="wind_low", Txt="Breeze, in direction of arrow"},
                    new MapLegendSubCat() {Tag="wind_med", Txt="Moderate wind"},
                    new MapLegendSubCat() {Tag="wind_high", Txt="Heavy wind"}
                }
            });

            Symbols.Add(FeatureName.MapLegendWeather, new MapLegendItem()
            {
                Section = MapLegendSection.CommercialServices,
                SubCats = new System.Collections.Generic.List<MapLegendSubCat>()
                {
                    new MapLegendSubCat() {Tag="wildfire", Txt="Wildfire"},
                    new MapLegendSubCat() {Tag="flashflood", Txt="Flash flooding possible"},
                    new MapLegendSubCat() {Tag="thunderstorms", Txt="Severe thunderstorms possible"},
                    new MapLegendSubCat() {Tag="freezingrain", Txt="Freezing rain possible"},
                    new MapLegendSubCat() {Tag="heavysnow", Txt="Heavy snow possible"}
                }
            });

            // The start marker, mountain pass and ferry items have empty SubCats lists, so they
            // contribute a section placement but no tag rows.
            Symbols.Add(FeatureName.MapLegendStartMarker, new MapLegendItem() 
            { 
                Section = MapLegendSection.CommercialServices, 
                SubCats = new System.Collections.Generic.List<MapLegendSubCat>()
            });

            Symbols.Add(FeatureName.MapLegendMountainPass, new MapLegendItem()
            {
                Section = MapLegendSection.EarthMan,
                SubCats = new System.Collections.Generic.List<MapLegendSubCat>()
            });

            // Together with the mountain pass item, this is the only entry placed in the EarthMan
            // section.
            Symbols.Add(FeatureName.MapLegendMountíanFerry, new MapLegendItem()
            {
                Section = MapLegendSection.EarthMan,
                SubCats = new System.Collections.Generic.List<MapLegendSubCat>()
            });

        }
    }
}
