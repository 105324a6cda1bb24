/*
 * Holds three version-like string constants; the constructor does nothing.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class Assistant
    {
        internal const string currentManager = "15.3.3.0";

        internal const string parentAddress = "15.3.3";

        const string version = "15.3.3";

        public Assistant()
        {

        }
    }
}
