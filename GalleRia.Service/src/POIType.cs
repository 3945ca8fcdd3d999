/*
 * Category held in POI.Typ; Sponsored is the zero default.
 */
namespace GalleRia.Service
{
    public enum POIType
    {
        Sponsored = 0, // retail
        Bikeshare = 1,
        Weather = 2,
        Hazard = 3
    }
}
