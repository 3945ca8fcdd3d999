/*
 * vwProfileFull.Privacy setting; Public is the implicit zero default.
 */
namespace GalleRia.Service
{
	public enum ProfilePrivacyType
	{
        Public,
        Friends
	}
}
