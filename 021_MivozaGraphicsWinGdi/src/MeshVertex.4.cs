/*
 * Holds one mesh vertex: a position after the caller's matrix and an RGB colour from 0 to 1.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.Core;



namespace Mivoza.Graphics.Win.Gdi
{
    internal class MeshVertex
    {

        internal double X;
        internal double Y;
        internal double R;
        internal double G;
        internal double B;
    }
}
