namespace MivaFen.View.Xamarin.Android
{
    /// <summary>
    /// Provides version information.
    /// </summary>
    internal class VersionInfo
    {

        /// <summary>
        /// Specifies build version.
        /// </summary>
        private const string BuildVersion = "14.0.4";

        /// <summary>
        /// Specifies library version
        /// </summary>
        internal const string AssemblyVersion = "14.0.4.0";

        /// <summary>
        /// Specifies file version.
        /// </summary>
        internal const string FileVersion = "14.0.4";
    }
}
