/*
 * Holds one mesh vertex: a position and an RGB color, each channel in 0..1 as the mesh reader
 * fills them.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class MeshVertex
    {
        internal double X;
        internal double Y;
        internal double Red;
        internal double Green;
        internal double Blue;
    }
}
