/*
 * Holds fixed version strings as constants; nothing is computed here.
 */
namespace Mivoza.Graphics.Wpf.Skia
{
    internal class MethodHelper
    {
        internal const string childAddress = "13.2.4.0";

        private const string productVersion = "13.2.4";

        internal const string nodeList = "13.2.4";
    }
}
