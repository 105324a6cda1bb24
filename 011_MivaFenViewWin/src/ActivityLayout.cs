namespace MivaFen.View.Win
{
    /// <summary>
    /// Holds the version constants.
    /// </summary>
    internal class ActivityLayout
    {
        /// <summary>
        /// Keep these three values in step when the version changes.
        /// </summary>
        private const string ShortVersion = "15.3.0";
        internal const string AssemblyVersion = "15.3.0.0";
        internal const string FileVersion = "15.3.0";
    }
}
