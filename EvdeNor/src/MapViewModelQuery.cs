/*
 * Fetches the routes to draw near a map center, filtered by which route kinds the active settings
 * turn on. It reads settings from the cache and collects the IDs of route markers already on the
 * map, sending them as CachedTours. It turns the enabled route kinds into a comma-separated tag
 * string and stores the resulting query in Global.Layers.TourQuery before sending it through the
 * tour manager.
 */
namespace EvdeNor
{
    using GalleRia.UI;
    using GalleRia.Core;
    using GalleRia.Service;
    using System.Text;
    using System.Threading.Tasks;
    using TourResults = GalleRia.Core.TourResults;
    using Tour = GalleRia.Core.Tour;

    public class MapViewModelQuery : GalleRia.UI.MapViewModelQuery
    {
        private ITourMgr _tourMgr;
        private ICacheManager _cache;
        public MapViewModelQuery(ITourMgr tourMgr, ICacheManager cache)
        {
            _tourMgr = tourMgr;
            _cache = cache;
        }
        public override async Task<TourResults> GetToursNearCenter(LatLong c, VMap vMap)
        {
            
            Settings settings = _cache.ActiveSettings.Get();
            // With all three route kinds off, it returns an empty result without building a query
            // or calling the tour manager; the non-short-circuit & evaluates all three flags.
            if (!settings.showAdventureRoutesOnMap & !settings.showLocalRoutesOnMap & !settings.showPersonalRoutesOnMap)
            {
                return new TourResults() { Results = new System.Collections.Generic.List<Tour>() };
            }

            System.Collections.Generic.List<int> cachedTours = new System.Collections.Generic.List<int>();
            int tourId;
            // Only Route markers whose MarkerID parses as an int are collected; any other marker
            // is skipped.
            foreach (PMarker marker in vMap.Markers)
            {
                if (marker.MarkerType == VPOIType.Route && int.TryParse(marker.MarkerID, out tourId))
                {
                    cachedTours.Add(tourId);
                }
            }

            StringBuilder sb = new StringBuilder();
            // Each enabled flag appends its tag and a comma: with adventure and personal routes
            // on, sb holds "ncn,lcn," and trimming gives "ncn,lcn". The early return guarantees at
            // least one tag.
            if (settings.showAdventureRoutesOnMap)
            {
                sb.Append("ncn,");
            }
            if (settings.showLocalRoutesOnMap)
            {
                sb.Append("rcn,");
            }
            if (settings.showPersonalRoutesOnMap)
            {
                sb.Append("lcn,");
            }
            // strip trailing comma
            string tags = sb.ToString();
            if (tags.EndsWith(","))
            {
                tags = tags.Substring(0, tags.Length - 1);
            }

            // An empty marker list is sent as null CachedTours; only the local group type is
            // requested, with PageSize 20 and minimal detail.
            TourQuery q = new TourQuery
            {
                Near_Lat = c.Lat,
                Near_Lng = c.Lng,
                PageSize = 20,
                TourDetail = TourDetail.Minimal,
                CachedTours = (cachedTours.Count > 0 ? cachedTours : null),
                IncludeGroupTypeLocal = true,
                IncludeGroupTypeTour = false,
                IncludeGroupTypeEvent = false,
                IncludeGroupTypePersonal = false,
                Tags = tags
            };

            // The query is kept in the global layers before the call, so it stays there even if
            // GetTours throws.
            Global.Layers.TourQuery = q;
            return await _tourMgr.GetTours(Global.Layers.TourQuery);

        }




    }
}
