/*
 * Holds version strings as constants, of which only AssemblyVersion and FileVersion are visible
 * outside the class.
 */
namespace MivaFen.View.Xamarin.Mac
{
	internal class VersionInfo
	{
		private const string ProductVersion = "13.2.3";
		internal const string AssemblyVersion = "13.2.3.0";
		internal const string FileVersion = "13.2.3";
	}
}
