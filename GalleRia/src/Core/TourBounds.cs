/*
 * Describes a map area in one of two ways: a center with a zoom level, or north-east and
 * south-west corners. Both derive from an empty TourBounds, so either can be passed where a
 * TourBounds is expected. The parameterless constructors leave the fields unset.
 */
using GalleRia.Service;



namespace GalleRia.Core
{
    public class TourBounds
    {
        public TourBounds()
        {
        }
    }


    public class TourBoundsByCenterAndZoom : TourBounds
    {
        public LatLong Pos;
        public int Zoom;

        public TourBoundsByCenterAndZoom(LatLong center, int zoom)
        {
            Pos = center;
            Zoom = zoom;
        }

        public TourBoundsByCenterAndZoom()
        {
        }
    }

    public class TourBoundsByCorners : TourBounds
    {
        public LatLong NorthEast;
        public LatLong SouthWest;

        public TourBoundsByCorners(LatLong northEast, LatLong southWest)
        {
            NorthEast = northEast;
            SouthWest = southWest;
        }

        public TourBoundsByCorners()
        {
        }
    }
}
