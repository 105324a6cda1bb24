/*
 * Version strings kept as compile-time constants; the full version adds a fourth component.
 */
namespace Mivoza.Graphics.Win.Gdi
{
    class AssemblyVersionInfo
    {
        const string ShortVersion = "14.0.6";
        internal const string FullVersion = "14.0.6.0";
        internal const string ProductVersion = "14.0.6";
    }
}
