/*
 * Holds the version strings as compile-time constants.
 */
namespace Mivoza.Graphics.Win.Gdi
{
	internal class VersionInfo
	{
		private const string ProductVersion = "14.0.0";
		internal const string AssemblyVersion = "14.0.0.0";
		internal const string FileVersion = "14.0.0";
	}
}
