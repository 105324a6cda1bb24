/*
 * Holds the file, assembly and product version strings as compile-time constants.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class VersionInfo
    {
        const string FileVersion = "14.0.4";
        internal const string AssemblyVersion = "14.0.4.0";
        internal const string ProductVersion = "14.0.4";
    }
}
