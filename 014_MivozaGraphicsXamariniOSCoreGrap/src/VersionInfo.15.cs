/*
 * Holds the product, assembly and informational version strings as compile-time constants.
 */
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    sealed class VersionInfo
    {
        private const string ProductVersion = "13.2.3";
        internal const string AssemblyVersion = "13.2.3.0";
        internal const string InformationalVersion = "13.2.3";
    }
}
