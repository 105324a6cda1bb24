/*
 * Holds the product, assembly and file version strings as compile-time constants.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    class VersionInfo
    {
        private const string ProductVersion = "15.4.1";
        internal const string AssemblyVersion = "15.4.1.0";
        internal const string FileVersion = "15.4.1";
    }
}
