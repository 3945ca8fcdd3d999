// Stand-in for Xamarin.Forms.Maps (not served here): the Map element that the app's map elements
// derive from and the Position they carry. A platform renderer draws the map.
namespace Xamarin.Forms.Maps
{
    public class Map : View
    {
    }

    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }
}
