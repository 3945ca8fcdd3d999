/*
 * A map marker built on Waypoint. It adds a marker type, layer type, image URL, context text, an
 * edit flag and two untyped slots for platform map objects. The full constructor passes the
 * position, title and ID to the base, stores the body as Desc and leaves both platform slots null.
 */
using System;
using GalleRia.Service;


namespace GalleRia.Core
{
    public class PMarker : Waypoint
    {
        public PMarker() : base()
        {

        }

        public PMarker(string markerID,
            LatLong latLong,
            VPOIType markerType,
            VMapLayerType layerType,
            string title = "",
            string body = "",
            string context = "",
            string imageURL = "",
            Boolean canEdit = false)
            : base(latLong, title, markerID)
        {
            Desc = body;
            Context = context;
            ImageURL = imageURL;
            MarkerType = markerType;
            PlatformObject = null;
            PlatformObjectShadow = null;
            // The ID also goes to the Waypoint constructor; this property holds its own copy.
            MarkerID = markerID;
            LayerType = layerType;
            CanEdit = canEdit;
        }

   
        public VPOIType MarkerType { get; set; }

        public object PlatformObject { get; set; }
        public object PlatformObjectShadow { get; set; }

        public string MarkerID { get; set; }
        public VMapLayerType LayerType { get; set; }

        public string ImageURL { get; set; }
        public string Context { get; set; }
        public Boolean CanEdit { get; set; }
    }
}
