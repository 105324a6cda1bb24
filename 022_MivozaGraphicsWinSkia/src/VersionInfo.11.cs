namespace Mivoza.Graphics.Win.Skia
{
    /// <summary>
    /// Version numbers of the library.
    /// </summary>
    internal class VersionInfo
    {
        #region Fields

        /// <summary>
        /// The three version strings must be kept equal in their shared digits when the library
        /// version changes.
        /// </summary>
        private const string ProductVersion = "13.0.1";
        internal const string AssemblyVersion = "13.0.1.0";
        internal const string FileVersion = "13.0.1";

        #endregion
    }
}
