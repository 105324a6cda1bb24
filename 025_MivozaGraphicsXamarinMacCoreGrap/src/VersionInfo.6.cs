/*
 * Holds product, assembly and file version strings as compile-time constants.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class VersionInfo
    {
        private const string ProductVersion = "14.1.0";
        internal const string AssemblyVersion = "14.1.0.0";
        internal const string FileVersion = "14.1.0";
    }
}
