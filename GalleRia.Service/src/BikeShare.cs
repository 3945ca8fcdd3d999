/*
 * Bikeshare system summary, returned in a list by IClient.GetBikeshares().
 */
namespace GalleRia.Service
{
    public class BikeShare
    {
        public string City { get; set; }
        public string Name { get; set; }
        public string LogoUrl { get; set; }
    }
}
