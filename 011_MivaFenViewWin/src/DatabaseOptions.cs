/*
 * Holds version strings as constants; only keywordsList and lineList are visible to other types in
 * the assembly.
 */
namespace MivaFen.View.Win
{
    /// <summary>
    /// Provides version information for the viewer.
    /// </summary>
    internal class DatabaseOptions
    {
        private const string shortVersion = "15.2.1";

        internal const string keywordsList = "15.2.1.0";

        internal const string lineList = "15.2.1";
    }
}
