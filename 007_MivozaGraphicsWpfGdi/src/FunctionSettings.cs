namespace Mivoza.Graphics.Wpf.Gdi
{
    /// <summary>
    /// Holds the version numbers of the library.
    /// </summary>
    internal class FunctionSettings
    {
        /// <summary>
        /// The product version.
        /// </summary>
        private const string version = "13.2.0";

        /// <summary>
        /// The assembly version.
        /// </summary>
        internal const string currentUri = "13.2.0.0";

        /// <summary>
        /// The file version.
        /// </summary>
        internal const string valuesLength = "13.2.0";
    }
}
