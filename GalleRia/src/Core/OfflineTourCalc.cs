using System;
using System.Collections.Generic;
using GalleRia.Service;

namespace GalleRia.Core
{
    /// <summary>
    /// Lists the tile URIs that cover a tour's tracks, out to metersFromTrack on each side, at
    /// the zoom levels shown offline (the map stops offline tours at zoom 15).
    /// </summary>
    public class OfflineTourCalc : IOfflineTourCalc
    {
        public const int MinZoom = 10;
        public const int MaxZoom = 15;
        const double MetersPerDegree = 111320;
        ITileMgr _tileMgr;

        public OfflineTourCalc(ITileMgr tileMgr)
        {
            _tileMgr = tileMgr;
        }

        public HashSet<string> GetList(Tour t, int metersFromTrack)
        {
            var uris = new HashSet<string>();
            if (t == null || t.Route == null || t.Route.Tracks == null)
                return uris;

            // Points are taken along each segment no further apart than the distance from the
            // track, so no tile between two distant trackpoints is missed.
            double step = Math.Max(metersFromTrack, 100);
            foreach (var track in t.Route.Tracks)
            {
                var pts = track.Trackpoints;
                for (int i = 0; pts != null && i < pts.Count; i++)
                {
                    var p = pts[i].LatLong;
                    var next = i + 1 < pts.Count ? pts[i + 1].LatLong : p;
                    int n = Math.Max(1, (int)Math.Ceiling(Calculations.DistanceMeters(p, next) / step));
                    for (int k = 0; k < n; k++)
                        AddTilesAround(uris, p.Lat + (next.Lat - p.Lat) * k / n, p.Lng + (next.Lng - p.Lng) * k / n, metersFromTrack);
                }
            }
            return uris;
        }

        void AddTilesAround(HashSet<string> uris, double lat, double lng, int meters)
        {
            double dLat = meters / MetersPerDegree;
            double dLng = meters / (MetersPerDegree * Math.Cos(lat * Math.PI / 180));
            for (int zoom = MinZoom; zoom <= MaxZoom; zoom++)
            {
                double n = Math.Pow(2, zoom);
                int x0 = TileX(lng - dLng, n), x1 = TileX(lng + dLng, n);
                int y0 = TileY(lat + dLat, n), y1 = TileY(lat - dLat, n);
                for (int x = x0; x <= x1; x++)
                    for (int y = y0; y <= y1; y++)
                        uris.Add(_tileMgr.MakeUri(TileLat(y + 0.5, n), (x + 0.5) / n * 360 - 180, zoom));
            }
        }

        static int TileX(double lng, double n)
        {
            return (int)Math.Floor((lng + 180) / 360 * n);
        }

        static int TileY(double lat, double n)
        {
            double r = lat * Math.PI / 180;
            return (int)Math.Floor((1 - Math.Log(Math.Tan(r) + 1 / Math.Cos(r)) / Math.PI) / 2 * n);
        }

        static double TileLat(double y, double n)
        {
            return Math.Atan(Math.Sinh(Math.PI * (1 - 2 * y / n))) * 180 / Math.PI;
        }
    }
}
