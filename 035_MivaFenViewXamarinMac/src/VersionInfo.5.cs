namespace MivaFen.View.Xamarin.Mac
{
    /// <summary>
    /// Contains version information.
    /// </summary>
    internal class VersionInfo
    {
        /// <summary>
        /// Product version string; FileVersion below reuses it, so both always match.
        /// </summary>
        private const string ProductVersion = "15.0.0";

        internal const string AssemblyVersion = "15.0.0.0";

        /// <summary>
        /// Shares the value of ProductVersion, so changing ProductVersion changes this too.
        /// </summary>
        internal const string FileVersion = ProductVersion;

        /// <summary>
        /// Initializes a new instance of the VersionInfo class.
        /// </summary>
        public VersionInfo()
        {
        }
    }
}
