/*
 * Holds the product version as compile-time constants in two forms.
 */
namespace Mivoza.Graphics.Wpf.Skia
{
    internal class VersionInfo
    {
        #region Private Constants

        private const string ProductVersion = "14.0.2";

        #endregion

        #region Internal Constants

        /// <summary>
        /// Appends a fourth part, giving 14.0.2.0.
        /// </summary>
        internal const string AssemblyProductInformationalVersion = ProductVersion + ".0";

        internal const string AssemblyProductVersion = ProductVersion;

        #endregion
    }
}
