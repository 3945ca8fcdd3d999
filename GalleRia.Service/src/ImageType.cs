/*
 * Image category used by Image.photoType and TourQuery.MapPreviewSize.
 */
namespace GalleRia.Service
{
    public enum ImageType
    {
        Blog = 0,
        Logo = 1,
        ActionLogo = 2,
        Map = 3,
        MapM = 4,
        User = 5,
        Marker = 6
    }
}
