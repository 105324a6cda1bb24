/*
 * One mesh vertex: a transformed point and RGB components scaled to 0 to 1.
 */
namespace Mivoza.Graphics.Win.Skia
{
    using SkiaSharp;

    using System.Runtime.CompilerServices;

    internal class MeshVertex
    {
        internal double X;
        internal double Y;
        internal double Red;
        internal double Green;
        internal double Blue;
    }
}
