using System;
using System.Collections.Generic;
using System.Linq;
using GalleRia.Service;

namespace GalleRia.Core
{
    /// <summary>
    /// Groups the markers in view that lie close together on screen at a zoom level into one
    /// cluster marker each; the grouped markers stay hidden while their cluster stands.
    /// </summary>
    public class MapClustering
    {
        VMap _vmap;
        MapBounds _bounds;
        HashSet<string> _hidden = new HashSet<string>();

        public MapClustering(VMap vmap, MapBounds bounds)
        {
            _vmap = vmap;
            _bounds = bounds;
        }

        /// <summary>
        /// Markers closer than a tenth of the smaller screen side become one cluster.
        /// </summary>
        public List<PMarker> MakeClusters(int zoom, int width, int height)
        {
            var clusters = new List<PMarker>();
            double minPixels = Math.Max(1, Math.Min(width, height) / 10.0);
            var free = _vmap.Markers.Where(m => m.LayerType != VMapLayerType.Cluster && m.LayerType != VMapLayerType.Calc &&
                                                m.LatLong != null && m.Contains(_bounds)).ToList();
            while (free.Count > 0)
            {
                var first = free[0];
                var group = free.Where(m => PixelDistance(first.LatLong, m.LatLong, zoom) < minPixels).ToList();
                free.RemoveAll(m => group.Contains(m));
                if (group.Count < 2)
                    continue;
                foreach (var m in group)
                    _hidden.Add(m.MarkerID);
                var center = new LatLong(group.Average(m => m.LatLong.Lat), group.Average(m => m.LatLong.Lng));
                clusters.Add(new PMarker("cluster" + clusters.Count, center, VPOIType.Cluster, VMapLayerType.Cluster,
                                         "cluster", group.Count.ToString()));
            }
            return clusters;
        }

        public bool IsHiddenByCluster(string markerID)
        {
            return _hidden.Contains(markerID);
        }

        /// <summary>
        /// Distance in screen pixels on a Web Mercator map of 256 pixel tiles.
        /// </summary>
        static double PixelDistance(LatLong a, LatLong b, int zoom)
        {
            double scale = 256 * Math.Pow(2, zoom);
            double dx = (a.Lng - b.Lng) / 360 * scale;
            double dy = (MercatorY(a.Lat) - MercatorY(b.Lat)) * scale;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        static double MercatorY(double lat)
        {
            double r = lat * Math.PI / 180;
            return Math.Log(Math.Tan(r) + 1 / Math.Cos(r)) / (2 * Math.PI);
        }
    }
}
