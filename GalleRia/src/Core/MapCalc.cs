/*
 * Computes latitude/longitude bounding boxes for waypoint lists, tracks, tours and blog posts, and
 * turns them into the map view a tour is shown with. Each GetBounds overload reduces its points to
 * a maximum corner and a minimum corner, taken per axis. The Tour overload merges the waypoint box
 * with a box over all tracks, and the blog overload reuses the waypoint one. GetTourBounds chooses
 * between a center-and-zoom view and a corner view from what the tour holds, and widens very
 * narrow boxes. GetRouteSegment walks one track outward from a nearby trackpoint to pick start and
 * end indices.
 */
using GalleRia.Service;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalleRia.Core
{
    public static class MapCalc
    {
        /// <summary>
        /// A null or empty list gives the zero box. Otherwise the first corner holds the largest
        /// Lat and Lng and the second holds the smallest, each axis taken separately, so neither
        /// corner need be an actual waypoint.
        /// </summary>
        public static MapBounds GetBounds(List<Waypoint> wayPoints)
        {
            if (wayPoints == null || wayPoints.Count == 0)
            {
                return new MapBounds(new LatLong(0, 0), new LatLong(0, 0));
            }
            else
            {
                LatLong sw = new LatLong(wayPoints.Min(p => p.LatLong.Lat), wayPoints.Min(p => p.LatLong.Lng));
                return new MapBounds(new LatLong(wayPoints.Max(p => p.LatLong.Lat), wayPoints.Max(p => p.LatLong.Lng)), sw);
            }
        }

        /// <summary>
        /// This is the same per-axis reduction over the trackpoints, but with no guard. t and its
        /// Trackpoints must be non-null and non-empty, since Min on an empty sequence throws
        /// InvalidOperationException.
        /// </summary>
        public static MapBounds GetBounds(Track t)
        {
            LatLong sw = new LatLong(t.Trackpoints.Min(p => p.LatLong.Lat), t.Trackpoints.Min(p => p.LatLong.Lng));
            return new MapBounds(new LatLong(t.Trackpoints.Max(p => p.LatLong.Lat),t.Trackpoints.Max(p => p.LatLong.Lng)), sw);
        }

        /// <summary>
        /// Combines the waypoint box and the track box of the tour's route into one. A missing
        /// tour, an unsaved tour (TourID 0) or a routeless tour yields the zero box, and a route
        /// whose lists are all empty throws ArgumentException.
        /// </summary>
        public static MapBounds GetBounds(Tour t)
        {
            LatLong trackNE = null;
            LatLong trackSW = null;
            LatLong wayNE = null;
            LatLong waySW = null;

            // Only one of Tracks or Waypoints may be null here, so each list is checked below
            // before it is counted.
            if (t == null || t.TourID == 0 || t.Route == null || ((t.Route.Tracks == null) && (t.Route.Waypoints == null )))
            {
                return new MapBounds(new LatLong(0, 0), new LatLong(0, 0));
            }

            // gather up the distinct north-most, south-most, east-most and west-most points from all tracks and waypoints
            if (t.Route.Waypoints != null && t.Route.Waypoints.Count() > 0)
            {
                wayNE = new LatLong(GetBounds(t.Route.Waypoints).NorthEast.Lat, GetBounds(t.Route.Waypoints).NorthEast.Lng);
                waySW = new LatLong(GetBounds(t.Route.Waypoints).SouthWest.Lat, GetBounds(t.Route.Waypoints).SouthWest.Lng);
            }

            if (t.Route.Tracks != null && t.Route.Tracks.Count() > 0)
            {
                // Each axis is reduced across tracks separately, so track corners (10,20) and
                // (12,15) give trackNE (12,20). Every track reached here needs trackpoints,
                // because GetBounds(Track) has no empty guard.
                trackNE = new LatLong(t.Route.Tracks.Max(rte => GetBounds(rte).NorthEast.Lat), t.Route.Tracks.Max(rte => GetBounds(rte).NorthEast.Lng));
                trackSW = new LatLong(t.Route.Tracks.Min(rte => GetBounds(rte).SouthWest.Lat), t.Route.Tracks.Min(rte => GetBounds(rte).SouthWest.Lng));
            }

            // return the bounds
            if((trackNE == null) && (trackSW == null) && (wayNE == null) && (waySW == null))
            {
                // Reached only when one list is empty and the other is empty or null.
                throw new ArgumentException("Cannot calculate boundary for itineary");
            }
            else if ((trackNE == null) && (trackSW == null))
            {
                return new MapBounds(wayNE, waySW);
            }
            else if ((wayNE == null) && (waySW == null))
            {
                return new MapBounds(trackNE, trackSW);
            }
            else
            {
                // Both sources contributed, so each axis takes the larger maximum and the smaller
                // minimum. A waypoint corner (5,5) and a track corner (4,8) merge to (5,8).
                return new MapBounds(
                    new LatLong(Math.Max(wayNE.Lat, trackNE.Lat), Math.Max(wayNE.Lng, trackNE.Lng)),
                    new LatLong(Math.Min(waySW.Lat, trackSW.Lat), Math.Min(waySW.Lng, trackSW.Lng)));
            }
        }

        /// <summary>
        /// Turns each post's lat/lng into a bare waypoint inside a throwaway Tour and measures that
        /// list. An empty blog list gives the zero box.
        /// </summary>
        public static MapBounds GetBounds(List<Blog> blogs)
        {
            Tour t = new Tour() { Route = new Route() {
            Waypoints = new List<Waypoint>() } };
            foreach (Blog b in blogs)
            {
                t.Route.Waypoints.Add(new Waypoint() { LatLong = new LatLong(b.lat, b.lng) });
            }
            return GetBounds(t.Route.Waypoints);
        }

        /// <summary>
        /// Picks the initial map view for a tour. With neither route nor posts, it centers at zoom
        /// 10 on the saved center when both of its coordinates are nonzero. Failing that, it
        /// centers at zoom 10 on currentPos when that is non-null with both coordinates nonzero,
        /// and otherwise falls back to currentPos, possibly null, at zoom 0. Posts without a route
        /// frame the posts, and a route frames the whole tour.
        /// </summary>
        public static TourBounds GetTourBounds(Tour activeTour, LatLong currentPos, int currentZoom)
        {
            if (!activeTour.HasRoute && !activeTour.HasPosts)
            {
                if (activeTour.Mapcenter_Lat != 0 && activeTour.Mapcenter_Long != 0)
                {
                    return new TourBoundsByCenterAndZoom(new LatLong(activeTour.Mapcenter_Lat, activeTour.Mapcenter_Long), 10);
                }
                else if (currentPos != null && currentPos.Lat != 0 && currentPos.Lng != 0)
                {
                    return new TourBoundsByCenterAndZoom(currentPos, 10);
                }
                else
                {
                    return new TourBoundsByCenterAndZoom(currentPos, 0);
                }
            }
            else if (!activeTour.HasRoute && activeTour.HasPosts)
            {
                // An empty Blogs list, despite HasPosts, falls back to currentPos at zoom 0; Blogs
                // must be non-null here.
                if (activeTour.Blogs.Count == 0)
                {
                    return new TourBoundsByCenterAndZoom(currentPos, 0);
                }
                else
                {
                    MapBounds bounds = GetBounds(activeTour.Blogs);
                    return GetTourBounds(bounds);
                }
            }
            else if (activeTour.HasRoute)
            {
                // GetBounds(Tour) may return the zero box or throw ArgumentException, which passes
                // through to the caller.
                MapBounds bounds = GetBounds(activeTour);
                return GetTourBounds(bounds);
            }
            return new TourBoundsByCenterAndZoom(currentPos, 0);


        }

        /// <summary>
        /// Converts a box into corner bounds, widening one axis when its span is below 0.01
        /// degrees.
        /// </summary>
        static TourBounds GetTourBounds(MapBounds mapBounds)
        {
            var lowerCorner = mapBounds.SouthWest;
            var upperCorner = mapBounds.NorthEast;
            LatLong center = new LatLong((lowerCorner.Lat +upperCorner.Lat)/2, (lowerCorner.Lng +upperCorner.Lng)/2 );
            var pts = new List<LatLong>();
            pts.Add(new LatLong(mapBounds.SouthWest.Lat, mapBounds.SouthWest.Lng));
            pts.Add(new LatLong(mapBounds.NorthEast.Lat, mapBounds.NorthEast.Lng));

            var min = new LatLong(pts.Min(p => p.Lat), pts.Min(p => p.Lng));
            var max = new LatLong(pts.Max(p => p.Lat), pts.Max(p => p.Lng));

            var latRange = Math.Abs(min.Lat - max.Lat);
            var lngRange = Math.Abs(min.Lng - max.Lng);
            TourBounds bounds = BoundsBuilder(pts);
            // Padding each side by 0.01 - range/2 makes the span exactly 0.02. A single point
            // (range 0) gets ±0.01, and a range of 0.004 gets 0.008 on each side. Because of the
            // else-if, only latitude is widened when both spans are narrow.
            if (latRange < 0.01)
            {
                min.Lat = min.Lat - (0.01 - latRange / 2);
                max.Lat = max.Lat + (0.01 - latRange / 2);
                bounds = new TourBoundsByCorners(max, min);
            }
            else if (lngRange < 0.01)
            {
                min.Lng = min.Lng - (0.01 - lngRange / 2);
                max.Lng = max.Lng + (0.01 - lngRange / 2);
                bounds = new TourBoundsByCorners(max, min);
            }
            return bounds;
        }

        /// <summary>
        /// Builds corner bounds around any point list, largest Lat/Lng first. The list must be
        /// non-empty.
        /// </summary>
        public static TourBoundsByCorners BoundsBuilder(List<LatLong> points)
        {
            var min = new LatLong(points.Min(p => p.Lat), points.Min(p => p.Lng));
            var max = new LatLong(points.Max(p => p.Lat), points.Max(p => p.Lng));
            return new TourBoundsByCorners(max, min);
        }

        /// <summary>
        /// Walks along track ctx.Nearby.Trk from trackpoint ctx.Nearby.Pt, backward for Start and
        /// forward for End, summing segment lengths. It returns the index where the walked distance
        /// first exceeds both 5 times ctx.Nearby.Dst and 10,000 meters, or the first or last index
        /// if the track ends sooner. With Dst 3000 the walk must pass 15,000 m, while with Dst 1000
        /// the 10,000 m floor governs.
        /// </summary>
        private static int GetRouteEndPoint(
            Route r,
            WaypointContext ctx,
            RouteEndPoint dir)
        {
            const int minRouteDist = 10000;     // Meters
            const int maxDistFromSelectedWaypoint = 5;

            int iPoint = 0;
            int totMeters = 0;

            if (dir == RouteEndPoint.Start)
            {
                iPoint = ctx.Nearby.Pt;
                while (iPoint > 0)
                {
                    // The start index adds no distance, so the check there sees 0 and never stops
                    // the walk at Pt itself.
                    if (iPoint != ctx.Nearby.Pt)
                    {
                        // The segment added is between iPoint+1 and iPoint, the step just taken,
                        // so totMeters is the distance walked to iPoint.
                        totMeters += Calculations.DistanceMeters(r.Tracks[ctx.Nearby.Trk].Trackpoints[iPoint].LatLong, r.Tracks[ctx.Nearby.Trk].Trackpoints[iPoint + 1].LatLong);
                    }
                    if (totMeters > ctx.Nearby.Dst * maxDistFromSelectedWaypoint && totMeters > minRouteDist)
                    {
                        break;
                    }
                    iPoint--;
                }
            }
            else
            {
                iPoint = ctx.Nearby.Pt;
                // Stops at the last index, Count - 1; when Pt is already last, Pt is returned
                // unchanged.
                while (iPoint <  (r.Tracks[ctx.Nearby.Trk].Trackpoints.Count - 1))
                {
                    if (iPoint != ctx.Nearby.Pt)
                    {
                        // This mirrors the backward case: the segment added is the step just
                        // taken, from iPoint - 1 to iPoint.
                        totMeters += Calculations.DistanceMeters(r.Tracks[ctx.Nearby.Trk].Trackpoints[iPoint].LatLong, r.Tracks[ctx.Nearby.Trk].Trackpoints[iPoint - 1].LatLong);
                    }
                    if (totMeters > ctx.Nearby.Dst * maxDistFromSelectedWaypoint && totMeters > minRouteDist)
                    {
                        break;
                    }
                    iPoint++;
                }
            }
            return iPoint;
        }

        /// <summary>
        /// Selects the direction in which GetRouteEndPoint walks.
        /// </summary>
        private enum RouteEndPoint
        {
            Start,
            End
        }

        /// <summary>
        /// Returns indices on track ctx.Nearby.Trk with start ≤ ctx.Nearby.Pt ≤ end, bracketing the
        /// nearby point by the distance rule above. ctx.Nearby must point at an existing track and
        /// trackpoint.
        /// </summary>
        public static void GetRouteSegment(
            Route r, 
            WaypointContext ctx,
            out int start,
            out int end)
        {
            start = GetRouteEndPoint(r, ctx,  RouteEndPoint.Start);
            end = GetRouteEndPoint(r, ctx,  RouteEndPoint.End);
        }

    }
}
