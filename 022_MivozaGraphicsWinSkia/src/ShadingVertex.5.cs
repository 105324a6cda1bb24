/*
 * Holds one mesh vertex's position and its red, green and blue channels.
 */
namespace Mivoza.Graphics.Win.Skia
{
    internal class ShadingVertex
    {
        internal double X;
        internal double Y;
        internal double Red;
        internal double Green;
        internal double Blue;
    }
}
