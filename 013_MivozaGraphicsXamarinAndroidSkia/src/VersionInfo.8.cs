/*
 * Holds the product, assembly and file version strings as compile-time constants.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class VersionInfo
    {
		private const string ProductVersion = "14.0.2";
        internal const string AssemblyVersion = "14.0.2.0";

        internal const string FileVersion = "14.0.2";
    }
}
