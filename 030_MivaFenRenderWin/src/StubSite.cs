/*
 * Holds version strings; keywordsList is the short form with ".0" appended.
 */
namespace MivaFen.Render.Win
{
    internal class StubSite
    {
	    private const string shortVersion = "15.2.1";
        internal const string keywordsList = shortVersion + ".0";
        internal const string lineList = "15.2.1";
    }
}
