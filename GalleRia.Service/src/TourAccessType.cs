/*
 * Tour access levels and the detail level a TourQuery requests.
 */
namespace GalleRia.Service
{
	public enum TourAccessType
	{
		Public = 0,
		Private = 1
	}

    public enum TourDetail
    {
        Summary = 0,
        Minimal = 1
    }
}
