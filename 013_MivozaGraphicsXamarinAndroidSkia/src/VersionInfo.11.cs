/*
 * Holds the assembly's version numbers as compile-time string constants.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class VersionInfo
	{
		private const string ProductVersion = "13.0.1";

		internal const string AssemblyVersion = "13.0.1.0";
		internal const string FileVersion = "13.0.1";

	}
}
