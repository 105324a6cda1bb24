/*
 * Mutable vertex: transformed position plus RGB channels scaled to 0..1.
 */
namespace Mivoza.Graphics.Wpf.Gdi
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
