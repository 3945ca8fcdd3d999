using System.Threading.Tasks;
using GalleRia.Core;
using GalleRia.Core.Search;
using Xamarin.Forms;

namespace GalleRia.UI
{
    /// <summary>
    /// The home map. The renderer draws only what changes once its map is ready, and tells so with
    /// the first State: then the map gets the active tour with its bounds, the search results and,
    /// while live tracking, the friends. Each State brings the tours near the centre. A search
    /// result's info window opens its detail.
    /// </summary>
    public class MapPage : ScreenPage
    {
        readonly RootPage _root;
        bool _shown;

        public CustomMap Map { get; private set; }
        public MapViewModelQuery ViewModel { get; private set; }

        public MapPage(RootPage root, string title)
        {
            _root = root;
            ViewModel = Global.VMOverrides.Create<MapViewModelQuery>(OverrideName.GeoMap, Global.TourMgr, Global.Cache);
            Map = new CustomMap { VerticalOptions = LayoutOptions.FillAndExpand };
            Map.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(CustomMap.State))
                    Moved();
                if (e.PropertyName == nameof(CustomMap.SelectedMarkerPos))
                    Start(OpenDetail);
            };
            Show(title, Map);
        }

        void Moved()
        {
            _root.MapState = Map.State;
            if (!_shown)
            {
                _shown = true;
                Tour tour = Global.Cache.ActiveTour.Get(true);
                Map.MapTileSource = Global.Cache.ActiveSettings.Get().tileProvider;
                Map.TourBounds = MapCalc.GetTourBounds(tour, Global.Location.GetLastKnownPosition(), 10);
                Map.Tour = tour;
                if (Global.Layers.SearchResults != null)
                    Map.ServiceSearchResults = Global.Layers.SearchResults;
                if (Global.Layers.Tracking != null)
                    Map.FriendPositions = Global.Cache.ActivePositions.Get().FriendPositions;
            }
            Start(ShowToursNearCenter);
        }

        /// <summary>
        /// The renderer draws the tour results layer when TourSearchResults changes; an empty
        /// result would clear the search layer, which the places found share, so it is not drawn
        /// over them.
        /// </summary>
        async Task ShowToursNearCenter()
        {
            TourResults near = await ViewModel.GetToursNearCenter(Map.State.Center, Map.VMap);
            Global.Layers.TourResults = near;
            if (near?.Results?.Count > 0 || Map.ServiceSearchResults == null)
                Map.TourSearchResults = near;
        }

        async Task OpenDetail()
        {
            Xamarin.Forms.Maps.Position pos = Map.SelectedMarkerPos;
            SummaryResult place = Global.Layers.SearchResults?.Places.Find(p => p.LatLong.Lat == pos.Latitude && p.LatLong.Lng == pos.Longitude);
            if (place != null)
                await Navigation.PushAsync(new SearchDetailPage(place));
        }
    }
}
