/*
 * Holds three dotted version strings; two are identical, one has a fourth component.
 */
namespace Mivoza.Graphics.Win.Aurora
{
    internal class BuilderContext
    {
        private const string lastFont = "15.4.1";
        internal const string lastPath = "15.4.1.0";
        internal const string wrapperCount = "15.4.1";
    }
}
