using System;
using GalleRia.Service;

namespace GalleRia.Core
{
    /// <summary>
    /// Distances on the earth and the unit conversions shown on the map.
    /// </summary>
    public static class Calculations
    {
        const double EarthRadiusMeters = 6371000;

        /// <summary>
        /// Great-circle (haversine) distance, rounded to whole meters.
        /// </summary>
        public static int DistanceMeters(LatLong p1, LatLong p2)
        {
            double dLat = ToRadians(p2.Lat - p1.Lat);
            double dLng = ToRadians(p2.Lng - p1.Lng);
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                       Math.Cos(ToRadians(p1.Lat)) * Math.Cos(ToRadians(p2.Lat)) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return (int)Math.Round(EarthRadiusMeters * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a)));
        }

        public static double MetersToFeet(double meters)
        {
            return meters * 3.28084;
        }

        public static double MetersPerSecondToMilesPerHour(double metersPerSecond)
        {
            return metersPerSecond * 2.236936;
        }

        public static double KelvinToFahrenheit(double kelvin)
        {
            return (kelvin - 273.15) * 9 / 5 + 32;
        }

        /// <summary>
        /// The compass point the wind blows from, e.g. 0 gives "N" and 225 gives "SW".
        /// </summary>
        public static string WindDegreesToString(double degrees)
        {
            string[] points = { "N", "NNE", "NE", "ENE", "E", "ESE", "SE", "SSE", "S", "SSW", "SW", "WSW", "W", "WNW", "NW", "NNW" };
            return points[(int)Math.Round(((degrees % 360) + 360) % 360 / 22.5) % 16];
        }

        /// <summary>
        /// Wind degrees say where the wind comes from; the arrow points where it blows to, turned
        /// against the map's own bearing.
        /// </summary>
        public static float WindDegreesToMapBearing(float windDegrees, float mapBearing)
        {
            return ((windDegrees + 180 - mapBearing) % 360 + 360) % 360;
        }

        public static string UTCToShortDateTime(DateTime utc)
        {
            var local = DateTime.SpecifyKind(utc, DateTimeKind.Utc).ToLocalTime();
            return local.ToString("d") + " " + local.ToString("t");
        }

        static double ToRadians(double degrees)
        {
            return degrees * Math.PI / 180;
        }
    }

    public static class Formatters
    {
        /// <summary>
        /// How long before now a time was, e.g. "just now", "5 minutes ago", "2 days ago".
        /// </summary>
        public static string RelativeDate(DateTime now, DateTime then)
        {
            var span = now - then;
            if (span.TotalMinutes < 1)
                return "just now";
            if (span.TotalHours < 1)
                return Plural((int)span.TotalMinutes, "minute");
            if (span.TotalDays < 1)
                return Plural((int)span.TotalHours, "hour");
            return Plural((int)span.TotalDays, "day");
        }

        static string Plural(int n, string unit)
        {
            return string.Format("{0} {1}{2} ago", n, unit, n == 1 ? "" : "s");
        }
    }
}
