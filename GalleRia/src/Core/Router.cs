/*
 * Declares Router, an empty class with only a parameterless constructor.
 */
namespace GalleRia.Core
{
	public class Router
	{
		public Router ()
		{
		} 
    }
}
