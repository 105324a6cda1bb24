/*
 * Version strings held as compile-time constants, one of them private.
 */
namespace Mivoza.Graphics.Win.Gdi
{
    internal class VersionInfo
    {
        internal const string AssemblyVersion = "14.0.1.0";

        private const string ShortVersion = "14.0.1";

        internal const string FileVersion = "14.0.1";
    }
}
