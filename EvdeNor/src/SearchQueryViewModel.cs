/*
 * View model for the place search screen, seeded from and writing back to shared global state. The
 * constructor makes sure Global.Layers.SearchQuery exists and copies its categories and words into
 * the checkbox properties. It takes the map center from the map state or, failing that, from the
 * last known location. CanExecuteQuery allows a search only when the model is not busy, some
 * criterion is set, and either an active tour or network use is available. MergeTourContent folds
 * matching waypoints of the active tour into Global.Layers.SearchResults.
 */
namespace EvdeNor
{
    using GalleRia.Core;
    using GalleRia.Core.Search;
    using GalleRia.Service;
    using GalleRia.UI;
    using System;
    using System.Linq;
    using Position = GalleRia.Core.Position;
    using Tour = GalleRia.Core.Tour;

    public sealed class SearchQueryViewModel : GalleRia.UI.SearchQueryViewModel
    {
        /// <summary>
        /// Leaves _searchMgr, _mapState and every criteria property at their defaults.
        /// </summary>
        public SearchQueryViewModel() {}

        public SearchQueryViewModel(ISearchMgr searchMgr, MapState state)
        {
            IsInitializing = true;
            _searchMgr = searchMgr;
            _mapState = state;

            // Creating the query here makes it shared, so later instances read the same object and
            // see the category selections made through earlier ones.
            if (null == Global.Layers.SearchQuery)
            {
                Global.Layers.SearchQuery = new Query();
            }

            // state.Center is used when both state and its Center are non-null; otherwise the last
            // known position is fetched once for each coordinate.
            Center = null != state?.Center ?
                new Position { Latitude = state.Center.Lat, Longitude = state.Center.Lng } :
                new Position { Latitude = Global.Location.GetLastKnownPosition().Lat, Longitude = Global.Location.GetLastKnownPosition().Lng };
            Food = Global.Layers.SearchQuery.Categories.Contains(Category.Food);
            Lodging = Global.Layers.SearchQuery.Categories.Contains(Category.Lodging);
            Camping = Global.Layers.SearchQuery.Categories.Contains(Category.Camping);
            Attractions = Global.Layers.SearchQuery.Categories.Contains(Category.Attractions);
            Bikeshop = Global.Layers.SearchQuery.Categories.Contains(Category.BikeShop);
            Town = Global.Layers.SearchQuery.Categories.Contains(Category.Town);
            Words = Global.Layers.SearchQuery.Words;
        }

        /// <summary>
        /// Because | binds tighter than &amp;&amp;, each condition reads as its first test AND (any
        /// words OR any category flag), and the | chain evaluates every flag. An active tour is
        /// detected by its TourID differing from the default ID of a newly constructed Tour.
        /// </summary>
        public override bool CanExecuteQuery()
        {
            if (IsBusy) return false;

            // tour needs to hit local cache for tour pois
            if (Global.Cache.ActiveTour.Get(true).TourID != new Tour().TourID && 
                Words.Length > 0 | Food | Lodging | Camping | Attractions | Bikeshop | Town)
            {
                return true;
            }
            // no cache so goes to online service
            if (_searchMgr.GetClient().UsingNetwork() && 
                Words.Length > 0 | Food | Lodging | Camping | Attractions | Bikeshop | Town)
            {
                return true;
            }
            return false;    
        }


        /// <summary>
        /// Rebuilds the Waypoint entries in the global results from the active tour's waypoints that
        /// match the selected categories.
        /// </summary>
        public override void MergeTourContent()
        {
            // The base merge runs first; this override then replaces only the Waypoint entries in
            // the global results.
            base.MergeTourContent();
            Tour activeTour = Global.Cache.ActiveTour.Get(true);
            Query localQuery = Global.Layers.SearchQuery;
            // When results already exist, the global object is edited in place rather than copied.
            Results merged = Global.Layers.SearchResults ?? new Results();
            merged.Categories = localQuery?.Categories;
            
            // Old Waypoint entries are removed first so repeated merges do not duplicate waypoints.
            merged.Places.RemoveAll(x => x.POIType == VPOIType.Waypoint);

            // With no active route, results keep only the non-Waypoint places and the current
            // categories.
            if (null == activeTour?.Route?.Waypoints)
            {
                Global.Layers.SearchResults = merged;
                return;
            }    
            foreach (Waypoint w in activeTour.Route.Waypoints)
            {
                // The waypoint's Sym string is deserialized into its category context, and
                // waypoints whose Sym yields null are skipped.
                WaypointContext context = (WaypointContext)Serialization.StringToObject(w.Sym, typeof(WaypointContext));
                if (null == context) continue;
                // With no categories selected, no waypoints are added, so the results end up with
                // no Waypoint entries at all.
                if (null != localQuery?.Categories && localQuery.Categories.Count > 0)
                {
                    bool addStaticPOI = false;
                    Category searchCategory = context.GalleRiaCategory;
                    // A waypoint matches when its own category is selected, or, for towns, by tag.
                    // A Town tagged "AS" matches if Food or Lodging is selected. A Town tagged
                    // "LS" matches Food or Lodging only when that category is also in its
                    // Subcategories. For example, with Food selected, a Town tagged "LS" whose
                    // only subcategory is Lodging is not added.
                    if ((searchCategory == Category.Food && localQuery.Categories.Contains(Category.Food)) ||
                        (searchCategory == Category.Lodging && localQuery.Categories.Contains(Category.Lodging)) ||
                        (searchCategory == Category.Town && localQuery.Categories.Contains(Category.Town)) ||
                        (searchCategory == Category.Attractions && localQuery.Categories.Contains(Category.Attractions)) ||
                        (searchCategory == Category.Camping && localQuery.Categories.Contains(Category.Camping)) ||
                        (searchCategory == Category.BikeShop && localQuery.Categories.Contains(Category.BikeShop)) ||
                        ((localQuery.Categories.Contains(Category.Food) || localQuery.Categories.Contains(Category.Lodging))
                        && searchCategory == Category.Town && context.Tags.Contains("AS")) ||
                        (localQuery.Categories.Contains(Category.Food) && searchCategory == Category.Town
                        && context.Tags.Contains("LS") && context.Subcategories.Contains(Category.Food)) ||
                        (localQuery.Categories.Contains(Category.Lodging) && searchCategory == Category.Town
                        && context.Tags.Contains("LS") && context.Subcategories.Contains(Category.Lodging)))
                    {
                        addStaticPOI = true;
                    }
                    if (addStaticPOI)
                    {
                        // Added entries are marked non-editable and keep the raw Sym string as
                        // their Context.
                        merged.Places.Add(new SummaryResult
                        {
                            WaypointID = w.WaypointID,
                            CanEdit = false,
                            Desc = w.Desc,
                            LatLong = w.LatLong,
                            Ele = w.Ele,
                            Title = w.Title,
                            Nearby = w.Nearby,
                            Context = w.Sym,
                            POIType = VPOIType.Waypoint
                        });
                    }
                }
            }
            // Storing it back covers the case where a new Results was created above because the
            // global was null.
            Global.Layers.SearchResults = merged;
        }
    }
}
