/*
 * Exposes each map layer held in the cached ActiveUser's Layers as a typed property. Every get and
 * set goes through _get or _set. These fetch the user from _cache.ActiveUser and read or replace
 * the one field matching the LayerType; a set then saves the whole user back. LayerMgr holds no
 * layer itself, so values last only as long as the cache keeps them.
 */
using System;
using GalleRia.Service;

namespace GalleRia.Core
{
    public class LayerMgr
    {
        ICacheManager _cache;

        public LayerMgr(ICacheManager cache)
        {
            _cache = cache;
        }

        /// <summary>
        /// Each property casts the stored object to its own type; a layer never set reads as null.
        /// </summary>
        public Tracking Tracking { get { return (Tracking)_get(LayerType.Tracking); } set { _set(LayerType.Tracking, value); } }
        public LayerBikeShare BikeShares { get { return (LayerBikeShare)_get(LayerType.Bikeshare); } set { _set(LayerType.Bikeshare, value); } }
        public CurrentWeather CurrentWeather { get { return (CurrentWeather)_get(LayerType.Weather); } set { _set(LayerType.Weather, value); } }
        public Hazards CurrentHazards { get { return (Hazards)_get(LayerType.Hazards); } set { _set(LayerType.Hazards, value); } }

        public Search.Query SearchQuery { get { return (Search.Query)_get(LayerType.SearchQuery); } set { _set(LayerType.SearchQuery, value); } }
        public Search.Results SearchResults { get { return (Search.Results)_get(LayerType.SearchResults); } set { _set(LayerType.SearchResults, value); } }

        public TourQuery TourQuery { get { return (TourQuery)_get(LayerType.TourQuery); } set { _set(LayerType.TourQuery, value); } }
        public TourResults TourResults { get { return (TourResults)_get(LayerType.TourResults); } set { _set(LayerType.TourResults, value); } }

        /// <summary>
        /// Nulls all eight layers, with one cache read and save per property.
        /// </summary>
        public void ClearAll()
        {
            this.Tracking = null;
            this.BikeShares = null;
            this.CurrentWeather = null;
            this.CurrentHazards = null;
            this.SearchQuery = null;
            this.SearchResults = null;
            this.TourQuery = null;
            this.TourResults = null;
        }

        /// <summary>
        /// Writes one layer into the cached user and saves it, starting from a new ActiveUser when
        /// none is cached. A value of the wrong type for its layer throws InvalidCastException at
        /// the cast; null passes every cast and clears the layer.
        /// </summary>
        void _set(LayerType layerType, object layer)
        {
            ActiveUser au = _cache.ActiveUser.Get(true);
            if (au == null)
                au = new ActiveUser();

            switch (layerType)
            {
                case LayerType.Tracking:
                    au.Layers.Tracking = (Tracking)layer;
                    break;
                case LayerType.Bikeshare:
                    au.Layers.BikeShares = (LayerBikeShare)layer;
                    break;
                case LayerType.Weather:
                    au.Layers.CurrentWeather = (CurrentWeather)layer;
                    break;
                case LayerType.Hazards:
                    au.Layers.CurrentHazards = (Hazards)layer;
                    break;
                case LayerType.SearchQuery:
                    au.Layers.SearchQuery = (Search.Query)layer;
                    break;
                case LayerType.SearchResults:
                    au.Layers.SearchResults = (Search.Results)layer;
                    break;
                case LayerType.TourQuery:
                    au.Layers.TourQuery = (TourQuery)layer;
                    break;
                case LayerType.TourResults:
                    au.Layers.TourResults = (TourResults)layer;
                    break;
                // A LayerType not listed above has no field in Layers and is rejected.
                default:
                    throw new Exception(string.Format("Unhandled layer type:{0}", layerType));
            }

            _cache.ActiveUser.Save(au);
        }

        /// <summary>
        /// Reads one layer from the cached user; when none is cached it first creates and saves an
        /// empty ActiveUser, so later calls find one.
        /// </summary>
        object _get(LayerType layerType)
        {
            ActiveUser au = _cache.ActiveUser.Get(true);
            if (au == null)
            {
                au = new ActiveUser();
                _cache.ActiveUser.Save(au);
            }


            switch (layerType)
            {
                case LayerType.Tracking:
                    return au.Layers.Tracking;

                case LayerType.Bikeshare:
                    return au.Layers.BikeShares;
                case LayerType.Weather:
                    return au.Layers.CurrentWeather;
                case LayerType.Hazards:
                    return au.Layers.CurrentHazards;
                case LayerType.SearchQuery:
                    return au.Layers.SearchQuery;
                case LayerType.SearchResults:
                    return au.Layers.SearchResults;
                case LayerType.TourQuery:
                    return au.Layers.TourQuery;
                case LayerType.TourResults:
                    return au.Layers.TourResults;
                default:
                    throw new Exception(string.Format("Unhandled layer type:{0}", layerType));
            }
        }
    }
}
