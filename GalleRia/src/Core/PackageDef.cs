/*
 * Holds a package's name, prefix and version parts and formats them as a dotted name.
 */
namespace GalleRia.Core
{
	public class PackageDef
	{
		public string Name;
		public string Prefix;
		public string MajorVersion;
		public string MinorVersion;

		public override string ToString ()
		{
			// Prefix is left out. For example, Name "core", major "2" and minor "1" give
			// "core.2.1", and a null field formats as empty.
			return string.Format("{0}.{1}.{2}",Name,MajorVersion,MinorVersion);
		}
	}
}
