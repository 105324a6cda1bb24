/*
 * Holds one decoded mesh vertex: the x and y position, and x1, gPos and dPos as red, green and
 * blue in 0..1, all written in place through ref arguments.
 */
namespace Mivoza.Graphics.Win.Skia
{
#pragma warning disable
    internal class ControlService
    {
        internal double gPos;
        internal double dPos;
        internal double x;
        internal double y;
        internal double x1;

    }
#pragma warning restore
}
