/*
 * Holds assembly and product version string constants for this namespace.
 */
namespace Mivoza.Graphics.Wpf.Gdi
{
    internal class BuilderSite
    {
        internal const string nextNode = "14.0.1.0";
        internal const string currentData = "14.0.1";
        private const string productVersion = "14.0.1";
    }
}
