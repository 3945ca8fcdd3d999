using System.Collections.Generic;
using GalleRia.Service;

namespace GalleRia.Core
{
    /// <summary>
    /// The per-user map layers stored inside the active user record.
    /// </summary>
    public class Layers
    {
        //Since `active tour` may be too big to save, every time it changes we need to update the pertinant bits
        public Tracking Tracking; 

        //Bikeshare
        public LayerBikeShare BikeShares;

        //Weather
        public CurrentWeather CurrentWeather;

        //Hazards
        public Hazards CurrentHazards;

        //Active search
        public Search.Query SearchQuery;
        public Search.Results SearchResults;

        //Tours
        public TourQuery TourQuery;  //This is the list you see in list view
        public TourResults TourResults;
    }

    public class LayerBikeShare
    {
        public int BikeShareID;
        public List<GalleRia.Core.Search.SummaryResult> Places;
        /// <summary>
        /// Starts with an empty list so callers can add places without a null check.
        /// </summary>
        public LayerBikeShare()
        {
            Places = new List<Search.SummaryResult>();
        }
    }
}
