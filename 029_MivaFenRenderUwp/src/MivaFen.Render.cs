/*
 * Holds the version strings as compile-time constants, all naming one release.
 */
namespace MivaFen.Render.Uwp
{
    internal class VersionInfo
    {
        private const string ShortVersion = "13.2.2";
        /// <summary>
        /// Four-part form of the three-part number, with a trailing zero.
        /// </summary>
        internal const string FullVersion = "13.2.2.0";
        internal const string InformationalVersion = "13.2.2";
    }
}
