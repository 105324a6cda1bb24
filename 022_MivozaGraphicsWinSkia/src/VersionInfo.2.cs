/*
 * Holds the product, assembly and file version strings as compile-time constants.
 */
namespace Mivoza.Graphics.Win.Skia
{
    //----------------------------------------------------------------
    internal class VersionInfo
    {
        private const string ProductVersion = "15.3.3";
        internal const string AssemblyVersion = "15.3.3.0";
        internal const string FileVersion = "15.3.3";
    } //VersionInfo
}
