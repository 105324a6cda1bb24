/*
 * Holds the version strings as compile-time constants; only the assembly version has a fourth
 * component.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class VersionInfo
    {
        const string ShortVersion = "13.2.3";

        internal const string AssemblyVersion = "13.2.3.0";

        internal const string InformationalVersion = "13.2.3";
    }
}
