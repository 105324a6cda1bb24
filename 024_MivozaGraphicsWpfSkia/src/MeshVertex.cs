/*
 * Mutable mesh point: transformed position plus RGB colour in 0..1.
 */
namespace Mivoza.Graphics.Wpf.Skia
{
    class MeshVertex
    {
        internal double X, Y, Red, Green, Blue;
    }
}
