/*
 * Holds three version string constants, one private and two internal.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class BookmarkHelper
    {
        const string AQL_INITIALIZE = "13.2.2";
        internal const string AQL_VERSION_STRING_RESOURCE = "13.2.2.0";
        internal const string AQL_PRODUCT_VERSION = "13.2.2";
    }
}
