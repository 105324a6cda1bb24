/*
 * One mesh vertex: transformed position and RGB color scaled 0 to 1.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Core.Cos;

namespace Mivoza.Graphics.Win.Aurora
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
