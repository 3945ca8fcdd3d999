/*
 * Kind of group a Tour belongs to, stored in Tour.GroupType.
 */
namespace GalleRia.Service
{
	public enum TourGroupType
	{
		Personal = 0,
		Local = 1,
		Tour = 2,
		Event = 3,
		CharityEvent = 4
	}

}
