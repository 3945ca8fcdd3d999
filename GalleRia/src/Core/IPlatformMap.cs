/*
 * Declares the map operations each platform supplies. It builds bounds from points, reads the
 * current bounds, size and zoom of a map, and adds or removes tracks, areas and markers. The map
 * and the shapes placed on it pass through as plain object values.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Collections.Generic;

using GalleRia.DAL;
using GalleRia.Service;

using Xamarin;
using Xamarin.Forms;

using Newtonsoft.Json;
using XLabs.Ioc;

namespace GalleRia.Core
{
    public interface IPlatformMap
    {
        TourBoundsByCorners BoundsBuilder(List<LatLong> points);
        MapBounds GetCurrentMapBounds(object map);
        /// <summary>
        /// Markers are removed by their PMarker, while tracks and areas are removed through an
        /// object.
        /// </summary>
        void RemoveMarkerFromPlatformMap(PMarker m);
        void RemoveTrackFromPlatformMap(object o);
        void RemoveAreaFromPlatformMap(object o);
        object AddTrackToPlatformMap(Track t, object o);
        object AddAreaToPlatformMap(PArea a, object o);
        object AddMarkerToPlatformMap(PMarker m, object o);
        int GetHeight(Object o);
        int GetWidth(Object o);
        int GetZoom(Object o);
    }
}
