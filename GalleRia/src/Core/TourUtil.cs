/*
 * Derives per-user display flags for a tour and finds the trackpoint nearest a position.
 * SetTourProperties sets the edit, post, favorite and elevation flags from the active user's
 * profile and the tour's contents. It also asks the TourMgr to build a route graph when a routed
 * tour lacks one. CalcTracksNearbyWaypoints scans every trackpoint of every track for the smallest
 * distance.
 */
using GalleRia.Service;

namespace GalleRia.Core
{
    public static class TourUtil
    {
        public static void SetTourProperties(ActiveUser u, Tour t, TourMgr tourMgr)
        {
            // A null profile grants nothing, so every user-dependent flag below is false in that
            // case.
            t.CanEdit = (u.profile != null &&
                        t.Owner_UserID == u.profile.UserID);

            // Needs a signed-in profile. The owner can always post. Otherwise posting must be
            // Public, or Private with the user in TourAccessUsers.
            t.CanPost = (u.profile != null &&
                (t.Owner_UserID == u.profile.UserID ||
                 t.Posting == TourAccessType.Public ||
                 (t.Posting == TourAccessType.Private &&
                        (t.TourAccessUsers != null && t.TourAccessUsers.Exists(x => x.ID == u.profile.UserID)))));

            if (t.Blogs != null)
            {
                foreach (var b in t.Blogs)
                {
                    b.CanEdit = (u.profile != null && b.postedby == u.profile.UserID);
                }
            }

            // u.favorites must be non-null whenever a profile is present.
            t.IsFavorite = (u.profile != null && u.favorites.Exists(x => x.TourID == t.TourID));

            // Elevation counts only when some waypoint or trackpoint has Ele above 0; zero or
            // negative values read as absent.
            t.HasElevation = false;
            if (t.Route != null && t.Route.Waypoints != null)
            {
                foreach (var item in t.Route.Waypoints)
                {
                    if (item.Ele > 0)
                    {
                        t.HasElevation = true;
                        break;
                    }
                }
            }

            if (t.Route != null && !t.HasElevation && t.Route.Tracks != null)
            {
                foreach (var trk in t.Route.Tracks)
                {
                    // The inner break leaves only the trackpoint loop, and this check makes the
                    // remaining tracks skip their scan.
                    if (t.HasElevation == false && trk.Trackpoints != null)
                    {
                        foreach (var trackpoint in trk.Trackpoints)
                        {
                            if (trackpoint.Ele > 0)
                            {
                                t.HasElevation = true;
                                break;
                            }
                        }
                    }
                }
            }
            // build a new RouteGraph if it doesn't exist
            if (t.HasRoute && t.Route != null && t.RouteGraph == null)
            {
                // Builds only while RouteGraph is still null, so repeat calls do not rebuild it.
                tourMgr.BuildRouteGraph(t);
            }
        }

        // Find the trackpoint nearest to a position across all tracks of a route
        public static Service.Nearby CalcTracksNearbyWaypoints(Route r, LatLong pt)
        {
            // Null input returns a default Nearby.
            if (r == null || r.Tracks == null || pt == null)
            {
                return new Nearby();
            }

            // If no trackpoints exist, the result keeps Dst int.MaxValue with Pt 0 and Trk 0. Ties
            // keep the first point found, since the test below is strict.
            int min = int.MaxValue;
            int iPoint = 0;
            int iTrk = 0;

            for (int trk = 0; trk < r.Tracks.Count; trk++)
            {
                for (int p = 0; r.Tracks[trk].Trackpoints != null && p < r.Tracks[trk].Trackpoints.Count; p++)
                {
                    LatLong point = new LatLong(r.Tracks[trk].Trackpoints[p].LatLong.Lat, r.Tracks[trk].Trackpoints[p].LatLong.Lng);
                    int dst = Calculations.DistanceMeters(pt, point);
                    if (dst < min)
                    {
                        min = dst;
                        iPoint = p;
                        iTrk = trk;
                    }
                }
            }
            return new Nearby(){ Dst = min, Pt = iPoint, Trk = iTrk }; 
        }
    }
}
