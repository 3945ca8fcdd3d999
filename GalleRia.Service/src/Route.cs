/*
 * Geometry model for tour routes: a Route holds tracks and waypoints, each Track holds
 * trackpoints, and routes and tracks each carry a MapBounds. The Route and Track constructors
 * allocate empty lists and an empty MapBounds, so callers can append without null checks, but that
 * MapBounds has null corners until they are set. Trackpoint.Contains tests a point against a
 * bounds box, and Waypoint extends Trackpoint with a Nearby record.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalleRia.Service
{
    public class Route
    {
        public Route()
        {
            Waypoints = new List<Waypoint>();
            Bounds = new MapBounds();
            Tracks = new List<Track>();
        }

        public string Title { get; set; }
        public MapBounds Bounds { get; set; }
        public List<Track> Tracks{ get; set; }  // rsp.trk
        public List<Waypoint> Waypoints { get; set; }   // rsp.wpt
    }


    public class Track
    {
        public Track()
        {
            Trackpoints = new List<Trackpoint>();
            Bounds = new MapBounds();    
        }

        public string TrackID { get; set; }
        public string Title { get; set; }
        public List<Trackpoint> Trackpoints { get; set; }
        public MapBounds Bounds { get; set; }
    }

    public class LatLong
    {
        public LatLong()
        {
        }
        public LatLong(double lat, double lng)
        {
            this.Lat = lat;
            this.Lng = lng;
        }

        public double Lat { get; set; }
        public double Lng { get; set; }
    }

    public class Waypoint : Trackpoint
    {
        public Nearby Nearby;

        public Waypoint()
            : base()
        {
        }

        /// <summary>
        /// Passes elevation 0 to the base constructor and then assigns Ele itself, so the given
        /// elevation is the one kept.
        /// </summary>
        public Waypoint(LatLong latlong, string title, string wayPointID, int elevation = 0)
            : base(latlong, 0)
        {
            this.Title = title;
            this.WaypointID = wayPointID;
            this.Ele = elevation;
        }
    }

    public class Nearby
    {
        public int Trk;
        public int Pt;
        public int Dst;
        public LatLong Intersects;

        /// <summary>
        /// Intersects starts as a LatLong at 0,0 rather than null.
        /// </summary>
        public Nearby()
        {
            Intersects = new LatLong();
        }
    }

    public class Trackpoint
    {
        public Trackpoint () 
        {
        }

        public Trackpoint(LatLong latlong, int elevation = 0)
        {
            LatLong = latlong;
            Ele = elevation;
        }

        public LatLong LatLong { get; set; }
        public int Ele { get; set; }
        public string Title { get; set; }
        public string Sym { get; set; }
        public string Desc { get; set; }
        public string WaypointID { get; set; }
        
        /// <summary>
        /// Normalizes the box with Min and Max, so the corners may be given in either order, then
        /// requires both coordinates to fall inside, with the edges inclusive. Example: NE (40,
        /// -74) and SW (41, -75) give lat 40..41 and lng -75..-74, so (40.5, -74.5) is true and
        /// (41.2, -74.5) is false. Both corners of b and this point's LatLong must be non-null.
        /// </summary>
        public bool Contains(MapBounds b)
        {
            double minLat = Math.Min(b.SouthWest.Lat, b.NorthEast.Lat);
            double maxLat = Math.Max(b.SouthWest.Lat, b.NorthEast.Lat);
            double minLng = Math.Min(b.SouthWest.Lng, b.NorthEast.Lng);
            double maxLng = Math.Max(b.SouthWest.Lng, b.NorthEast.Lng);
            bool latIn = (minLat <= this.LatLong.Lat && maxLat >= this.LatLong.Lat);
            bool lngIn = (minLng <= this.LatLong.Lng && maxLng >= this.LatLong.Lng);
            return (latIn && lngIn);
        }
    }

    public class TrackLine : Track
    {
        public TrackLine()
            : base()
        {
        }
        public object PlatformObject{ get; set; }
    }

    public class MapBounds
    {
        public MapBounds()
        {
        }

        public MapBounds(LatLong ne, LatLong sw)
        {
            NorthEast = ne;
            SouthWest = sw;
        }
        public LatLong NorthEast { get; set; }
        public LatLong SouthWest { get; set; }

    }
}
