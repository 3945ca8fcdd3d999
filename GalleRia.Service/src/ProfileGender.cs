/*
 * Gender stored in vwProfileFull; Male is the zero default.
 */
namespace GalleRia.Service
{
	public enum ProfileGender
	{
        Male, 
        Female
	}
}
