/*
 * Extends a waypoint with the data a map marker or area needs: polygon points, image link, context
 * text, POI type and edit flag.
 */
using System.Collections.Generic;
using GalleRia.Service;

namespace GalleRia.Core
{
    public class VPOI:Waypoint
    {
        public List<Trackpoint> Area;
        public string ImageURL;
        public string Context;
		public VPOIType POIType;
        public bool CanEdit;

        public VPOI()
        {
        }

        /// <summary>
        /// Forwards position, title, id and elevation to Waypoint. Area, ImageURL and Context stay
        /// null.
        /// </summary>
        public VPOI(string wayPointID, LatLong latlong, VPOIType poiType = VPOIType.Waypoint, string title = "", int elevation = 0, bool canEdit = false)
            : base(latlong, title, wayPointID, elevation)
        {
            POIType = poiType;
            CanEdit = canEdit;
        }
    }
}
