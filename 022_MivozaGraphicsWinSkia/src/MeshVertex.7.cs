/*
 * Holds one mesh vertex: transformed position and RGB color in 0..1.
 */
namespace Mivoza.Graphics.Win.Skia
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
