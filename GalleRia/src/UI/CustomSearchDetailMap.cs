/*
 * Carries the three inputs of a single-result map (the tour, the area to show and the place) plus
 * a VMap built from the resolved platform map. Unlike CustomMap it has no outputs, handlers or
 * defaults, so each input reads null until set.
 */
using GalleRia.Core;
using GalleRia.Core.Search;
using Xamarin.Forms;
using XLabs.Ioc;

namespace GalleRia.UI
{
    /// <summary>
    /// The map of a search result's detail page: the active tour and the one result, drawn by
    /// CustomSearchDetailMapRenderer through VMap.
    /// </summary>
    public class CustomSearchDetailMap : Xamarin.Forms.Maps.Map
    {
        public static readonly BindableProperty TourProperty = BindableProperty.Create(nameof(Tour), typeof(Tour), typeof(CustomSearchDetailMap));
        public static readonly BindableProperty TourBoundsProperty = BindableProperty.Create(nameof(TourBounds), typeof(TourBounds), typeof(CustomSearchDetailMap));
        /// <summary>
        /// SearchDetailPage sets this last, after TourBounds and Tour, so a watcher reacting to it
        /// finds both already in place.
        /// </summary>
        public static readonly BindableProperty ServiceSearchResultProperty = BindableProperty.Create(nameof(ServiceSearchResult), typeof(SummaryResult), typeof(CustomSearchDetailMap));

        public CustomSearchDetailMap()
        {
            VMap = new VMap(Resolver.Resolve<IPlatformMap>());
        }

        public VMap VMap { get; private set; }

        public Tour Tour { get { return (Tour)GetValue(TourProperty); } set { SetValue(TourProperty, value); } }
        public TourBounds TourBounds { get { return (TourBounds)GetValue(TourBoundsProperty); } set { SetValue(TourBoundsProperty, value); } }
        public SummaryResult ServiceSearchResult { get { return (SummaryResult)GetValue(ServiceSearchResultProperty); } set { SetValue(ServiceSearchResultProperty, value); } }
    }
}
