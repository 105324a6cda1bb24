/*
 * Declares three string constants in dotted-number form and nothing else.
 */
namespace Mivoza.Graphics.Win.Skia
{
    internal class StubStack
    {
        private const string productVersion = "13.2.4";
        internal const string colorHeader = "13.2.4.0";
        internal const string parentPropStore = "13.2.4";
        public StubStack() { }
    }
}
