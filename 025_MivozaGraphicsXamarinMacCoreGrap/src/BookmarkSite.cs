/*
 * Holds one shading vertex: two position fields, then three colour fields.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class BookmarkSite
    {
        internal double addressInstance, queryHeader, currentCategory, urlHandle, lockHeader;
    }
}
