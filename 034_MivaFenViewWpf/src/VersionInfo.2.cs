/*
 * Holds the product, assembly and file version strings as constants.
 */
namespace MivaFen.View.Wpf
{
	internal class VersionInfo
	{
		private const string ProductVersion = "14.0.6";

		internal const string AssemblyVersion = "14.0.6.0";

		internal const string FileVersion = "14.0.6";

		public VersionInfo()
		{
		}
	}
}
