/*
 * One mesh vertex: transformed position and RGB color scaled 0 to 1.
 */
namespace Mivoza.Graphics.Win.Skia
{
    internal class ShadingVertex
    {
        internal double X, Y, R, G, B;
    } //ShadingVertex
}
