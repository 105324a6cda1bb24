/*
 * Holds the assembly, file and product version strings as compile-time constants.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class AssemblyVersionInfo
	{
		private const string ProductVersion = "15.2.0";
		internal const string AssemblyVersion = "15.2.0.0";
		internal const string FileVersion = "15.2.0";
	}
}
