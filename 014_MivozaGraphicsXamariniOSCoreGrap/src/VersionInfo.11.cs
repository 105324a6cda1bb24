/*
 * Holds the assembly's version strings as compile-time constants.
 */
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class VersionInfo
    {
        private const string Version = "14.0.3";
        internal const string AssemblyVersion = "14.0.3.0";
        internal const string FileVersion = "14.0.3";
    }
}
