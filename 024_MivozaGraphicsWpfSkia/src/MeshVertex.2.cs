/*
 * Holds one mesh vertex: a transformed position and RGB components in 0..1.
 */
namespace Mivoza.Graphics.Wpf.Skia
{
    internal class MeshVertex
    {
        internal double X;
        internal double Y;
        internal double Red;
        internal double Green;
        internal double Blue;

        public MeshVertex()
        {
        }
    }
}
