/*
 * Holds one mesh vertex: its transformed X and Y, and RGB components scaled to 0..1.
 */
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class OutlineStream
    {
        internal double X;
        internal double Y;
        internal double C1;
        internal double C2;
        internal double C3;
    }
}
