/*
 * Version string constants; the product version reuses the three-part version.
 */
namespace Mivoza.Graphics.Wpf.Gdi
{
    internal class VersionInfo
    {
        const string version = "14.0.3";
        internal const string fileVersion = "14.0.3.0";
        internal const string productVersion = version;
    }
}
