/*
 * Holds the product, assembly and file version strings as compile-time constants.
 */
namespace Mivoza.Graphics.Win.Gdi
{
    internal class VersionInfo
    {
        private const string ProductVersion = "15.1.0";
        internal const string AssemblyVersion = "15.1.0.0";
        internal const string FileVersion = "15.1.0";
    }
}
