/*
 * Compile-time version strings for the assembly, file and product.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class VersionInfo
	{
		internal const string AssemblyVersion = "14.0.4.0";

		private const string FileVersion = "14.0.4";
		internal const string ProductVersion = "14.0.4";
	}
}
