/*
 * Holds the assembly's version strings as compile-time constants.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class VersionInfo
	{
		private const string ProductVersion = "13.2.0";
		internal const string AssemblyVersion = "13.2.0.0";
		internal const string FileVersion = "13.2.0";
	}
}
