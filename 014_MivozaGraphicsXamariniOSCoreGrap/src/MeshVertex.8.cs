/*
 * Holds one mesh vertex: its transformed position and an RGB color in the 0 to 1 range.
 */
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class MeshVertex
    {
        internal double x;
        internal double y;
        internal double red;
        internal double green;
        internal double blue;
    }
}
