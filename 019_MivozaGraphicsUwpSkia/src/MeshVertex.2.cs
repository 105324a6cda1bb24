/*
 * Holds one decoded mesh vertex: its transformed position and its red, green and blue channels,
 * each scaled to 0..1.
 */
namespace Mivoza.Graphics.Uwp.Skia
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
