/*
 * Holds the version strings as compile-time constants; the assembly version adds a fourth, zero
 * part.
 */
namespace Mivoza.Graphics.Win.Gdi
{
    internal class VersionInfo
    {
        private const string informationalVersion = "15.2.1";
        internal const string assemblyVersion = "15.2.1.0";
        internal const string fileVersion = "15.2.1";
    }
}
