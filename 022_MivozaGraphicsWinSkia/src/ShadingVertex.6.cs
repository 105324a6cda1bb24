/*
 * Holds one mesh vertex: a transformed position and RGB channels in 0..1.
 */
namespace Mivoza.Graphics.Win.Skia {
    internal class ShadingVertex {
        internal double X;
        internal double Y;
        internal double Red;
        internal double Green;
        internal double Blue;
    }
}
