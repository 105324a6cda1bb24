/*
 * Version strings: currentUri adds a fourth ".0" part to the three-part base, and valuesLength is
 * the base itself.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class ContextList
    {
        private const string baseVersion = "13.2.0";

        internal const string currentUri = baseVersion + ".0";

        internal const string valuesLength = baseVersion;
    }
}
