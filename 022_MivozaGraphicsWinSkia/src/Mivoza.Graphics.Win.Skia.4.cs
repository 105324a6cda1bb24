/*
 * Holds the product, assembly and file version strings as compile-time constants.
 */
namespace Mivoza.Graphics.Win.Skia
{
	internal class VersionInfo
	{
		private const string ProductVersion = "14.0.1";
		public VersionInfo()
		{

		}

		internal const string AssemblyVersion = "14.0.1.0";
		internal const string FileVersion = "14.0.1";
	}
}
