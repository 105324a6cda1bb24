/*
 * Holds version strings as constants: a three-part form under two names and a four-part form.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class PathLayout
    {
        private const string urlList = "15.3.1";

        internal const string colorHeader = "15.3.1.0";

        internal const string propStoreAvailable = "15.3.1";
    }
}
