/*
 * Holds one vertex: transformed x and y, then red, green and blue.
 */
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class ToolboxSite
    {
        internal double wrapperHeader, syncObjectCollection, urlCount, rootQuery, address;
    }
}
