/*
 * Declares the bindable properties through which the home map page and its platform renderer
 * exchange data. Each wrapper goes through GetValue and SetValue, so bindings and direct sets
 * alike raise change notifications. Setting a property to the value it already holds raises none.
 * Only ClearCalculationMarkers reacts in shared code; every other property is acted on by whoever
 * watches it. VMap is built once, in the constructor, from whatever IPlatformMap the XLabs
 * resolver returns at that moment.
 */
using System.Collections.Generic;
using GalleRia.Core;
using GalleRia.Core.Search;
using Xamarin.Forms;
using XLabs.Ioc;

namespace GalleRia.UI
{
    /// <summary>
    /// The home map. The page sets the tour, results, friends and tiles; the renderer draws them
    /// through VMap and reports back the camera (State), a chosen info window (SelectedMarkerPos),
    /// long presses (DistPos1, DistPos2) and plain taps (ClearCalculationMarkers).
    /// </summary>
    public class CustomMap : Xamarin.Forms.Maps.Map
    {
        /// <summary>
        /// Names come from nameof on the wrappers, which keeps binding paths and CLR property names
        /// in step.
        /// </summary>
        public static readonly BindableProperty TourProperty = BindableProperty.Create(nameof(Tour), typeof(Tour), typeof(CustomMap));
        public static readonly BindableProperty TourBoundsProperty = BindableProperty.Create(nameof(TourBounds), typeof(TourBounds), typeof(CustomMap));
        public static readonly BindableProperty ServiceSearchResultsProperty = BindableProperty.Create(nameof(ServiceSearchResults), typeof(Results), typeof(CustomMap));
        public static readonly BindableProperty TourSearchResultsProperty = BindableProperty.Create(nameof(TourSearchResults), typeof(TourResults), typeof(CustomMap));
        public static readonly BindableProperty FriendPositionsProperty = BindableProperty.Create(nameof(FriendPositions), typeof(List<GalleRia.Service.Position>), typeof(CustomMap));
        /// <summary>
        /// Tiles come from Google until the page chooses another provider.
        /// </summary>
        public static readonly BindableProperty MapTileSourceProperty = BindableProperty.Create(nameof(MapTileSource), typeof(TileProvider), typeof(CustomMap), TileProvider.Google);
        public static readonly BindableProperty MoveMapProperty = BindableProperty.Create(nameof(MoveMap), typeof(bool), typeof(CustomMap), false);
        public static readonly BindableProperty ElePosProperty = BindableProperty.Create(nameof(ElePos), typeof(GalleRia.Core.Position), typeof(CustomMap));
        public static readonly BindableProperty DistPos1Property = BindableProperty.Create(nameof(DistPos1), typeof(GalleRia.Core.Position), typeof(CustomMap));
        public static readonly BindableProperty DistPos2Property = BindableProperty.Create(nameof(DistPos2), typeof(GalleRia.Core.Position), typeof(CustomMap));
        /// <summary>
        /// Starts false and has a change handler, so only a change from false to true does any
        /// work.
        /// </summary>
        public static readonly BindableProperty ClearCalculationMarkersProperty = BindableProperty.Create(nameof(ClearCalculationMarkers), typeof(bool), typeof(CustomMap), false, propertyChanged: OnClearCalculationMarkers);
        /// <summary>
        /// Starts at default(Position), latitude and longitude 0. Choosing the same marker twice in
        /// a row sets an equal value and so raises no second change.
        /// </summary>
        public static readonly BindableProperty SelectedMarkerPosProperty = BindableProperty.Create(nameof(SelectedMarkerPos), typeof(Xamarin.Forms.Maps.Position), typeof(CustomMap), default(Xamarin.Forms.Maps.Position));
        public static readonly BindableProperty StateProperty = BindableProperty.Create(nameof(State), typeof(MapState), typeof(CustomMap));

        public CustomMap()
        {
            VMap = new VMap(Resolver.Resolve<IPlatformMap>());
        }

        /// <summary>
        /// Only the constructor assigns it, so page and renderer share one VMap for the map's whole
        /// life.
        /// </summary>
        public VMap VMap { get; private set; }

        public Tour Tour { get { return (Tour)GetValue(TourProperty); } set { SetValue(TourProperty, value); } }
        public TourBounds TourBounds { get { return (TourBounds)GetValue(TourBoundsProperty); } set { SetValue(TourBoundsProperty, value); } }
        public Results ServiceSearchResults { get { return (Results)GetValue(ServiceSearchResultsProperty); } set { SetValue(ServiceSearchResultsProperty, value); } }
        public TourResults TourSearchResults { get { return (TourResults)GetValue(TourSearchResultsProperty); } set { SetValue(TourSearchResultsProperty, value); } }
        /// <summary>
        /// Stored by reference: adding to the list already set raises no change; only assigning
        /// another list does.
        /// </summary>
        public List<GalleRia.Service.Position> FriendPositions { get { return (List<GalleRia.Service.Position>)GetValue(FriendPositionsProperty); } set { SetValue(FriendPositionsProperty, value); } }
        public TileProvider MapTileSource { get { return (TileProvider)GetValue(MapTileSourceProperty); } set { SetValue(MapTileSourceProperty, value); } }
        public bool MoveMap { get { return (bool)GetValue(MoveMapProperty); } set { SetValue(MoveMapProperty, value); } }
        public GalleRia.Core.Position ElePos { get { return (GalleRia.Core.Position)GetValue(ElePosProperty); } set { SetValue(ElePosProperty, value); } }
        public GalleRia.Core.Position DistPos1 { get { return (GalleRia.Core.Position)GetValue(DistPos1Property); } set { SetValue(DistPos1Property, value); } }
        public GalleRia.Core.Position DistPos2 { get { return (GalleRia.Core.Position)GetValue(DistPos2Property); } set { SetValue(DistPos2Property, value); } }
        public bool ClearCalculationMarkers { get { return (bool)GetValue(ClearCalculationMarkersProperty); } set { SetValue(ClearCalculationMarkersProperty, value); } }
        public Xamarin.Forms.Maps.Position SelectedMarkerPos { get { return (Xamarin.Forms.Maps.Position)GetValue(SelectedMarkerPosProperty); } set { SetValue(SelectedMarkerPosProperty, value); } }
        public MapState State { get { return (MapState)GetValue(StateProperty); } set { SetValue(StateProperty, value); } }

        /// <summary>
        /// A tap drops both distance markers; the flag is reset so the next tap is heard again.
        /// </summary>
        static void OnClearCalculationMarkers(BindableObject bindable, object oldValue, object newValue)
        {
            var map = (CustomMap)bindable;
            // The reset below sets false, which re-enters this handler; returning here keeps that
            // second call from clearing anything.
            if (!(bool)newValue)
                return;
            // Both positions are set to null, each raising its own change notification, before the
            // flag goes back to false.
            map.DistPos1 = null;
            map.DistPos2 = null;
            // Without this the flag would stay true, and the next tap's set to true would be no
            // change, so there would be no notification and no clearing.
            map.ClearCalculationMarkers = false;
        }
    }
}
