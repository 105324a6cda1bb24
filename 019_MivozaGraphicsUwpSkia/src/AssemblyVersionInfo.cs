/*
 * Holds version string constants for the product, assembly and file metadata.
 */
namespace Mivoza.Graphics.Uwp.Skia
{
    class AssemblyVersionInfo
    {
        private const string ProductVersion = "14.0.5";
        internal const string AssemblyVersion = "14.0.5.0";
        internal const string FileVersion = "14.0.5";
    }
}
