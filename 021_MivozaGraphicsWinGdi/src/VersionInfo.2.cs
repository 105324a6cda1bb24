/*
 * Keeps the library's assembly and product version strings as compile-time constants.
 */
namespace Mivoza.Graphics.Win.Gdi
{
    #region VersionInfo

    internal class VersionInfo
    {
        private const string ShortVersion = "15.2.2";
        internal const string AssemblyVersion = "15.2.2.0";
        internal const string ProductVersion = "15.2.2";
    }
    #endregion
}
