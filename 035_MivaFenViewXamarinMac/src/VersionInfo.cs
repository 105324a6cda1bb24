/*
 * Holds the assembly, file and product version strings as constants.
 */
namespace MivaFen.View.Xamarin.Mac
{
	internal class VersionInfo
	{
		private const string ProductVersion = "15.3.1";

		internal const string AssemblyVersion = "15.3.1.0";

		internal const string FileVersion = "15.3.1";
	}
}
