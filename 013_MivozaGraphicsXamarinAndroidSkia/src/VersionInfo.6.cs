/*
 * Holds the assembly and product version strings as compile-time constants.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class VersionInfo
    {
        private const string Version = "14.0.5";

        internal const string AssemblyVersion = "14.0.5.0";

        internal const string ProductVersion = "14.0.5";
    }
}
