/*
 * A transformed vertex position with RGB colour components in 0..1.
 */
namespace Mivoza.Graphics.Win.Gdi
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
