/*
 * Holds the product, assembly and file version strings as compile-time constants.
 */
using MivaFen;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    class VersionInfo
    {
        const string ProductVersion = "14.0.4";
        internal const string AssemblyVersion = "14.0.4.0";
        internal const string FileVersion = "14.0.4";
    }
}
