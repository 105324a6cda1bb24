/*
 * Holds constant version strings only; the class has no behaviour.
 */
namespace MivaFen.Win
{
    internal class BookmarkLoaderAddinService
    {
        private const string productVersion = "5.1.1";
        internal const string keywordsCollection = "5.1.1.1";
        internal const string versionToken = "5.1.1";
    }
}
