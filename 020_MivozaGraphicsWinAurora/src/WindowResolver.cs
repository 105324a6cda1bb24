/*
 * Holds the library's version strings as constants, in four-part and three-part forms.
 */
using MivaFen.Render.Win;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class WindowResolver
    {
        internal const string handlerCollection = "15.1.2.0";
        internal const string userDataLength = "15.1.2";
        private const string productVersion = "15.1.2";
    }
}
