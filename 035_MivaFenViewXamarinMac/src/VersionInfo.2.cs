namespace MivaFen.View.Xamarin.Mac
{
    /// <summary>
    /// Represents the version information. 
    /// </summary>
    internal class VersionInfo
    {
        /// <summary>
        /// Represents the product version. 
        /// </summary>
        private const string ProductVersion = "15.3.0";

        /// <summary>
        /// Represents the assembly version. 
        /// </summary>
        internal const string AssemblyVersion = "15.3.0.0";

        /// <summary>
        /// Represents the file version. 
        /// </summary>
        internal const string FileVersion = "15.3.0";

        /// <summary>
        /// Initializes an instance of <see cref="VersionInfo"/> class. 
        /// </summary>
        public VersionInfo() { }
    }
}
